/*
 * Describes one ranking row: rank, camp_id, prof, gender, name and score. Clone calls Clone on
 * name so the copy gets its own Octets reference, and unmarshal reads the fields in the exact
 * order marshal writes them.
 */
using GNET.Common;
namespace GNET.Rpcdata
{
	public class CampRoleRank : MarshalData
	{
		public byte  rank;
		public byte  camp_id;
		public byte  prof;
		public byte  gender;
		public Octets name;
		public int   score;
		
		public CampRoleRank()
		{
			rank = 0;
			camp_id = 0;
			prof = 0;
			gender = 0;
			name = new Octets();
			score = 0;
		}
		
		public override object Clone()
		{
			CampRoleRank o = new CampRoleRank();	
			o.rank = rank;
			o.camp_id = camp_id;
			o.prof = prof;
			o.gender = gender;
			o.name = (Octets)name.Clone();
			o.score = score;		
			return o;
		}
		
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(rank);
			os.marshal(camp_id);
			os.marshal(prof);
			os.marshal(gender);
			os.marshal(name);
			os.marshal(score);		
			return os;
		}
		
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref rank);
			os.unmarshal(ref camp_id);
			os.unmarshal(ref prof);
			os.unmarshal(ref gender);
			// name sits between gender and score on the stream. Moving it in only one of the two
			// methods would shift every later field.
			os.unmarshal(name);
			os.unmarshal(ref score);		
			return os;
		}
	}
}
