/*
 * Requests the account's role list with no payload, so marshal and unmarshal leave the stream
 * untouched.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Client to server: asks for the account's roles.
	/// </summary>
	public class RoleList : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTROLELIST;


		public RoleList() : base(PROTOCOL_TYPE)
		{
		}

		public override object Clone()
		{
			RoleList o = new RoleList();
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			return os;
		}

		/// <summary>
		/// With no fields to carry, only a size of 16 or less passes.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size <= 16;
		}
	}
}
