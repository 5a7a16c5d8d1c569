/*
 * Wraps a single reward_state byte so it can be cloned and sent through an OctetsStream, for
 * example as an element of the vector held by CampRewards.
 */
using GNET.Common;
namespace GNET.Rpcdata
{
	public class CampRewardState : MarshalData
	{
		public byte  reward_state;
		
		public CampRewardState()
		{
			reward_state = 0;
		}
		
		public override object Clone()
		{
			CampRewardState o = new CampRewardState();	
			o.reward_state = reward_state;		
			return o;
		}
		
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(reward_state);		
			return os;
		}
		
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref reward_state);		
			return os;
		}
	}
}
