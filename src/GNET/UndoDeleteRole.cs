/*
 * Client request carrying only the role id, one long that marshal writes and unmarshal reads.
 * Clone copies it. Its size limit of 32 is the smallest among these messages.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Client to server: keeps a role marked for deletion.
	/// </summary>
	public class UndoDeleteRole : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTUNDODELETEROLE;

		public long roleid;

		public UndoDeleteRole() : base(PROTOCOL_TYPE)
		{
			roleid = 0;
		}

		public override object Clone()
		{
			UndoDeleteRole o = new UndoDeleteRole();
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

		internal override bool SizePolicy(int size)
		{
			// True up to and including 32, so 33 is refused.
			return size <= 32;
		}
	}
}
