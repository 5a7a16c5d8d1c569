/*
 * Holds a byte rank and an int score, and moves them through an OctetsStream with rank first in
 * both marshal and unmarshal. As a byte, rank stays within 0–255.
 */
using GNET.Common;
namespace GNET.Rpcdata
{
	public class CampMyRank : MarshalData
	{
		public byte  rank;
		public int   score;
		
		public CampMyRank()
		{
			rank = 0;
			score = 0;
		}
		
		public override object Clone()
		{
			CampMyRank o = new CampMyRank();	
			o.rank = rank;
			o.score = score;		
			return o;
		}
		
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(rank);
			os.marshal(score);		
			return os;
		}
		
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref rank);
			os.unmarshal(ref score);		
			return os;
		}
	}
}
