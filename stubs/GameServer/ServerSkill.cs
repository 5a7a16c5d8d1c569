// Stand-in for the game server: the skill commands, answered from the role's learnt skills and
// the skill records the client reads (src/Resources/Data/skill.txt and skill_learn.txt).
using System.Collections.Generic;
using System.Globalization;
using GNET.Common;

public class ServerSkill
{
	// client to server (src/UEGSCmd.cs)
	public const ushort C2S_LEARN_SKILL = 202;				// [i32 skill_id][u8 is_rune][u8 is_league]
	public const ushort C2S_UNLOCK_SKILL = 212;				// [i32 skill_id]
	public const ushort C2S_SWITCH_BLOOD_SKILL = 132;		// [u32 src][u32 to]
	public const ushort C2S_BLOOD_PERFUSION = 191;			// [i32 op][i32 skill_type]
	public const ushort C2S_SWITCH_BRANCH = 244;			// [i32 branch]
	public const ushort C2S_CAST_SKILL = 242;				// [i32 skill_id][i64 target][u8 force_attack][f32 x y z]

	// server to client (gss2c / UEGSCmdOpcode)
	public const ushort S2C_SPARE_BLOOD_SKILLS = 262;		// [i32 count]([i32 id][i32 level]) x count
	public const ushort S2C_HOST_LEARN_SKILL = 347;			// [i32 ret][u16 skill_id][u8 real_level][u8 base_level]
	public const ushort S2C_STOP_SKILL = 348;				// [i64 who][i32 skill_id]
	public const ushort S2C_SET_COOLDOWN = 350;				// [i32 idx][i32 cd_time ms]
	public const ushort S2C_PLAYER_QTE_NOTIFY = 354;		// [bool is_enter][i64 boss_id]
	public const ushort S2C_BLOOD_PERFUSION_INFO = 480;		// [i32 cur_skill_type][i32 choose_skill_addon][i32 choose_skill_perfusion_times][i32 choose_skill_type][i32 cur_perfusion_value][i32 last_refresh_skill_time]
	public const ushort S2C_BRANCH_DATA = 482;				// [i32 branch][i32 count]([u16 skill_id][u8 base_level]) x count [i32 4](u16 active rune skill)

	private const int RET_OK = 0;
	private const int RET_REFUSED = 1;						// the client leaves its skills as they were
	private const int SKILL_CLASS_ACTIVE = 0;				// SKILL_ESSENCE.skill_class
	private const int SKILL_COOLDOWN_BASE = 1024;			// a skill cool-down's index past the normal ones (UEHostCoolTime.GetSkillCT)
	private const int RUNE_SKILL_TYPES = 4;					// UESkillRuneMan.SelfBranchSkillData.active_rune_skill
	private const int BRANCH_COUNT = 2;						// a profession's branches, 1 and 2 (0 its base: UEPlayerUtil.GetProfRealBranch)
	private const uint SPECIAL_ID_CONFIG_ID = 57;			// UEDataUtil.SPECIAL_ID_CONFIG_TID
	private const uint BLOOD_PERFUSION_CONFIG_ID = 10603;	// the id DlgSkillPerfusion reads
	// DlgSkillPerfusion.PerFusionOperationType (Query 0: the state only)
	private const int PERFUSION_SWITCH = 1;
	private const int PERFUSION_FUSE = 2;
	private const int PERFUSION_PERFUSE = 3;

	private static System.Random sRandom = new System.Random();

	// the client's records (src/Resources/Data/records.txt), read on first use

	public static bool OnCommand(GameServer server, ServerLink link, ushort id, OctetsStreamLE data)
	{
		switch (id)
		{
			case C2S_LEARN_SKILL:
				OnLearnSkill(server, link, data.unmarshal_int(), false);
				return true;
			case C2S_UNLOCK_SKILL:
				OnLearnSkill(server, link, data.unmarshal_int(), true);
				return true;
			case C2S_BLOOD_PERFUSION:
				OnBloodPerfusion(server, link, data.unmarshal_int(), data.unmarshal_int());
				return true;
			case C2S_CAST_SKILL:
				return OnCastSkill(server, link, data.unmarshal_int());
			case C2S_SWITCH_BRANCH:
				OnSwitchBranch(server, link, data.unmarshal_int());
				return true;
			case C2S_SWITCH_BLOOD_SKILL:
				OnSwitchBloodSkill(server, link, (int)data.unmarshal_uint(), (int)data.unmarshal_uint());
				return true;
		}
		return false;
	}

	/// <summary>
	/// The role's skills as HOST_SKILL_DATA reads them; a role entering the first time starts with
	/// the settings' skills.
	/// </summary>
	public static OctetsStreamLE HostSkillData(GameServer server, ServerRole role)
	{
		if (role.Skills == null)
		{
			role.Skills = ParseSkills(server.Settings.StartSkills);
		}
		OctetsStreamLE os = new OctetsStreamLE();
		os.marshal(ServerGameData.S2C_HOST_SKILL_DATA);
		os.marshal(role.Skills.Count);
		foreach (KeyValuePair<int, int> skill in role.Skills)
		{
			os.marshal(skill.Key);
			os.marshal((byte)skill.Value);
		}
		return os;
	}

	// "31001:1 31101:2": skill id and level pairs
	private static Dictionary<int, int> ParseSkills(string text)
	{
		Dictionary<int, int> skills = new Dictionary<int, int>();
		foreach (string pair in text.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries))
		{
			string[] parts = pair.Split(':');
			skills[int.Parse(parts[0], CultureInfo.InvariantCulture)] = int.Parse(parts[1], CultureInfo.InvariantCulture);
		}
		return skills;
	}

	/// <summary>
	/// On entering, after the host is in the world: its branch's active skills (the rune pages
	/// read them) and its spare bloodline runes.
	/// </summary>
	public static void EnterWorld(GameServer server, ServerLink link)
	{
		server.SendGameData(link, BranchData(link.Role));
		server.SendGameData(link, SpareBloodSkills(link.Role));
	}

	/// <summary>
	/// Another branch of the profession: the host's info with it, and its skill page, which shows
	/// the skills the role has learnt. The branch the role is on, or none of the profession's, is
	/// left as it was.
	/// </summary>
	private static void OnSwitchBranch(GameServer server, ServerLink link, int branch)
	{
		ServerRole role = link.Role;
		if (branch < 1 || branch > BRANCH_COUNT || branch == role.Branch)
		{
			return;
		}
		role.Branch = branch;
		server.SendGameData(link, ServerGameData.SelfInfo(role));
		server.SendGameData(link, BranchData(role));
	}

	// the branch's learnt active skills, no rune chosen on any button: each shows its own skill
	private static OctetsStreamLE BranchData(ServerRole role)
	{
		List<int> active = new List<int>();
		foreach (KeyValuePair<int, int> skill in role.Skills)
		{
			SkillExpTypes.SKILL_ESSENCE essence = SkillExpTypes.GetEssence((uint)skill.Key);
			if (essence != null && essence.skill_class == SKILL_CLASS_ACTIVE)
			{
				active.Add(skill.Key);
			}
		}
		OctetsStreamLE os = new OctetsStreamLE();
		os.marshal(S2C_BRANCH_DATA);
		os.marshal(role.Branch);
		os.marshal(active.Count);
		for (int i = 0; i < active.Count; i++)
		{
			os.marshal((ushort)active[i]);
			os.marshal((byte)role.Skills[active[i]]);
		}
		os.marshal(RUNE_SKILL_TYPES);
		for (int i = 0; i < RUNE_SKILL_TYPES; i++)
		{
			os.marshal((ushort)0);
		}
		return os;
	}

	// the bloodline runes the role has learnt and its stages do not use
	private static OctetsStreamLE SpareBloodSkills(ServerRole role)
	{
		OctetsStreamLE os = new OctetsStreamLE();
		os.marshal(S2C_SPARE_BLOOD_SKILLS);
		os.marshal(role.SpareBloodSkills.Count);
		for (int i = 0; i < role.SpareBloodSkills.Count; i++)
		{
			os.marshal(role.SpareBloodSkills[i]);
			os.marshal(role.Skills[role.SpareBloodSkills[i]]);
		}
		return os;
	}

	private static DATA_BASE Record(uint id)
	{
		return ServerItem.Record(id, ID_SPACE.ID_SPACE_CONFIG);
	}

	// the role's profession's class record, as UEDataUtil.GetCharacterClassConfig finds it
	internal static CHARACTER_CLASS_CONFIG ClassConfig(ServerRole role)
	{
		SPECIAL_ID_CONFIG ids = Record(SPECIAL_ID_CONFIG_ID) as SPECIAL_ID_CONFIG;
		if (ids == null || role.Prof <= 0 || role.Prof >= ids.character_class_conf_id.Length)
		{
			return null;
		}
		return Record(ids.character_class_conf_id[role.Prof]) as CHARACTER_CLASS_CONFIG;
	}

	/// <summary>
	/// The premise skill of a bloodline rune (its stage's skill), or 0 when the skill is not a rune
	/// of the role's bloodline: each stage is its skill, then blood_skill_rune_num runes.
	/// </summary>
	private static int BloodRuneStage(ServerRole role, int skillId)
	{
		CHARACTER_CLASS_CONFIG conf = ClassConfig(role);
		int count = conf != null ? conf.blood_skill_stage_num * (conf.blood_skill_rune_num + 1) : 0;
		for (int i = 0; i < count && i < conf.blood_skill.Length; i++)
		{
			if (conf.blood_skill[i].skill_id == skillId && i % (conf.blood_skill_rune_num + 1) != 0)
			{
				return conf.blood_skill[i].premise_skill_id;
			}
		}
		return 0;
	}

	// a learnt rune of that stage that the role uses, or 0
	private static int UsedBloodRune(ServerRole role, int stage, int except)
	{
		foreach (int id in role.Skills.Keys)
		{
			if (id != except && !role.SpareBloodSkills.Contains(id) && BloodRuneStage(role, id) == stage)
			{
				return id;
			}
		}
		return 0;
	}

	/// <summary>
	/// A spare rune takes the place of the rune its stage uses, which becomes spare; the client is
	/// sent its skills and spare runes again. Anything else leaves them as they were.
	/// </summary>
	private static void OnSwitchBloodSkill(GameServer server, ServerLink link, int src, int to)
	{
		ServerRole role = link.Role;
		int stage = BloodRuneStage(role, to);
		if (stage == 0 || !role.SpareBloodSkills.Contains(to) || UsedBloodRune(role, stage, to) != src)
		{
			return;
		}
		role.SpareBloodSkills.Remove(to);
		role.SpareBloodSkills.Add(src);
		server.SendGameData(link, HostSkillData(server, role));
		server.SendGameData(link, SpareBloodSkills(role));
	}

	/// <summary>
	/// Unlocking (a skill not learnt yet) or learning one level more, as the learn record says:
	/// the role's level must reach the unlock level and the next level, under the record's max;
	/// unlocking takes the unlock money and items, an upgrade from level L the money and items of
	/// entry L. Anything else is refused with the skills as they were.
	/// </summary>
	private static void OnLearnSkill(GameServer server, ServerLink link, int skillId, bool unlock)
	{
		ServerRole role = link.Role;
		SkillExpTypes.SKILL_LEARN learn = SkillExpTypes.GetLearn((uint)skillId);
		int level;
		role.Skills.TryGetValue(skillId, out level);
		int ret = RET_REFUSED;
		int contribution = ServerLeague.SkillContribution(server, role, skillId, level, learn);
		if (learn != null && (!unlock || level == 0) && level < learn.max_level && level + 1 <= role.Level
			&& role.Level >= learn.unlock_level && contribution >= 0)
		{
			bool paid;
			if (level == 0)
			{
				paid = Pay(role, learn.init_unlock_money, learn.init_unlock_tool_id, learn.init_unlock_tool_num);
			}
			else
			{
				paid = level - 1 < learn.upgradeMoney.Length
					&& Pay(role, learn.upgradeMoney[level - 1], learn.upgrade_tool_id, learn.upgrade_tool_num[level - 1]);
			}
			if (paid)
			{
				level++;
				role.Skills[skillId] = level;
				ServerLeague.SkillLearnt(server, link, skillId, contribution);
				ret = RET_OK;
			}
		}
		// a bloodline rune learnt beside one its stage uses is spare
		int stage = ret == RET_OK && level == 1 ? BloodRuneStage(role, skillId) : 0;
		bool spare = stage != 0 && UsedBloodRune(role, stage, skillId) != 0;
		if (spare)
		{
			role.SpareBloodSkills.Add(skillId);
		}
		// the bag and money first, so the skill pages show what the next step costs against them
		ServerItem.SendChanged(server, link);
		OctetsStreamLE os = new OctetsStreamLE();
		os.marshal(S2C_HOST_LEARN_SKILL);
		os.marshal(ret);
		os.marshal((ushort)skillId);
		os.marshal((byte)level);
		os.marshal((byte)level);
		server.SendGameData(link, os);
		if (stage != 0)
		{
			// the client marks its runes in use or spare from the skills and spare runes sent whole
			server.SendGameData(link, HostSkillData(server, role));
			server.SendGameData(link, SpareBloodSkills(role));
		}
	}

	// takes the money and items when the role has them all
	private static bool Pay(ServerRole role, long money, int itemId, int itemCount)
	{
		if (role.Money < money || itemCount > 0 && role.CountItem(itemId) < itemCount)
		{
			return false;
		}
		role.Money -= money;
		return itemCount <= 0 || role.TakeItem(itemId, itemCount);
	}

	/// <summary>
	/// Blood perfusion, by the perfusion record: a query shows a skill type's state; switching makes
	/// another type the perfused one for the switch cost; fusing fills the role's perfusion value by
	/// 1 to max_random_fuse_value for materials and money that grow with the type's perfusion level
	/// and times; perfusing pours the value into the type's addon. A request the state does not
	/// allow changes nothing. Each is answered with the state of the type asked about. The perfused
	/// type's period (refresh_skill_type_interval) starts again once it has passed.
	/// </summary>
	private static void OnBloodPerfusion(GameServer server, ServerLink link, int op, int skillType)
	{
		ServerRole role = link.Role;
		BLOOD_PERFUSION_CONFIG conf = Record(BLOOD_PERFUSION_CONFIG_ID) as BLOOD_PERFUSION_CONFIG;
		if (conf == null)
		{
			return;
		}
		if (skillType < 0 || skillType >= role.PerfusionAddon.Length)
		{
			skillType = role.PerfusionType;
		}
		// the perfused type's period starts again when its refresh interval has passed
		int now = (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		if (now >= role.PerfusionRefreshTime + conf.refresh_skill_type_interval)
		{
			role.PerfusionRefreshTime = now;
		}
		int maxAddon = conf.fillingLevelUps[conf.fillingLevelUps.Length - 1].max_addon;
		int addon = role.PerfusionAddon[skillType];
		int times = role.PerfusionTimes[skillType];
		if (op == PERFUSION_SWITCH && skillType != role.PerfusionType
			&& role.CountItem(conf.switchCost[0].id) >= conf.switchCost[0].num && role.TakeItem(conf.switchCost[0].id, conf.switchCost[0].num))
		{
			role.PerfusionType = skillType;
			role.PerfusionRefreshTime = now;
		}
		else if (op == PERFUSION_FUSE && skillType == role.PerfusionType && role.PerfusionValue < conf.max_filling_value && addon < maxAddon)
		{
			int level = PerfusionLevel(conf, addon);
			int column = System.Math.Max(role.Prof - 1, 0) * BRANCH_COUNT + System.Math.Max(role.Branch - 1, 0);
			int[] counts = new int[2];
			bool enough = true;
			for (int i = 0; i < counts.Length; i++)
			{
				counts[i] = PerfusionCost(conf.costItems[i].num, conf, i, times, level);
				enough &= role.CountItem(conf.costItems[i].id[column]) >= counts[i];
			}
			long money = PerfusionCost(conf.perfusion_cost_money, conf, 2, times, level);
			if (enough && role.Money >= money)
			{
				for (int i = 0; i < counts.Length; i++)
				{
					role.TakeItem(conf.costItems[i].id[column], counts[i]);
				}
				role.Money -= money;
				role.PerfusionValue = System.Math.Min(role.PerfusionValue + sRandom.Next(1, conf.max_random_fuse_value + 1), conf.max_filling_value);
			}
		}
		else if (op == PERFUSION_PERFUSE && skillType == role.PerfusionType && role.PerfusionValue > 0 && addon < maxAddon)
		{
			role.PerfusionAddon[skillType] = System.Math.Min(addon + role.PerfusionValue, maxAddon);
			role.PerfusionTimes[skillType]++;
			role.PerfusionValue = 0;
		}
		ServerItem.SendChanged(server, link);
		OctetsStreamLE os = new OctetsStreamLE();
		os.marshal(S2C_BLOOD_PERFUSION_INFO);
		os.marshal(role.PerfusionType);
		os.marshal(role.PerfusionAddon[skillType]);
		os.marshal(role.PerfusionTimes[skillType]);
		os.marshal(skillType);
		os.marshal(role.PerfusionValue);
		os.marshal(role.PerfusionRefreshTime);
		server.SendGameData(link, os);
	}

	// the 1-based level whose addon cap is the first at or above the value (DlgSkillPerfusion.GetPerfusionLevel)
	private static int PerfusionLevel(BLOOD_PERFUSION_CONFIG conf, int addon)
	{
		for (int i = 0; i < conf.fillingLevelUps.Length; i++)
		{
			if (addon <= conf.fillingLevelUps[i].max_addon)
			{
				return i + 1;
			}
		}
		return conf.fillingLevelUps.Length;
	}

	// a fuse's cost (index 0, 1 the materials, 2 the money) as DlgSkillPerfusion shows it
	private static int PerfusionCost(int baseCost, BLOOD_PERFUSION_CONFIG conf, int index, int times, int level)
	{
		return BelraVex.UEMathUtil.RoundToInt(1.0f * baseCost * (1 + conf.filling_times_coefficient[index] * times + conf.filling_level_coefficient[index] * level));
	}

	/// <summary>
	/// True while the cool-down of a learnt skill runs; else one that the settings give a length starts
	/// again (SET_COOLDOWN, which the client's skill buttons show and cast by).
	/// </summary>
	private static bool CoolingDown(GameServer server, ServerLink link, int skillId)
	{
		ServerRole role = link.Role;
		SkillExpTypes.SKILL_ESSENCE essence = role.Skills != null && role.Skills.ContainsKey(skillId) ? SkillExpTypes.GetEssence((uint)skillId) : null;
		int time;
		if (essence == null || !server.Settings.SkillCoolDowns.TryGetValue(essence.cooldown_id, out time))
		{
			return false;
		}
		long now = System.Environment.TickCount64;
		long end;
		if (role.SkillCoolDownEnds.TryGetValue(essence.cooldown_id, out end) && now < end)
		{
			return true;
		}
		role.SkillCoolDownEnds[essence.cooldown_id] = now + time;
		OctetsStreamLE os = ServerGameData.Command(S2C_SET_COOLDOWN);
		os.marshal(essence.cooldown_id + SKILL_COOLDOWN_BASE);
		os.marshal(time);
		server.SendGameData(link, os);
		return false;
	}

	/// <summary>
	/// The host comes to a boss that breaks into a QTE (the world's combat calls this when the host
	/// strikes one the settings mark): PLAYER_QTE_NOTIFY; the host's casts of the QTE's skills are then
	/// answered here.
	/// </summary>
	public static void StartQTE(GameServer server, ServerLink link, long bossId)
	{
		link.Role.QTEStep = 0;
		link.Role.QTEBoss = bossId;
		server.SendGameData(link, QTENotify(true, bossId));
	}

	private static OctetsStreamLE QTENotify(bool enter, long bossId)
	{
		OctetsStreamLE os = new OctetsStreamLE();
		os.marshal(S2C_PLAYER_QTE_NOTIFY);
		os.marshal(enter);
		os.marshal(bossId);
		return os;
	}

	/// <summary>
	/// A learnt skill whose cool-down (its record's cooldown_id) is still running is not cast: true, and
	/// the world does not strike. Else it starts its cool-down, and a cast during a QTE is judged by the
	/// profession's class record: the skill due (the enter skill, then each stage's trigger skill) ends
	/// at once (STOP_SKILL), which shows the next stage, a trigger skill striking the boss first
	/// (ServerWorld.QTEHit); after the last stage, or the boss fallen, the QTE ends. Any other
	/// cast is not the QTE's: false.
	/// </summary>
	private static bool OnCastSkill(GameServer server, ServerLink link, int skillId)
	{
		ServerRole role = link.Role;
		if (CoolingDown(server, link, skillId))
		{
			return true;
		}
		CHARACTER_CLASS_CONFIG conf = role.QTEStep >= 0 ? ClassConfig(role) : null;
		int stages = conf != null ? System.Math.Min(conf.qte_stage_num, conf.qte_stage.Length) : 0;
		if (conf == null || skillId != (role.QTEStep == 0 ? conf.qte_enter_skill_id : conf.qte_stage[role.QTEStep - 1].trigger_skill_id))
		{
			return false;
		}
		bool killed = role.QTEStep > 0 && ServerWorld.QTEHit(server, link, skillId, conf.qte_stage[role.QTEStep - 1].valuePerLevel);
		OctetsStreamLE os = new OctetsStreamLE();
		os.marshal(S2C_STOP_SKILL);
		os.marshal(role.Id);
		os.marshal(skillId);
		server.SendGameData(link, os);
		role.QTEStep++;
		if (role.QTEStep > stages || killed)
		{
			role.QTEStep = -1;
			server.SendGameData(link, QTENotify(false, role.QTEBoss));
		}
		return true;
	}
}
