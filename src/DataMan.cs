using System;
using System.IO;
using System.Text;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;

using BelraVex;

/// <summary>
/// The game's data tables: records by id and id space, and the text, path, talk and skill text
/// tables by id.
///
/// Record file, Resources/Data/records.txt (plain text, UTF-8):
///   # a comment line
///   [CONFIG DT_VIP_CONFIG 1478] VIP privileges
///   0 0 0.5 ...
/// A header in brackets opens a record: its id space (ESSENCE, CONFIG or TALK for ID_SPACE_*),
/// its DATA_TYPE, which names the record class, and its id; the rest of the line is its name.
/// The lines up to the next header are the record's field values in the order its load_data
/// reads them, separated by blanks:
///   12, -3      a 4-byte integer (ReadInt32, or ReadUInt32 above int.MaxValue)
///   0.5         a 4-byte float (ReadSingle): any value with a '.'
///   12L         an 8-byte integer (ReadInt64)
///   "text"      a 16-character UTF-16 string, zero filled (CommonUtility.ReadUnicodeString(br, 16))
/// Trailing fields that are left out read as zero. An item record (ESSENCE) starts with the
/// twelve ITEM_PROP values, then its own fields.
///
/// Text tables, Resources/Data/texts.txt, paths.txt, talk_texts.txt, skill_texts.txt: one
/// "id<tab>text" a line.
/// </summary>
public class DataMan
{
	// Zero bytes after a record's values: more than the largest record class reads (LOTTERY_CONFIG,
	// 17724 bytes), so any left-out trailing fields read as zero.
	const int RECORD_ZERO_TAIL = 32768;

	const string RECORD_FILE = "Data/records";
	const string TEXT_FILE = "Data/texts";
	const string PATH_FILE = "Data/paths";
	const string TALK_TEXT_FILE = "Data/talk_texts";
	const string SKILL_TEXT_FILE = "Data/skill_texts";

	class DataEntry
	{
		public ID_SPACE space;
		public DATA_TYPE type;
		public uint id;
		public string name;
		public byte[] data;
		public DATA_BASE record;		// built from data on first GetData
	}

	private Dictionary<ID_SPACE, Dictionary<uint, DataEntry>> mEntries = new Dictionary<ID_SPACE, Dictionary<uint, DataEntry>>();
	private Dictionary<uint, string> mTexts = new Dictionary<uint, string>();
	private Dictionary<uint, string> mPaths = new Dictionary<uint, string>();
	private Dictionary<uint, string> mTalkTexts = new Dictionary<uint, string>();
	private Dictionary<uint, string> mSkillTexts = new Dictionary<uint, string>();

	public bool Init()
	{
		mEntries.Clear();
		TextAsset asset = Resources.Load<TextAsset>(RECORD_FILE);
		if (asset == null)
		{
			UELogMan.LogError("data file missing: " + RECORD_FILE, LoggerFile.LF_DEFAULT);
			return false;
		}
		if (!ParseRecords(asset.text))
		{
			return false;
		}
		LoadTextTable(TEXT_FILE, mTexts);
		LoadTextTable(PATH_FILE, mPaths);
		LoadTextTable(TALK_TEXT_FILE, mTalkTexts);
		LoadTextTable(SKILL_TEXT_FILE, mSkillTexts);
		return true;
	}

	/// <summary>
	/// The record of that id in that space, and its type; null and DT_INVALID when there is none.
	/// </summary>
	public DATA_BASE GetData(uint id, ID_SPACE space, out DATA_TYPE type)
	{
		DataEntry entry = FindEntry(id, space);
		if (entry == null)
		{
			type = DATA_TYPE.DT_INVALID;
			return null;
		}
		type = entry.type;
		if (entry.record == null)
		{
			entry.record = LoadRecord(entry);
		}
		return entry.record;
	}

	public string GetNameByID(ID_SPACE space, uint id)
	{
		DataEntry entry = FindEntry(id, space);
		return entry != null ? entry.name : "";
	}

	public string GetTextByID(uint id)
	{
		return FindText(mTexts, id);
	}

	public string GetPathByID(uint id)
	{
		return FindText(mPaths, id);
	}

	public string GetTalkTextByID(uint id)
	{
		return FindText(mTalkTexts, id);
	}

	public string GetSkillTextByID(uint id)
	{
		return FindText(mSkillTexts, id);
	}

	DataEntry FindEntry(uint id, ID_SPACE space)
	{
		Dictionary<uint, DataEntry> entries;
		DataEntry entry;
		if (mEntries.TryGetValue(space, out entries) && entries.TryGetValue(id, out entry))
		{
			return entry;
		}
		return null;
	}

	static string FindText(Dictionary<uint, string> table, uint id)
	{
		string text;
		return table.TryGetValue(id, out text) ? text : "";
	}

	DATA_BASE LoadRecord(DataEntry entry)
	{
		DATA_BASE record = CreateRecord(entry.type);
		if (record == null)
		{
			UELogMan.LogError("no record class for " + entry.type + ", id " + entry.id, LoggerFile.LF_DEFAULT);
			return null;
		}
		record.id = entry.id;
		record.name = entry.name;
		record.dataman = this;

		byte[] bytes = new byte[entry.data.Length + RECORD_ZERO_TAIL];
		Array.Copy(entry.data, bytes, entry.data.Length);
		BinaryReader br = new BinaryReader(new MemoryStream(bytes));
		DATA_ESSENCE essence = record as DATA_ESSENCE;
		if (essence != null)
		{
			essence.load_item_prop(br);
		}
		record.load_data(br);
		br.Close();
		return record;
	}

	bool ParseRecords(string content)
	{
		string[] lines = content.Split('\n');
		DataEntry entry = null;
		MemoryStream values = null;
		BinaryWriter bw = null;
		for (int i = 0; i < lines.Length; i++)
		{
			string line = lines[i].Trim();
			if (line.Length == 0 || line[0] == '#')
			{
				continue;
			}
			if (line[0] == '[')
			{
				if (entry != null)
				{
					entry.data = values.ToArray();
					AddEntry(entry);
				}
				entry = ParseHeader(line);
				if (entry == null)
				{
					UELogMan.LogError(RECORD_FILE + " line " + (i + 1) + ": bad record header", LoggerFile.LF_DEFAULT);
					return false;
				}
				values = new MemoryStream();
				bw = new BinaryWriter(values);
				continue;
			}
			if (entry == null || !WriteValues(line, bw))
			{
				UELogMan.LogError(RECORD_FILE + " line " + (i + 1) + ": bad values", LoggerFile.LF_DEFAULT);
				return false;
			}
		}
		if (entry != null)
		{
			entry.data = values.ToArray();
			AddEntry(entry);
		}
		return true;
	}

	// "[CONFIG DT_VIP_CONFIG 1478] name"
	static DataEntry ParseHeader(string line)
	{
		int close = line.IndexOf(']');
		if (close < 0)
		{
			return null;
		}
		string[] parts = line.Substring(1, close - 1).Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length != 3)
		{
			return null;
		}
		DataEntry entry = new DataEntry();
		try
		{
			entry.space = (ID_SPACE)Enum.Parse(typeof(ID_SPACE), "ID_SPACE_" + parts[0]);
			entry.type = (DATA_TYPE)Enum.Parse(typeof(DATA_TYPE), parts[1]);
			entry.id = uint.Parse(parts[2], CultureInfo.InvariantCulture);
		}
		catch (Exception)
		{
			return null;
		}
		entry.name = line.Substring(close + 1).Trim();
		return entry;
	}

	void AddEntry(DataEntry entry)
	{
		Dictionary<uint, DataEntry> entries;
		if (!mEntries.TryGetValue(entry.space, out entries))
		{
			entries = new Dictionary<uint, DataEntry>();
			mEntries[entry.space] = entries;
		}
		if (entries.ContainsKey(entry.id))
		{
			UELogMan.LogError(RECORD_FILE + ": id " + entry.id + " stands twice in " + entry.space, LoggerFile.LF_DEFAULT);
		}
		entries[entry.id] = entry;
	}

	internal static bool WriteValues(string line, BinaryWriter bw)
	{
		int pos = 0;
		while (pos < line.Length)
		{
			if (char.IsWhiteSpace(line[pos]))
			{
				pos++;
				continue;
			}
			if (line[pos] == '"')
			{
				int end = line.IndexOf('"', pos + 1);
				if (end < 0)
				{
					return false;
				}
				char[] chars = new char[16];
				string str = line.Substring(pos + 1, end - pos - 1);
				for (int i = 0; i < str.Length && i < chars.Length; i++)
				{
					chars[i] = str[i];
				}
				bw.Write(Encoding.Unicode.GetBytes(chars));
				pos = end + 1;
				continue;
			}
			int start = pos;
			while (pos < line.Length && !char.IsWhiteSpace(line[pos]))
			{
				pos++;
			}
			string token = line.Substring(start, pos - start);
			try
			{
				if (token.EndsWith("L"))
				{
					bw.Write(long.Parse(token.Substring(0, token.Length - 1), CultureInfo.InvariantCulture));
				}
				else if (token.IndexOf('.') >= 0)
				{
					bw.Write(float.Parse(token, CultureInfo.InvariantCulture));
				}
				else
				{
					long value = long.Parse(token, CultureInfo.InvariantCulture);
					if (value > int.MaxValue)
						bw.Write((uint)value);
					else
						bw.Write((int)value);
				}
			}
			catch (Exception)
			{
				return false;
			}
		}
		return true;
	}

	static void LoadTextTable(string path, Dictionary<uint, string> table)
	{
		table.Clear();
		TextAsset asset = Resources.Load<TextAsset>(path);
		if (asset == null)
		{
			UELogMan.LogError("text table missing: " + path, LoggerFile.LF_DEFAULT);
			return;
		}
		Dictionary<string, string> texts = new Dictionary<string, string>();
		UEStrMap.ParseLines(asset.text, texts);
		foreach (KeyValuePair<string, string> pair in texts)
		{
			uint id;
			if (uint.TryParse(pair.Key, out id))
			{
				table[id] = pair.Value;
			}
		}
	}

	/// <summary>
	/// A new, empty record of the class that the type names.
	/// </summary>
	static DATA_BASE CreateRecord(DATA_TYPE type)
	{
		switch (type)
		{
		case DATA_TYPE.DT_ADDON_PACKAGE_CONFIG: return new ADDON_PACKAGE_CONFIG();
		case DATA_TYPE.DT_ADDON_STORAGE_CONFIG: return new ADDON_STORAGE_CONFIG();
		case DATA_TYPE.DT_ALTAR_CONFIG: return new ALTAR_CONFIG();
		case DATA_TYPE.DT_ARENA_CONFIG: return new ARENA_CONFIG();
		case DATA_TYPE.DT_BATTLE_FIELD_CONFIG: return new BATTLE_FIELD_CONFIG();
		case DATA_TYPE.DT_BLOOD_ARENA_CONFIG: return new BLOOD_ARENA_CONFIG();
		case DATA_TYPE.DT_BLOOD_ARENA_SECTION_CONFIG: return new BLOOD_ARENA_SECTION_CONFIG();
		case DATA_TYPE.DT_BLOOD_PERFUSION_CONFIG: return new BLOOD_PERFUSION_CONFIG();
		case DATA_TYPE.DT_BODY_TRANSFORM_CONFIG: return new BODY_TRANSFORM_CONFIG();
		case DATA_TYPE.DT_CAMP_BATTLE_CONFIG: return new CampBattleConfig();
		case DATA_TYPE.DT_CASTING_EQUIP_CONFIG: return new CASTING_EQUIP_CONFIG();
		case DATA_TYPE.DT_CHAOS_ELEMENT_CONFIG: return new CHAOS_ELEMENT_CONFIG();
		case DATA_TYPE.DT_CHAOS_WAR_CONFIG: return new CHAOS_WAR_CONFIG();
		case DATA_TYPE.DT_CHARACTER_CLASS_CONFIG: return new CHARACTER_CLASS_CONFIG();
		case DATA_TYPE.DT_CHARGE_RATIO_CONFIG: return new CHARGE_RATIO_CONFIG();
		case DATA_TYPE.DT_COMMON_MATERIAL_ESSENCE: return new COMMON_MATERIAL_ESSENCE();
		case DATA_TYPE.DT_COMMON_MONSTER_CONFIG: return new COMMON_MONSTER_CONFIG();
		case DATA_TYPE.DT_COMPENSATE_EXP_CONFIG: return new COMPENSATE_EXP_CONFIG();
		case DATA_TYPE.DT_COPY_WIPEOUT_CONFIG: return new COPY_WIPEOUT_CONFIG();
		case DATA_TYPE.DT_DAILY_EXCHANGE_LIMIT_ITEM_CONFIG: return new DAILY_EXCHANGE_LIMIT_ITEM_CONFIG();
		case DATA_TYPE.DT_DAMAGE_AWARD_CONFIG: return new DAMAGE_AWARD_CONFIG();
		case DATA_TYPE.DT_DROPTABLE_CONFIG: return new DROPTABLE_CONFIG();
		case DATA_TYPE.DT_DROP_BY_LEVEL_CONFIG: return new DROP_BY_LEVEL_CONFIG();
		case DATA_TYPE.DT_DUNGEON_TIMES_PRICE_CONFIG: return new DUNGEON_TIMES_PRICE_CONFIG();
		case DATA_TYPE.DT_DYNAMIC_INSTANCE_CONFIG: return new DYNAMIC_INSTANCE_CONFIG();
		case DATA_TYPE.DT_ENEMY_FACTION_CONFIG: return new ENEMY_FACTION_CONFIG();
		case DATA_TYPE.DT_ENHANCE_ADDON_CONFIG: return new ENHANCE_ADDON_CONFIG();
		case DATA_TYPE.DT_ENHANCE_ITEM_ESSENCE: return new ENHANCE_ITEM_ESSENCE();
		case DATA_TYPE.DT_ENHANCE_LEVEL_LIMIT_CONFIG: return new ENHANCE_LEVEL_LIMIT_CONFIG();
		case DATA_TYPE.DT_ENHANCE_RATIO_CONFIG: return new ENHANCE_RATIO_CONFIG();
		case DATA_TYPE.DT_ENHANCE_TRANSFER_CONFIG: return new ENHANCE_TRANSFER_CONFIG();
		case DATA_TYPE.DT_EQUIPMENT_COMPOSE_CONFIG: return new EQUIPMENT_COMPOSE_CONFIG();
		case DATA_TYPE.DT_EQUIPMENT_DECOMPOSE_CONFIG: return new EQUIPMENT_DECOMPOSE_CONFIG();
		case DATA_TYPE.DT_EQUIPMENT_ESSENCE: return new EQUIPMENT_ESSENCE();
		case DATA_TYPE.DT_EQUIPMENT_PROPERTY_RANDOM_CONFIG: return new EQUIPMENT_PROPERTY_RANDOM_CONFIG();
		case DATA_TYPE.DT_EQUIP_MATERIAL_ESSENCE: return new EQUIP_MATERIAL_ESSENCE();
		case DATA_TYPE.DT_EXCHANGE_STORE_CONFIG: return new EXCHANGE_STORE_CONFIG();
		case DATA_TYPE.DT_FATIGUE_CONFIG: return new FATIGUE_CONFIG();
		case DATA_TYPE.DT_FOLLOWING_CONFIG: return new FOLLOWING_CONFIG();
		case DATA_TYPE.DT_FURNITURE_CONFIG: return new FURNITURE_CONFIG();
		case DATA_TYPE.DT_FURNITURE_SUITE_CONFIG: return new FURNITURE_SUITE_CONFIG();
		case DATA_TYPE.DT_FURNITURE_UPGRADE_CONFIG: return new FURNITURE_UPGRADE_CONFIG();
		case DATA_TYPE.DT_GEM_ESSENCE: return new GEM_ESSENCE();
		case DATA_TYPE.DT_GEM_TYPE_CONFIG: return new GEM_TYPE_CONFIG();
		case DATA_TYPE.DT_GIFT_BAG_ESSENCE: return new GIFT_BAG_ESSENCE();
		case DATA_TYPE.DT_HOME_COMFORT_CONFIG: return new HOME_COMFORT_CONFIG();
		case DATA_TYPE.DT_HOME_CONFIG: return new HOME_CONFIG();
		case DATA_TYPE.DT_HOME_LIVABLE_LEVEL_CONFIG: return new HOME_LIVABLE_LEVEL_CONFIG();
		case DATA_TYPE.DT_HOME_VISIT_CONFIG: return new HOME_VISIT_CONFIG();
		case DATA_TYPE.DT_HORCRUX_CONFIG: return new HORCRUX_CONFIG();
		case DATA_TYPE.DT_HORCRUX_STAGE_CONFIG: return new HORCRUX_STAGE_CONFIG();
		case DATA_TYPE.DT_INDOOR_CONFIG: return new INDOOR_CONFIG();
		case DATA_TYPE.DT_ITEM_EXCHANGE_CONFIG: return new ITEM_EXCHANGE_CONFIG();
		case DATA_TYPE.DT_LEAGUE_ACTIVITY_CONFIG: return new LEAGUE_ACTIVITY_CONFIG();
		case DATA_TYPE.DT_LEAGUE_CONFIG: return new LEAGUE_CONFIG();
		case DATA_TYPE.DT_LEAGUE_REPU_CONFIG: return new LEAGUE_REPU_CONFIG();
		case DATA_TYPE.DT_LEAGUE_WAR_COPY_CONFIG: return new LEAGUE_WAR_COPY_CONFIG();
		case DATA_TYPE.DT_LEAGUE_WAR_MAP_CONFIG: return new LEAGUE_WAR_MAP_CONFIG();
		case DATA_TYPE.DT_LEVEL_ADAPT_WEIGHT_CONFIG: return new LEVEL_ADAPT_WEIGHT_CONFIG();
		case DATA_TYPE.DT_LEVEL_VITAL_MAX_CONFIG: return new LEVEL_VITAL_MAX_CONFIG();
		case DATA_TYPE.DT_LOTTERY_CONFIG: return new LOTTERY_CONFIG();
		case DATA_TYPE.DT_LUCKY_STONE_ESSENCE: return new LUCKY_STONE_ESSENCE();
		case DATA_TYPE.DT_MAID_CONFIG: return new MAID_CONFIG();
		case DATA_TYPE.DT_MARRIED_CONFIG: return new MARRIED_CONFIG();
		case DATA_TYPE.DT_MIDAS_CONFIG: return new MIDAS_CONFIG();
		case DATA_TYPE.DT_MINE_CONFIG: return new MINE_CONFIG();
		case DATA_TYPE.DT_MINE_PACK_CONFIG: return new MINE_PACK_CONFIG();
		case DATA_TYPE.DT_MINION_MATERIAL_ESSENCE: return new MINION_MATERIAL_ESSENCE();
		case DATA_TYPE.DT_MONSTER_CONFIG: return new MONSTER_CONFIG();
		case DATA_TYPE.DT_MONSTER_NPC_PACK_CONFIG: return new MONSTER_NPC_PACK_CONFIG();
		case DATA_TYPE.DT_MOUNT_CONFIG: return new MOUNT_CONFIG();
		case DATA_TYPE.DT_MOUNT_EQUIP_ESSENCE: return new MOUNT_EQUIP_ESSENCE();
		case DATA_TYPE.DT_MOUNT_EQUIP_SLOT_UPGRADE_CONFIG: return new MOUNT_EQUIP_SLOT_UPGRADE_CONFIG();
		case DATA_TYPE.DT_MOUNT_EQUIP_UPGRADE_CONFIG: return new MOUNT_EQUIP_UPGRADE_CONFIG();
		case DATA_TYPE.DT_MOUNT_STAGE_CONFIG: return new MOUNT_STAGE_CONFIG();
		case DATA_TYPE.DT_MOUNT_STAR_CONFIG: return new MOUNT_STAR_CONFIG();
		case DATA_TYPE.DT_MOUNT_TRANS_CARD_ESSENCE: return new MOUNT_TRANS_CARD_ESSENCE();
		case DATA_TYPE.DT_PARAM_ADJUST_CONFIG: return new PARAM_ADJUST_CONFIG();
		case DATA_TYPE.DT_PATH_MOVE_CONFIG: return new PATH_MOVE_CONFIG();
		case DATA_TYPE.DT_PLAYER_LEVELEXP_CONFIG: return new PLAYER_LEVELEXP_CONFIG();
		case DATA_TYPE.DT_PROMOTION_AWARD_CONFIG: return new PROMOTION_AWARD_CONFIG();
		case DATA_TYPE.DT_PVPLADDER_CONFIG: return new PVPLADDER_CONFIG();
		case DATA_TYPE.DT_QTE_CONFIG: return new QTE_CONFIG();
		case DATA_TYPE.DT_QTE_PLAYER_MONSTER_INTERACTION_CONFIG: return new QTE_PLAYER_MONSTER_INTERACTION_CONFIG();
		case DATA_TYPE.DT_REFINE_ADDON_CONFIG: return new REFINE_ADDON_CONFIG();
		case DATA_TYPE.DT_REFINE_STORAGE_CONFIG: return new REFINE_STORAGE_CONFIG();
		case DATA_TYPE.DT_REPUTATION_CONFIG: return new REPUTATION_CONFIG();
		case DATA_TYPE.DT_RESURRECT_TIME_CONFIG: return new RESURRECT_TIME_CONFIG();
		case DATA_TYPE.DT_SACRIFICE_CONFIG: return new SACRIFICE_CONFIG();
		case DATA_TYPE.DT_SELF_SERVICE_CONFIG: return new SELF_SERVICE_CONFIG();
		case DATA_TYPE.DT_SERVANT_COMMNON_CONFIG: return new SERVANT_COMMNON_CONFIG();
		case DATA_TYPE.DT_SERVANT_CONFIG: return new SERVANT_CONFIG();
		case DATA_TYPE.DT_SERVANT_LEVELEXP_CONFIG: return new SERVANT_LEVELEXP_CONFIG();
		case DATA_TYPE.DT_SERVANT_REFINE_CONFIG: return new SERVANT_REFINE_CONFIG();
		case DATA_TYPE.DT_SERVANT_SHAPE_CONFIG: return new SERVANT_SHAPE_CONFIG();
		case DATA_TYPE.DT_SERVANT_STONE_ESSENCE: return new SERVANT_STONE_ESSENCE();
		case DATA_TYPE.DT_SERVER_PROGRESS_CONFIG: return new ServerProgressConfig();
		case DATA_TYPE.DT_SKILLMATTER_ESSENCE: return new SKILLMATTER_ESSENCE();
		case DATA_TYPE.DT_SKILL_RUNE_CONFIG: return new SKILL_RUNE_CONFIG();
		case DATA_TYPE.DT_SKIN_CONFIG: return new SKIN_CONFIG();
		case DATA_TYPE.DT_SOLO_CHALLENGE_DUNGEON_CONFIG: return new SOLO_CHALLENGE_DUNGEON_CONFIG();
		case DATA_TYPE.DT_SPECIAL_ID_CONFIG: return new SPECIAL_ID_CONFIG();
		case DATA_TYPE.DT_SUBOBJ_CONFIG: return new SUBOBJ_CONFIG();
		case DATA_TYPE.DT_SUITE_CONFIG: return new SUITE_CONFIG();
		case DATA_TYPE.DT_SUMMON_CATEGORY_CONFIG: return new SUMMON_CATEGORY_CONFIG();
		case DATA_TYPE.DT_SUMMON_MINE_PACK_CONFIG: return new SUMMON_MINE_PACK_CONFIG();
		case DATA_TYPE.DT_SUMMON_MONSTER_NPC_PACK_CONFIG: return new SUMMON_MONSTER_NPC_PACK_CONFIG();
		case DATA_TYPE.DT_SYSTEM_MAIL_CONFIG: return new SYSTEM_MAIL_CONFIG();
		case DATA_TYPE.DT_TALK_PROC: return new TALK_PROC();
		case DATA_TYPE.DT_TASKDICE_ESSENCE: return new TASKDICE_ESSENCE();
		case DATA_TYPE.DT_TASK_FIX_CONFIG: return new TASK_FIX_CONFIG();
		case DATA_TYPE.DT_TEXT_PACK_CONFIG: return new TEXT_PACK_CONFIG();
		case DATA_TYPE.DT_TITLE_PROP_CONFIG: return new TITLE_PROP_CONFIG();
		case DATA_TYPE.DT_UPGRADE_EQUIP_CONFIG: return new UPGRADE_EQUIP_CONFIG();
		case DATA_TYPE.DT_VIP_CONFIG: return new VIP_CONFIG();
		case DATA_TYPE.DT_VITAL_BUY_CONFIG: return new VITAL_BUY_CONFIG();
		case DATA_TYPE.DT_WING_CONFIG: return new WING_CONFIG();
		case DATA_TYPE.DT_WING_QUENCHING_CONFIG: return new WING_QUENCHING_CONFIG();
		case DATA_TYPE.DT_WING_UPGRADE_CONFIG: return new WING_UPGRADE_CONFIG();
		case DATA_TYPE.DT_WIPEOUT_WEEK_TASK_CONFIG: return new WIPEOUT_WEEK_TASK_CONFIG();
		}
		return null;
	}
}
