/*
 * Request naming one role by its id. marshal and unmarshal each move only that long, and Clone
 * copies it into a fresh instance.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Client to server: marks a role for deletion.
	/// </summary>
	public class DeleteRole : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTDELETEROLE;

		public long roleid;

		public DeleteRole() : base(PROTOCOL_TYPE)
		{
			roleid = 0;
		}

		public override object Clone()
		{
			DeleteRole o = new DeleteRole();
			o.roleid = roleid;
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			return os;
		}

		/// <summary>
		/// Returns true only for sizes up to 32, a tighter limit than the 64 used by the other
		/// small requests here.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size <= 32;
		}
	}
}
