/*
 * Reply 1104 carrying a uint retcode, roleid, uclient_sid, a vector of CampScore entries and a
 * CampRewards object, encoded in that order. camp_scores and rewards are reference fields. The
 * constructor creates both, and Clone clones each so the copy shares neither. Unmarshal reads into
 * the existing instances, so neither may be null before reading.
 */
namespace GNET
{

	
	/// <summary>
	/// 参加战营回复 GameGate到client
	/// </summary>
	public class JoinCamp_Re : Protocol
	{
		/// <summary>
		/// 参加战营回复 GameGate到client
		/// </summary>
		public const int PROTOCOL_TYPE = 1104;

		/// <summary>
		/// retcode is unsigned here, unlike the int retcode of other replies such as
		/// GetTempFriends_Re.
		/// </summary>
		public uint retcode;
		public long roleid;
		public uint uclient_sid;
		public GNET.Common.RpcDataVector<GNET.Rpcdata.CampScore> camp_scores;
		public GNET.Rpcdata.CampRewards rewards;

		public JoinCamp_Re() : base(PROTOCOL_TYPE)
		{
			retcode = 0U;
			roleid = 0L;
			uclient_sid = 0U;
			camp_scores = new GNET.Common.RpcDataVector<GNET.Rpcdata.CampScore>();
			rewards = new GNET.Rpcdata.CampRewards();
		}

		public override object Clone()
		{
			return new JoinCamp_Re(){retcode = retcode,roleid = roleid,uclient_sid = uclient_sid,camp_scores = (GNET.Common.RpcDataVector<GNET.Rpcdata.CampScore>)camp_scores.Clone(),rewards = (GNET.Rpcdata.CampRewards)rewards.Clone(),};
		}

		public override GNET.Common.OctetsStream marshal(GNET.Common.OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(roleid);
			os.marshal(uclient_sid);
			os.marshal(camp_scores);
			os.marshal(rewards);
			return os;
		}

		public override GNET.Common.OctetsStream unmarshal(GNET.Common.OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(camp_scores);
			os.unmarshal(rewards);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			return size <= 256;
		}
	}
}
