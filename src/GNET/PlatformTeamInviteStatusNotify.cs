/*
 * Reports the progress of a team acceptance round as two member vectors, the accepted and the
 * still awaited, each encoded after tid and pool_id.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: who has accepted the match and who is still waited for.
	/// </summary>
	public class PlatformTeamInviteStatusNotify : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTPLATFORMTEAMINVITESTATUSNOTIFY;

		public int tid;
		public int pool_id;
		public RpcDataVector<PlatformMemberInfo> accept_list;
		public RpcDataVector<PlatformMemberInfo> wait_list;

		public PlatformTeamInviteStatusNotify() : base(PROTOCOL_TYPE)
		{
			tid = 0;
			pool_id = 0;
			accept_list = new RpcDataVector<PlatformMemberInfo>();
			wait_list = new RpcDataVector<PlatformMemberInfo>();
		}

		public override object Clone()
		{
			PlatformTeamInviteStatusNotify o = new PlatformTeamInviteStatusNotify();
			o.tid = tid;
			o.pool_id = pool_id;
			// Each list is cloned separately, so the copy's accept_list and wait_list are not the
			// same objects as this message's.
			o.accept_list = (RpcDataVector<PlatformMemberInfo>)accept_list.Clone();
			o.wait_list = (RpcDataVector<PlatformMemberInfo>)wait_list.Clone();
			return o;
		}

		/// <summary>
		/// accept_list precedes wait_list; both share one element type, so swapping them on one
		/// side would still decode but fill the wrong list on the other.
		/// </summary>
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(tid);
			os.marshal(pool_id);
			os.marshal(accept_list);
			os.marshal(wait_list);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref tid);
			os.unmarshal(ref pool_id);
			os.unmarshal(accept_list);
			os.unmarshal(wait_list);
			return os;
		}

		/// <summary>
		/// Both lists together must fit under 16384; a larger size is refused.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size <= 16384;
		}
	}
}
