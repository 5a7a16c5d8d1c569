/*
 * Holds the server's answer to a matching sign-up: the result code, the asking and failing roles,
 * and the matched team and pool, encoded in declaration order.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: result of signing up for matching; err_role is who failed.
	/// </summary>
	public class PlatformRegister_Re : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTPLATFORMREGISTER_RE;

		public int retcode;
		public long roleid;
		public long err_role;
		public long team_id;
		public int tid;
		public int pool_id;
		public sbyte random_register;

		public PlatformRegister_Re() : base(PROTOCOL_TYPE)
		{
			retcode = 0;
			roleid = 0;
			err_role = 0;
			team_id = 0;
			tid = 0;
			pool_id = 0;
			random_register = 0;
		}

		/// <summary>
		/// Builds a fresh reply and copies each field; none of them is a reference type, so the
		/// copy shares nothing with this object.
		/// </summary>
		public override object Clone()
		{
			PlatformRegister_Re o = new PlatformRegister_Re();
			o.retcode = retcode;
			o.roleid = roleid;
			o.err_role = err_role;
			o.team_id = team_id;
			o.tid = tid;
			o.pool_id = pool_id;
			o.random_register = random_register;
			return o;
		}

		/// <summary>
		/// The seven writes follow the field declarations, and unmarshal must read them in exactly
		/// this order; a new field has to go at the same position in both methods.
		/// </summary>
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(roleid);
			os.marshal(err_role);
			os.marshal(team_id);
			os.marshal(tid);
			os.marshal(pool_id);
			os.marshal(random_register);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref roleid);
			os.unmarshal(ref err_role);
			os.unmarshal(ref team_id);
			os.unmarshal(ref tid);
			os.unmarshal(ref pool_id);
			os.unmarshal(ref random_register);
			return os;
		}

		/// <summary>
		/// A size of up to 256 passes, so 257 is refused.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size <= 256;
		}
	}
}
