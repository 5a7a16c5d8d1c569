/*
 * Reply carrying a result code and the role id, written and read as retcode then roleid. Clone
 * copies both values, and SizePolicy accepts sizes up to 64.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: the kept role.
	/// </summary>
	public class UndoDeleteRole_Re : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTUNDODELETEROLE_RE;

		/// <summary>
		/// Carried as is; no value of it is interpreted in this class.
		/// </summary>
		public int retcode;
		public long roleid;

		public UndoDeleteRole_Re() : base(PROTOCOL_TYPE)
		{
			retcode = 0;
			roleid = 0;
		}

		public override object Clone()
		{
			UndoDeleteRole_Re o = new UndoDeleteRole_Re();
			o.retcode = retcode;
			o.roleid = roleid;
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(roleid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref roleid);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			return size <= 64;
		}
	}
}
