/*
 * Reply with a return code, a vector of CampScore, a CampRewards object and an end_week int,
 * written and read in that order. The two nested objects are filled in place by unmarshal, so the
 * constructor must create them. Clone calls Clone on both.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: camp scores, PvE rewards and the week's end.
	/// </summary>
	public class GetCampInfo_Re : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTGETCAMPINFO_RE;

		public int retcode;
		public RpcDataVector<CampScore> camp_scores;
		/// <summary>
		/// The capital C is part of the field's actual name, and marshal, unmarshal and Clone all
		/// use it this way.
		/// </summary>
		public CampRewards Camp_rewards;
		public int end_week;

		public GetCampInfo_Re() : base(PROTOCOL_TYPE)
		{
			retcode = 0;
			camp_scores = new RpcDataVector<CampScore>();
			Camp_rewards = new CampRewards();
			// Stays 0 until set or unmarshalled.
			end_week = 0;
		}

		public override object Clone()
		{
			GetCampInfo_Re o = new GetCampInfo_Re();
			o.retcode = retcode;
			o.camp_scores = (RpcDataVector<CampScore>)camp_scores.Clone();
			o.Camp_rewards = (CampRewards)Camp_rewards.Clone();
			o.end_week = end_week;
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(camp_scores);
			os.marshal(Camp_rewards);
			os.marshal(end_week);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(camp_scores);
			os.unmarshal(Camp_rewards);
			os.unmarshal(ref end_week);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Returns false for any size above 4096.
			return size <= 4096;
		}
	}
}
