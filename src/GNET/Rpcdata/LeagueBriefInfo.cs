/*
 * Carries a short league summary of league_id, league_name, level and status, a subset of
 * LeagueBasicInfo's fields. Clone calls Clone on league_name, and marshal and unmarshal move the
 * four fields in the same order.
 */
using GNET.Common;
namespace GNET.Rpcdata
{
	public class LeagueBriefInfo : MarshalData
	{
		public long league_id;
		public Octets league_name;
		public ushort level;
		public uint status;
		
		public LeagueBriefInfo()
		{
			league_id = 0;
			league_name = new Octets();
			level = 0;
			status = 0;
		}
		
		public override object Clone()
		{
			LeagueBriefInfo o = new LeagueBriefInfo();	
			o.league_id = league_id;
			o.league_name = (Octets)league_name.Clone();
			o.level = level;
			o.status = status;		
			return o;
		}
		
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(league_id);
			os.marshal(league_name);
			os.marshal(level);
			os.marshal(status);		
			return os;
		}
		
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref league_id);
			// league_name is filled within the Octets instance the constructor created.
			os.unmarshal(league_name);
			os.unmarshal(ref level);
			os.unmarshal(ref status);		
			return os;
		}
	}
}
