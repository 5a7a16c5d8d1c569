/*
 * Returns a result code followed by a vector of NetRoleInfo.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: the account's roles.
	/// </summary>
	public class RoleList_Re : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTROLELIST_RE;

		public int retcode;
		public RpcDataVector<NetRoleInfo> roles;

		public RoleList_Re() : base(PROTOCOL_TYPE)
		{
			retcode = 0;
			roles = new RpcDataVector<NetRoleInfo>();
		}

		/// <summary>
		/// roles is cloned, so the copy's vector is a separate object from this reply's.
		/// </summary>
		public override object Clone()
		{
			RoleList_Re o = new RoleList_Re();
			o.retcode = retcode;
			o.roles = (RpcDataVector<NetRoleInfo>)roles.Clone();
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(roles);
			return os;
		}

		/// <summary>
		/// retcode comes first and then the roles vector, which is filled into the instance the
		/// constructor created.
		/// </summary>
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(roles);
			return os;
		}

		/// <summary>
		/// The 65536 cap, the largest in this set, bounds how large the roles vector may be.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size <= 65536;
		}
	}
}
