/*
 * Holds a camp's byte camp_id together with five uint counters: camp_score, wood_score,
 * mine_score, fruit_score and boom. Clone copies each value, and marshal and unmarshal move all
 * six fields through an OctetsStream in one fixed order.
 */
using GNET.Common;
namespace GNET.Rpcdata
{
	public class CampScore : MarshalData
	{
		public byte  camp_id;
		public uint  camp_score;
		public uint  wood_score;
		public uint  mine_score;
		public uint  fruit_score;
		public uint  boom;
		
		public CampScore()
		{
			camp_id = 0;
			camp_score = 0;
			wood_score = 0;
			mine_score = 0;
			fruit_score = 0;
			boom = 0;
		}
		
		public override object Clone()
		{
			CampScore o = new CampScore();	
			o.camp_id = camp_id;
			o.camp_score = camp_score;
			o.wood_score = wood_score;
			o.mine_score = mine_score;
			o.fruit_score = fruit_score;
			o.boom = boom;		
			return o;
		}
		
		public override OctetsStream marshal(OctetsStream os)
		{
			// camp_id goes first, followed by the five uint values in declaration order. unmarshal
			// mirrors this exactly.
			os.marshal(camp_id);
			os.marshal(camp_score);
			os.marshal(wood_score);
			os.marshal(mine_score);
			os.marshal(fruit_score);
			os.marshal(boom);		
			return os;
		}
		
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref camp_id);
			os.unmarshal(ref camp_score);
			os.unmarshal(ref wood_score);
			os.unmarshal(ref mine_score);
			os.unmarshal(ref fruit_score);
			os.unmarshal(ref boom);		
			return os;
		}
	}
}
