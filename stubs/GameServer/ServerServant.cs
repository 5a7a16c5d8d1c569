// Stand-in for the game server: a role's servants (companions), summon slots and lucky draws, answered from
// its stored state and the client's servant and lottery records (read through the client's DataMan).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using GNET.Common;

public class ServerServant
{
	// client to server (src/UEGSCmd.cs, src/UEGSC2SRefineServant.cs)
	public const ushort C2S_QUERY_LUCKY_DRAW_DATA = 38;
	public const ushort C2S_LUCKY_DRAW = 39;				// [u8 fund_type][u8 draw_type: 0 one, 1 ten]
	public const ushort C2S_REFINE_SERVANT = 92;			// [u32 tid]
	public const ushort C2S_FEED_SERVANT = 102;				// [u32 tid][u32 stoneTid][i16 num]
	public const ushort C2S_UNLOCK_SERVANT_SHAPE = 103;		// [u32 shape]
	public const ushort C2S_SUMMON_SERVANT = 104;			// [u8 count]([u32 tid][i8 location]) x count; location -1 calls back
	public const ushort C2S_SUMMON_LOCATION_UNLOCK = 105;
	public const ushort C2S_SERVANT_UPGRADE = 106;			// [u32 tid]
	public const ushort C2S_ACTIVE_SERVANT_SKILL = 129;		// [u32 shape]

	// server to client (src/UEGSS2CPacketHandler.cs, src/UEGSS2CServantPacketHandler.cs)
	public const ushort S2C_LUCKY_DRAW_DATA = 145;			// 8 x ([u8 free_draw_times][i32 next_free_draw_timestamp]), 8 x [i32 limit]
	public const ushort S2C_LUCKY_DRAW_RESULT = 146;		// [u8 fund_type][u8 count]([i32 id][u16 count][i16 index]) x count
															// [u8 free_single_draw_times][i32 next_free_timestamp][i32 one_times_limit_left][i32 ten_times_limit_left]
	public const ushort S2C_SERVANT_INFO_CHANGE = 212;		// InfoServant: [u32 tid][i32 level][i64 exp][u8 star][u8 state]
	public const ushort S2C_SERVANT_GAIN_EXP = 213;			// [u32 tid][i64 exp_add]
	public const ushort S2C_SERVANT_UNLOCK_SUMMON_LOCATION_RE = 215;	// [i16 ret][u8 location_num]
	public const ushort S2C_SERVANT_SUMMON_RE = 216;		// [i16 ret][u8 count]([u32 tid][i8 location]) x count
	public const ushort S2C_SERVANT_UPGRADE_RE = 217;		// [i16 ret][u32 tid][u8 star_num]
	public const ushort S2C_SERVANT_UNLOCK_SHAPE = 218;		// [u32 shape_id]

	private const short RET_OK = 0;
	private const short RET_REFUSED = 1;

	// the client's SERVANT_COMMNON_CONFIG, SERVANT_LEVELEXP_CONFIG and SERVANT_REFINE_CONFIG ids (UEDataUtil) and UEServantDef.MAX_SUMMON_LOCATION
	private const uint COMMON_CONFIG_ID = 1122;
	private const uint LEVELEXP_CONFIG_ID = 1123;
	private const uint REFINE_CONFIG_ID = 9723;
	private const int MAX_SUMMON_LOCATION = 5;
	// the LOTTERY_CONFIG of each of the client's UELottery.FUND_TYPE (UEDataUtil), and the draws of UELottery.DRAW_TYPE
	private static readonly uint[] LOTTERY_CONFIG_IDS = { 1476, 1477, 5725, 5724, 8618, 8843, 10563, 10564 };
	private const int FUND_MONEY = 0;
	private const int FUND_CASH = 1;
	private const int FUND_MONEY_MOUNT = 4;
	private const int FUND_CASH_MOUNT = 5;
	private const int DRAW_TEN = 1;

	/// <summary>
	/// A servant the role owns.
	/// </summary>
	public class Servant
	{
		public uint Tid;
		public int Level = 1;
		public long Exp;
		public int Star;
		public int Location = -1;		// its summon slot, -1 when not out
		public float RateFactor = 1;	// refined growth (SERVANT_REFINE_CONFIG)
	}

	private static readonly Random sRandom = new Random();

	public static bool OnCommand(GameServer server, ServerLink link, ushort id, OctetsStreamLE data)
	{
		switch (id)
		{
			case C2S_SUMMON_SERVANT:
				OnSummon(server, link, data);
				return true;
			case C2S_SUMMON_LOCATION_UNLOCK:
				OnUnlockLocation(server, link);
				return true;
			case C2S_FEED_SERVANT:
				OnFeed(server, link, data.unmarshal_uint(), data.unmarshal_uint(), data.unmarshal_short());
				return true;
			case C2S_SERVANT_UPGRADE:
				OnUpgrade(server, link, data.unmarshal_uint());
				return true;
			case C2S_REFINE_SERVANT:
				OnRefine(server, link, data.unmarshal_uint());
				return true;
			case C2S_UNLOCK_SERVANT_SHAPE:
				OnUnlockShape(server, link, data.unmarshal_uint());
				return true;
			case C2S_ACTIVE_SERVANT_SKILL:
				OnActiveSkill(link.Role, data.unmarshal_uint());
				return true;
			case C2S_QUERY_LUCKY_DRAW_DATA:
				server.SendGameData(link, LuckyDrawData(link.Role));
				return true;
			case C2S_LUCKY_DRAW:
				OnLuckyDraw(server, link, data.unmarshal_byte(), data.unmarshal_byte());
				return true;
		}
		return false;
	}

	/// <summary>
	/// On entering: each owned servant, the open summon slots, who stands in them, the unlocked
	/// shapes, and the lucky draws' data. A role's first entering gives it its settings.xml servants.
	/// </summary>
	public static void EnterWorld(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		if (role.Servants == null)
		{
			NewRole(role);
		}
		for (int i = 0; i < role.Servants.Count; i++)
		{
			server.SendGameData(link, InfoChange(role.Servants[i]));
		}
		server.SendGameData(link, UnlockLocationRe(RET_OK, role));
		List<Servant> summoned = new List<Servant>();
		for (int i = 0; i < role.Servants.Count; i++)
		{
			if (role.Servants[i].Location >= 0)
			{
				summoned.Add(role.Servants[i]);
			}
		}
		server.SendGameData(link, SummonRe(RET_OK, summoned));
		for (int i = 0; i < role.ServantShapes.Count; i++)
		{
			server.SendGameData(link, UnlockShape(role.ServantShapes[i]));
		}
		server.SendGameData(link, LuckyDrawData(role));
	}

	// a new role's servants and open summon slots: the Servant element of settings.xml
	private static void NewRole(ServerRole role)
	{
		role.Servants = new List<Servant>();
		role.SummonLocationNum = 1;
		XmlDocument doc = new XmlDocument();
		doc.Load(GameServerSettings.DefaultPath());
		XmlElement element = doc["GameServer"]["Servant"];
		if (element == null)
		{
			return;
		}
		role.SummonLocationNum = int.Parse(element.GetAttribute("summonLocations"), CultureInfo.InvariantCulture);
		string[] tids = element.GetAttribute("servants").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < tids.Length; i++)
		{
			AddServant(role, uint.Parse(tids[i], CultureInfo.InvariantCulture));
		}
	}

	// a servant of the records joins the role at its first star; false when it has one or no record
	private static bool AddServant(ServerRole role, uint tid)
	{
		SERVANT_CONFIG conf = GetData(tid) as SERVANT_CONFIG;
		if (conf == null || FindServant(role, tid) != null)
		{
			return false;
		}
		Servant servant = new Servant();
		servant.Tid = tid;
		servant.Star = conf.init_star;
		role.Servants.Add(servant);
		return true;
	}

	private static Servant FindServant(ServerRole role, uint tid)
	{
		for (int i = 0; role.Servants != null && i < role.Servants.Count; i++)
		{
			if (role.Servants[i].Tid == tid)
			{
				return role.Servants[i];
			}
		}
		return null;
	}

	// a config record of the client's data; null when there is none
	private static DATA_BASE GetData(uint id)
	{
		return ServerItem.Record(id, ID_SPACE.ID_SPACE_CONFIG);
	}

	/// <summary>
	/// Summon (a slot among the open ones) or call back (-1) owned servants; a servant sent to a
	/// taken slot sends its holder back. Any entry that the state refuses refuses the whole request.
	/// </summary>
	private static void OnSummon(GameServer server, ServerLink link, OctetsStreamLE data)
	{
		ServerRole role = link.Role;
		int count = data.unmarshal_byte();
		List<Servant> servants = new List<Servant>();
		List<int> locations = new List<int>();
		bool ok = count > 0;
		for (int i = 0; i < count; i++)
		{
			Servant servant = FindServant(role, data.unmarshal_uint());
			int location = data.unmarshal_sbyte();
			if (servant == null || location < -1 || location >= role.SummonLocationNum)
			{
				ok = false;
			}
			servants.Add(servant);
			locations.Add(location);
		}
		if (!ok)
		{
			server.SendGameData(link, SummonRe(RET_REFUSED, new List<Servant>()));
			return;
		}
		List<Servant> changed = new List<Servant>();
		for (int i = 0; i < servants.Count; i++)
		{
			for (int j = 0; locations[i] >= 0 && j < role.Servants.Count; j++)
			{
				if (role.Servants[j].Location == locations[i] && role.Servants[j] != servants[i])
				{
					role.Servants[j].Location = -1;
				}
			}
			servants[i].Location = locations[i];
			if (!changed.Contains(servants[i]))
			{
				changed.Add(servants[i]);
			}
		}
		server.SendGameData(link, SummonRe(RET_OK, changed));
	}

	/// <summary>
	/// The next summon slot opens at its level (SERVANT_COMMNON_CONFIG) for its money; refused, the
	/// reply gives the slots as they were.
	/// </summary>
	private static void OnUnlockLocation(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		SERVANT_COMMNON_CONFIG common = GetData(COMMON_CONFIG_ID) as SERVANT_COMMNON_CONFIG;
		int next = role.SummonLocationNum;
		if (common == null || next >= MAX_SUMMON_LOCATION || role.Level < common.summon_pos_unlock_level[next]
			|| role.Money < common.summon_pos_unlock_price[next])
		{
			server.SendGameData(link, UnlockLocationRe(RET_REFUSED, role));
			return;
		}
		role.Money -= common.summon_pos_unlock_price[next];
		role.SummonLocationNum++;
		ServerItem.SendChanged(server, link);
		server.SendGameData(link, UnlockLocationRe(RET_OK, role));
	}

	/// <summary>
	/// Feeding exp stones (the three of SERVANT_COMMNON_CONFIG, each giving its material_param):
	/// the stones are taken and the servant rises a level each time its experience reaches the
	/// level table's need. Not owned, not such a stone or too few: no reply, nothing taken.
	/// </summary>
	private static void OnFeed(GameServer server, ServerLink link, uint tid, uint stoneTid, int num)
	{
		ServerRole role = link.Role;
		Servant servant = FindServant(role, tid);
		SERVANT_COMMNON_CONFIG common = GetData(COMMON_CONFIG_ID) as SERVANT_COMMNON_CONFIG;
		SERVANT_LEVELEXP_CONFIG levels = GetData(LEVELEXP_CONFIG_ID) as SERVANT_LEVELEXP_CONFIG;
		MINION_MATERIAL_ESSENCE stone = ServerItem.Essence(stoneTid) as MINION_MATERIAL_ESSENCE;
		if (servant == null || common == null || levels == null || stone == null || num <= 0
			|| (stoneTid != common.servant_exp_stone_id1 && stoneTid != common.servant_exp_stone_id2 && stoneTid != common.servant_exp_stone_id3)
			|| !role.TakeItem((int)stoneTid, num))
		{
			return;
		}
		long exp = (long)(stone.material_param * num * common.exp_scale);
		servant.Exp += exp;
		while (servant.Level < levels.need_exp.Length && levels.need_exp[servant.Level] > 0 && servant.Exp >= levels.need_exp[servant.Level])
		{
			servant.Exp -= levels.need_exp[servant.Level];
			servant.Level++;
		}
		ServerItem.SendChanged(server, link);
		OctetsStreamLE os = ServerGameData.Command(S2C_SERVANT_GAIN_EXP);
		os.marshal(tid);
		os.marshal(exp);
		server.SendGameData(link, os);
	}

	/// <summary>
	/// A star more for the stones the star costs (SERVANT_COMMNON_CONFIG); refused (ret 1) at the
	/// top star or with too few stones.
	/// </summary>
	private static void OnUpgrade(GameServer server, ServerLink link, uint tid)
	{
		ServerRole role = link.Role;
		Servant servant = FindServant(role, tid);
		SERVANT_CONFIG conf = GetData(tid) as SERVANT_CONFIG;
		SERVANT_COMMNON_CONFIG common = GetData(COMMON_CONFIG_ID) as SERVANT_COMMNON_CONFIG;
		short ret = RET_REFUSED;
		if (servant != null && conf != null && common != null && servant.Star >= 0 && servant.Star < common.star_conf.Length
			&& common.star_conf[servant.Star].cost_stone_num > 0 && role.TakeItem((int)conf.stone_id, common.star_conf[servant.Star].cost_stone_num))
		{
			servant.Star++;
			ret = RET_OK;
			ServerItem.SendChanged(server, link);
		}
		OctetsStreamLE os = ServerGameData.Command(S2C_SERVANT_UPGRADE_RE);
		os.marshal(ret);
		os.marshal(tid);
		os.marshal((byte)(servant != null ? servant.Star : 0));
		server.SendGameData(link, os);
	}

	/// <summary>
	/// Refining takes the servant's refine tools and draws its growth factor by the weights of
	/// SERVANT_REFINE_CONFIG. No packet of the client carries the factor: the reply is the servant's
	/// info. Too few tools: no reply, nothing taken.
	/// </summary>
	private static void OnRefine(GameServer server, ServerLink link, uint tid)
	{
		ServerRole role = link.Role;
		Servant servant = FindServant(role, tid);
		SERVANT_CONFIG conf = GetData(tid) as SERVANT_CONFIG;
		SERVANT_REFINE_CONFIG refine = GetData(REFINE_CONFIG_ID) as SERVANT_REFINE_CONFIG;
		if (servant == null || conf == null || refine == null || !role.TakeItem(conf.refine_tool_id, conf.refine_tool_num))
		{
			return;
		}
		float total = 0;
		for (int i = 0; i < refine.cfgs.Length; i++)
		{
			total += refine.cfgs[i].weight;
		}
		double roll = Roll(total);
		for (int i = 0; i < refine.cfgs.Length; i++)
		{
			roll -= refine.cfgs[i].weight;
			if (refine.cfgs[i].weight > 0 && roll < 0)
			{
				servant.RateFactor = refine.cfgs[i].factor_sum;
				break;
			}
		}
		ServerItem.SendChanged(server, link);
		server.SendGameData(link, InfoChange(servant));
	}

	/// <summary>
	/// A shape opens when the role's servants meet each of its SERVANT_SHAPE_CONFIG requirements
	/// (servant, level, star). Refused: no reply.
	/// </summary>
	private static void OnUnlockShape(GameServer server, ServerLink link, uint shapeId)
	{
		ServerRole role = link.Role;
		SERVANT_SHAPE_CONFIG shape = GetData(shapeId) as SERVANT_SHAPE_CONFIG;
		if (shape == null || role.ServantShapes.Contains(shapeId))
		{
			return;
		}
		bool any = false;
		for (int i = 0; i < shape.servant_requires.Length; i++)
		{
			SERVANT_SHAPE_CONFIG.SERVANT_REQ req = shape.servant_requires[i];
			if (req.req_unlock_servant_id == 0)
			{
				continue;
			}
			Servant servant = FindServant(role, req.req_unlock_servant_id);
			if (servant == null || servant.Level < req.req_servant_level || servant.Star < req.req_servant_star)
			{
				return;
			}
			any = true;
		}
		if (any)
		{
			role.ServantShapes.Add(shapeId);
			server.SendGameData(link, UnlockShape(shapeId));
		}
	}

	/// <summary>
	/// The luck skill of an unlocked shape becomes the role's. No packet of the client answers it:
	/// the state is kept, and nothing is sent.
	/// </summary>
	private static void OnActiveSkill(ServerRole role, uint shapeId)
	{
		SERVANT_SHAPE_CONFIG shape = GetData(shapeId) as SERVANT_SHAPE_CONFIG;
		if (shape != null && shape.luck_skill_id != 0 && role.ServantShapes.Contains(shapeId))
		{
			role.ServantActiveShape = shapeId;
		}
	}

	/// <summary>
	/// One or ten draws of a fund type's LOTTERY_CONFIG at random by the awards' odds (those of the
	/// role's level and profession), paid in its currency (gold or diamonds, or the item its record's
	/// cost_id names: the camps' draws); what is drawn joins
	/// the role: items to the bag, a servant it lacks to its servants, else that servant's stones.
	/// A draw the money doesn't cover, past its limit or of no record is refused: no reply.
	/// </summary>
	private static void OnLuckyDraw(GameServer server, ServerLink link, int fund, int draw)
	{
		ServerRole role = link.Role;
		LOTTERY_CONFIG conf = fund < LOTTERY_CONFIG_IDS.Length ? GetData(LOTTERY_CONFIG_IDS[fund]) as LOTTERY_CONFIG : null;
		if (conf == null || role.Level < conf.require_level)
		{
			return;
		}
		bool ten = draw == DRAW_TEN;
		int cost = ten ? conf.cost_ten_time : conf.cost_one_time;
		int limit = ten ? conf.ten_times_limit : conf.one_times_limit;
		int[] draws = ten ? role.LuckyDrawTen : role.LuckyDrawOne;
		bool money = fund == FUND_MONEY || fund == FUND_MONEY_MOUNT;
		bool cash = fund == FUND_CASH || fund == FUND_CASH_MOUNT;
		bool item = conf.cost_id != 0;
		if ((!money && !cash && !item) || (item ? role.CountItem(conf.cost_id) : money ? role.Money : role.Cash) < cost
			|| (limit > 0 && draws[fund] >= limit))
		{
			return;
		}
		List<int> odds = new List<int>();
		float total = 0;
		for (int i = 0; i < conf.awards.Length; i++)
		{
			LOTTERY_CONFIG.Award award = conf.awards[i];
			if (award.tid != 0 && award.prob > 0 && role.Level >= award.min_level_required
				&& (award.max_level_required <= 0 || role.Level <= award.max_level_required)
				&& (award.prof_mask == 0 || (award.prof_mask & (1u << role.Prof)) != 0))
			{
				odds.Add(i);
				total += award.prob;
			}
		}
		if (odds.Count == 0)
		{
			return;
		}
		if (item)
		{
			role.TakeItem(conf.cost_id, cost);
		}
		else if (money)
		{
			role.Money -= cost;
		}
		else
		{
			role.Cash -= cost;
		}
		draws[fund]++;

		OctetsStreamLE result = ServerGameData.Command(S2C_LUCKY_DRAW_RESULT);
		int count = ten ? 10 : 1;
		result.marshal((byte)fund);
		result.marshal((byte)count);
		for (int n = 0; n < count; n++)
		{
			double roll = Roll(total);
			int index = odds[odds.Count - 1];
			for (int i = 0; i < odds.Count; i++)
			{
				roll -= conf.awards[odds[i]].prob;
				if (roll < 0)
				{
					index = odds[i];
					break;
				}
			}
			LOTTERY_CONFIG.Award award = conf.awards[index];
			GiveAward(server, link, award);
			result.marshal((int)award.tid);
			result.marshal((ushort)award.num);
			result.marshal((short)index);
		}
		result.marshal((byte)0);				// free_single_draw_times: the records give no free draws
		result.marshal(0);						// next_free_timestamp
		result.marshal(LimitLeft(conf.one_times_limit, role.LuckyDrawOne[fund]));
		result.marshal(LimitLeft(conf.ten_times_limit, role.LuckyDrawTen[fund]));
		ServerItem.SendChanged(server, link);
		server.SendGameData(link, result);
	}

	// an item to the bag; a servant the role lacks joins it, one it has gives the stones of its first star
	private static void GiveAward(GameServer server, ServerLink link, LOTTERY_CONFIG.Award award)
	{
		ServerRole role = link.Role;
		bool given;
		if (award.type == (int)DATA_CONFIG.LottertAwardType.SERVANT)
		{
			given = AddServant(role, award.tid);
			if (given)
			{
				server.SendGameData(link, InfoChange(FindServant(role, award.tid)));
			}
			else
			{
				SERVANT_CONFIG conf = GetData(award.tid) as SERVANT_CONFIG;
				SERVANT_COMMNON_CONFIG common = GetData(COMMON_CONFIG_ID) as SERVANT_COMMNON_CONFIG;
				given = conf != null && common != null && conf.init_star >= 1
					&& role.AddItem((int)conf.stone_id, common.star_conf[conf.init_star - 1].cost_stone_num);
			}
		}
		else
		{
			given = role.AddItem((int)award.tid, award.num);
		}
		if (!given)
		{
			BelraVex.UELogMan.LogWarning("GameServer: lucky draw award " + award.tid + " not given (no room)");
		}
	}

	// a point at random in [0, total), where the odds of the choices add up to total
	private static double Roll(float total)
	{
		lock (sRandom)
		{
			return sRandom.NextDouble() * total;
		}
	}

	// draws left under a limit; 0 when the record sets none
	private static int LimitLeft(int limit, int used)
	{
		return limit > 0 ? Math.Max(limit - used, 0) : 0;
	}

	// UEGSS2CLuckyDrawData: no free draws; the draws left of each fund type's single-draw limit
	private static OctetsStreamLE LuckyDrawData(ServerRole role)
	{
		OctetsStreamLE os = ServerGameData.Command(S2C_LUCKY_DRAW_DATA);
		for (int i = 0; i < LOTTERY_CONFIG_IDS.Length; i++)
		{
			os.marshal((byte)0);
			os.marshal(0);
		}
		for (int i = 0; i < LOTTERY_CONFIG_IDS.Length; i++)
		{
			LOTTERY_CONFIG conf = GetData(LOTTERY_CONFIG_IDS[i]) as LOTTERY_CONFIG;
			os.marshal(conf != null ? LimitLeft(conf.one_times_limit, role.LuckyDrawOne[i]) : 0);
		}
		return os;
	}


	private static OctetsStreamLE InfoChange(Servant servant)
	{
		OctetsStreamLE os = ServerGameData.Command(S2C_SERVANT_INFO_CHANGE);
		os.marshal(servant.Tid);
		os.marshal(servant.Level);
		os.marshal(servant.Exp);
		os.marshal((byte)servant.Star);
		os.marshal((byte)0);			// state
		return os;
	}

	private static OctetsStreamLE UnlockShape(uint shapeId)
	{
		OctetsStreamLE os = ServerGameData.Command(S2C_SERVANT_UNLOCK_SHAPE);
		os.marshal(shapeId);
		return os;
	}

	private static OctetsStreamLE UnlockLocationRe(short ret, ServerRole role)
	{
		OctetsStreamLE os = ServerGameData.Command(S2C_SERVANT_UNLOCK_SUMMON_LOCATION_RE);
		os.marshal(ret);
		os.marshal((byte)role.SummonLocationNum);
		return os;
	}

	private static OctetsStreamLE SummonRe(short ret, List<Servant> servants)
	{
		OctetsStreamLE os = ServerGameData.Command(S2C_SERVANT_SUMMON_RE);
		os.marshal(ret);
		os.marshal((byte)servants.Count);
		for (int i = 0; i < servants.Count; i++)
		{
			os.marshal(servants[i].Tid);
			os.marshal((sbyte)servants[i].Location);
		}
		return os;
	}
}
