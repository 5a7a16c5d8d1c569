// Stand-in for the game server: the SKILL part's commands, answered from the role's learnt skills and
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

	// server to client (gss2c / UEGSCmdOpcode)
	public const ushort S2C_SPARE_BLOOD_SKILLS = 262;		// [i32 count]([i32 id][i32 level]) x count
	public const ushort S2C_HOST_LEARN_SKILL = 347;			// [i32 ret][u16 skill_id][u8 real_level][u8 base_level]
	public const ushort S2C_BRANCH_DATA = 482;				// [i32 branch][i32 count]([u16 skill_id][u8 base_level]) x count [i32 4](u16 active rune skill)

	private const int RET_OK = 0;
	private const int RET_REFUSED = 1;						// the client leaves its skills as they were
	private const int SKILL_CLASS_ACTIVE = 0;				// SKILL_ESSENCE.skill_class
	private const int RUNE_SKILL_TYPES = 4;					// UESkillRuneMan.SelfBranchSkillData.active_rune_skill
	private const uint SPECIAL_ID_CONFIG_ID = 57;			// UEDataUtil.SPECIAL_ID_CONFIG_TID

	// the client's records (src/Resources/Data/records.txt), read on first use
	private static DataMan sData;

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
	/// read them).
	/// </summary>
	public static void EnterWorld(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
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
		// no rune chosen on any button: each shows its own skill
		os.marshal(RUNE_SKILL_TYPES);
		for (int i = 0; i < RUNE_SKILL_TYPES; i++)
		{
			os.marshal((ushort)0);
		}
		server.SendGameData(link, os);
		server.SendGameData(link, SpareBloodSkills(role));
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

	// the role's profession's class record, as UEDataUtil.GetCharacterClassConfig finds it
	private static CHARACTER_CLASS_CONFIG ClassConfig(ServerRole role)
	{
		if (sData == null)
		{
			DataMan data = new DataMan();
			data.Init();
			sData = data;
		}
		DATA_TYPE type;
		SPECIAL_ID_CONFIG ids = sData.GetData(SPECIAL_ID_CONFIG_ID, ID_SPACE.ID_SPACE_CONFIG, out type) as SPECIAL_ID_CONFIG;
		if (ids == null || role.Prof <= 0 || role.Prof >= ids.character_class_conf_id.Length)
		{
			return null;
		}
		return sData.GetData(ids.character_class_conf_id[role.Prof], ID_SPACE.ID_SPACE_CONFIG, out type) as CHARACTER_CLASS_CONFIG;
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
		if (learn != null && (!unlock || level == 0) && level < learn.max_level && level + 1 <= role.Level
			&& role.Level >= learn.unlock_level)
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
}
