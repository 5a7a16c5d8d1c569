/*
 * Reports which role refused a matched team, identified by tid and pool_id, as three scalar fields
 * in a fixed order.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: a member refused the match.
	/// </summary>
	public class PlatformTeamInviteRejectNotify : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTPLATFORMTEAMINVITEREJECTNOTIFY;

		public int tid;
		public int pool_id;
		public long roleid;

		public PlatformTeamInviteRejectNotify() : base(PROTOCOL_TYPE)
		{
			tid = 0;
			pool_id = 0;
			roleid = 0;
		}

		public override object Clone()
		{
			PlatformTeamInviteRejectNotify o = new PlatformTeamInviteRejectNotify();
			o.tid = tid;
			o.pool_id = pool_id;
			o.roleid = roleid;
			return o;
		}

		/// <summary>
		/// tid, then pool_id, then roleid; unmarshal reads this same order, so the two methods must
		/// change together.
		/// </summary>
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(tid);
			os.marshal(pool_id);
			os.marshal(roleid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref tid);
			os.unmarshal(ref pool_id);
			os.unmarshal(ref roleid);
			return os;
		}

		/// <summary>
		/// A size of 64 passes and 65 is refused.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size <= 64;
		}
	}
}
