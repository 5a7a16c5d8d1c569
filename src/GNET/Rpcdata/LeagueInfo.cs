/*
 * Encodes a full league record: fourteen scalar and Octets fields, followed by five vectors of
 * nested records for members, applications, caste rights, caste names and bosses. marshal and
 * unmarshal walk the fields in one shared order, so on the stream the vectors always follow
 * reserve_members_num. The constructor creates every Octets and vector, so unmarshal fills them in
 * place and never meets null.
 */
using GNET.Common;

namespace GNET.Rpcdata
{
	/// <summary>
	/// The whole of a league: settings, members, applications, castes, its bosses' counts.
	/// </summary>
	public class LeagueInfo : MarshalData
	{
		public long league_id;
		public Octets league_name;
		public byte camp_id;
		public long chairman_id;
		public Octets announce;
		public ushort level;
		public uint development;
		public uint status;
		/// <summary>
		/// reputation is an Octets rather than a number, so its content is opaque at this layer.
		/// </summary>
		public Octets reputation;
		public long dismiss_time;
		public byte auto_join_switch;
		public ushort auto_join_level_min;
		public int full_members_num;
		public int reserve_members_num;
		public RpcDataVector<LeagueMemberInfo> members;
		public RpcDataVector<LeagueApplyInfo> applys;
		public RpcDataVector<LeagueRightsInfo> rights;
		public RpcDataVector<LeagueCasteNameInfo> castenames;
		public RpcDataVector<LeagueBossInfo> boss_infos;		// the week's kills and calls of each boss, in LEAGUE_ACTIVITY_CONFIG's order

		public LeagueInfo()
		{
			league_id = 0;
			league_name = new Octets();
			camp_id = 0;
			chairman_id = 0;
			announce = new Octets();
			level = 0;
			development = 0;
			status = 0;
			reputation = new Octets();
			dismiss_time = 0;
			auto_join_switch = 0;
			auto_join_level_min = 0;
			full_members_num = 0;
			reserve_members_num = 0;
			members = new RpcDataVector<LeagueMemberInfo>();
			applys = new RpcDataVector<LeagueApplyInfo>();
			rights = new RpcDataVector<LeagueRightsInfo>();
			castenames = new RpcDataVector<LeagueCasteNameInfo>();
			boss_infos = new RpcDataVector<LeagueBossInfo>();
		}

		/// <summary>
		/// Clone calls Clone on each of the three Octets and five vectors, so editing the copy's
		/// members or applys lists leaves this league's lists unchanged.
		/// </summary>
		public override object Clone()
		{
			LeagueInfo o = new LeagueInfo();
			o.league_id = league_id;
			o.league_name = (Octets)league_name.Clone();
			o.camp_id = camp_id;
			o.chairman_id = chairman_id;
			o.announce = (Octets)announce.Clone();
			o.level = level;
			o.development = development;
			o.status = status;
			o.reputation = (Octets)reputation.Clone();
			o.dismiss_time = dismiss_time;
			o.auto_join_switch = auto_join_switch;
			o.auto_join_level_min = auto_join_level_min;
			o.full_members_num = full_members_num;
			o.reserve_members_num = reserve_members_num;
			o.members = (RpcDataVector<LeagueMemberInfo>)members.Clone();
			o.applys = (RpcDataVector<LeagueApplyInfo>)applys.Clone();
			o.rights = (RpcDataVector<LeagueRightsInfo>)rights.Clone();
			o.castenames = (RpcDataVector<LeagueCasteNameInfo>)castenames.Clone();
			o.boss_infos = (RpcDataVector<LeagueBossInfo>)boss_infos.Clone();
			return o;
		}

		/// <summary>
		/// This order is the wire layout: a new field must go at the same position in unmarshal,
		/// and appending it after boss_infos keeps every earlier field where a reader expects it.
		/// </summary>
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(league_id);
			os.marshal(league_name);
			os.marshal(camp_id);
			os.marshal(chairman_id);
			os.marshal(announce);
			os.marshal(level);
			os.marshal(development);
			os.marshal(status);
			os.marshal(reputation);
			os.marshal(dismiss_time);
			os.marshal(auto_join_switch);
			os.marshal(auto_join_level_min);
			os.marshal(full_members_num);
			os.marshal(reserve_members_num);
			os.marshal(members);
			os.marshal(applys);
			os.marshal(rights);
			os.marshal(castenames);
			os.marshal(boss_infos);
			return os;
		}

		/// <summary>
		/// Scalars are read by ref, while Octets and vectors are filled into the instances the
		/// constructor made, matching marshal field for field.
		/// </summary>
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref league_id);
			os.unmarshal(league_name);
			os.unmarshal(ref camp_id);
			os.unmarshal(ref chairman_id);
			os.unmarshal(announce);
			os.unmarshal(ref level);
			os.unmarshal(ref development);
			os.unmarshal(ref status);
			os.unmarshal(reputation);
			os.unmarshal(ref dismiss_time);
			os.unmarshal(ref auto_join_switch);
			os.unmarshal(ref auto_join_level_min);
			os.unmarshal(ref full_members_num);
			os.unmarshal(ref reserve_members_num);
			os.unmarshal(members);
			os.unmarshal(applys);
			os.unmarshal(rights);
			os.unmarshal(castenames);
			os.unmarshal(boss_infos);
			return os;
		}
	}
}
