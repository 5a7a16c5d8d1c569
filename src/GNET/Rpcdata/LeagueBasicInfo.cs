/*
 * Summarises a league: league_id, league_name, chairman_name, level, member_num, development,
 * status and camp_id. Clone calls Clone on both Octets names and copies the rest. marshal and
 * unmarshal move the eight fields in one fixed order, which matches LeagueBriefInfo's only up to
 * league_name.
 */
using GNET.Common;
namespace GNET.Rpcdata
{
	public class LeagueBasicInfo : MarshalData
	{
		public long league_id;
		public Octets league_name;
		public Octets chairman_name;
		public ushort level;
		public ushort member_num;
		public uint development;
		public uint status;
		public byte camp_id;
		
		public LeagueBasicInfo()
		{
			league_id = 0;
			league_name = new Octets();
			chairman_name = new Octets();
			level = 0;
			member_num = 0;
			development = 0;
			status = 0;
			camp_id = 0;
		}
		
		public override object Clone()
		{
			LeagueBasicInfo o = new LeagueBasicInfo();	
			o.league_id = league_id;
			o.league_name = (Octets)league_name.Clone();
			o.chairman_name = (Octets)chairman_name.Clone();
			o.level = level;
			o.member_num = member_num;
			o.development = development;
			o.status = status;
			o.camp_id = camp_id;		
			return o;
		}
		
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(league_id);
			os.marshal(league_name);
			os.marshal(chairman_name);
			os.marshal(level);
			os.marshal(member_num);
			os.marshal(development);
			os.marshal(status);
			os.marshal(camp_id);		
			return os;
		}
		
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref league_id);
			// league_name and chairman_name are read back to back. Swapping them here would
			// exchange the two names without any error.
			os.unmarshal(league_name);
			os.unmarshal(chairman_name);
			os.unmarshal(ref level);
			os.unmarshal(ref member_num);
			os.unmarshal(ref development);
			os.unmarshal(ref status);
			os.unmarshal(ref camp_id);		
			return os;
		}
	}
}
