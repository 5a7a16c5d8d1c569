/*
 * Pairs a reward_level byte with a vector of CampRewardState entries. Clone copies the vector by
 * calling its own Clone, and both stream methods handle reward_level first and then the vector.
 */
using GNET.Common;
namespace GNET.Rpcdata
{
	public class CampRewards : MarshalData
	{
		public byte  reward_level;
		public RpcDataVector<CampRewardState> rewards_state;
		
		public CampRewards()
		{
			reward_level = 0;
			rewards_state = new RpcDataVector<CampRewardState>();
		}
		
		public override object Clone()
		{
			CampRewards o = new CampRewards();	
			o.reward_level = reward_level;
			o.rewards_state = (RpcDataVector<CampRewardState>)rewards_state.Clone();		
			return o;
		}
		
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(reward_level);
			os.marshal(rewards_state);		
			return os;
		}
		
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref reward_level);
			// The vector is passed without ref, so unmarshal fills the instance the constructor
			// made.
			os.unmarshal(rewards_state);		
			return os;
		}
	}
}
