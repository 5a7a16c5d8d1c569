/*
 * Reply to a role deletion holding a return code, the role id and a delete time. marshal writes
 * them in that fixed order and unmarshal reads them back in the same order. Clone copies all three
 * values.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: the role and the time it will be deleted.
	/// </summary>
	public class DeleteRole_Re : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTDELETEROLE_RE;

		public int retcode;
		public long roleid;
		/// <summary>
		/// A 32-bit int that stays 0 until it is set or unmarshalled.
		/// </summary>
		public int delete_time;

		public DeleteRole_Re() : base(PROTOCOL_TYPE)
		{
			retcode = 0;
			roleid = 0;
			delete_time = 0;
		}

		public override object Clone()
		{
			DeleteRole_Re o = new DeleteRole_Re();
			o.retcode = retcode;
			o.roleid = roleid;
			o.delete_time = delete_time;
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(roleid);
			os.marshal(delete_time);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref roleid);
			os.unmarshal(ref delete_time);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Returns false for any size above 64.
			return size <= 64;
		}
	}
}
