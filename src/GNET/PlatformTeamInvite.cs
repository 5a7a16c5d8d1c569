/*
 * Tells a client that a team was matched, carrying the pool, the waiting team id, the reply
 * timeout and the members as a vector of PlatformMemberInfo.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: a team was matched; accept within timeout seconds.
	/// </summary>
	public class PlatformTeamInvite : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTPLATFORMTEAMINVITE;

		public int tid;
		public int pool_id;
		public long wait_team_id;
		public int timeout;
		public RpcDataVector<PlatformMemberInfo> member_list;

		public PlatformTeamInvite() : base(PROTOCOL_TYPE)
		{
			tid = 0;
			pool_id = 0;
			wait_team_id = 0;
			timeout = 0;
			member_list = new RpcDataVector<PlatformMemberInfo>();
		}

		/// <summary>
		/// member_list is cloned rather than assigned, so adding to or removing from the copy's
		/// list leaves this invite's list unchanged.
		/// </summary>
		public override object Clone()
		{
			PlatformTeamInvite o = new PlatformTeamInvite();
			o.tid = tid;
			o.pool_id = pool_id;
			o.wait_team_id = wait_team_id;
			o.timeout = timeout;
			o.member_list = (RpcDataVector<PlatformMemberInfo>)member_list.Clone();
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(tid);
			os.marshal(pool_id);
			os.marshal(wait_team_id);
			os.marshal(timeout);
			os.marshal(member_list);
			return os;
		}

		/// <summary>
		/// member_list is filled in place through the instance the constructor created, so it is
		/// not null here; the scalars come first, in the order marshal wrote them.
		/// </summary>
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref tid);
			os.unmarshal(ref pool_id);
			os.unmarshal(ref wait_team_id);
			os.unmarshal(ref timeout);
			os.unmarshal(member_list);
			return os;
		}

		/// <summary>
		/// The 16384 cap leaves room for the member list, where the fixed-size messages here use
		/// 64.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size <= 16384;
		}
	}
}
