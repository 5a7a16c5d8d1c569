/*
 * Reply with a return code, the requester's own CampMyRank and a vector of CampRoleRank entries,
 * and marshal and unmarshal keep that order. Both nested values are filled in place, so the
 * constructor creates them. Clone clones each of them.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: the camp ranking and the role's own rank.
	/// </summary>
	public class GetCampRoleRank_Re : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTGETCAMPROLERANK_RE;

		public int retcode;
		/// <summary>
		/// Read before role_ranks, so the requester's own entry comes ahead of the full list on the
		/// wire.
		/// </summary>
		public CampMyRank my_rank;
		public RpcDataVector<CampRoleRank> role_ranks;

		public GetCampRoleRank_Re() : base(PROTOCOL_TYPE)
		{
			retcode = 0;
			my_rank = new CampMyRank();
			role_ranks = new RpcDataVector<CampRoleRank>();
		}

		public override object Clone()
		{
			GetCampRoleRank_Re o = new GetCampRoleRank_Re();
			o.retcode = retcode;
			o.my_rank = (CampMyRank)my_rank.Clone();
			o.role_ranks = (RpcDataVector<CampRoleRank>)role_ranks.Clone();
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(my_rank);
			os.marshal(role_ranks);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(my_rank);
			os.unmarshal(role_ranks);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Accepts up to 65536, one of the largest limits here, leaving room for a long rank
			// list.
			return size <= 65536;
		}
	}
}
