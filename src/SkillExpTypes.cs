/*
 * Loads the two skill tables lazily and looks records up by skill id. On the first GetEssence or
 * GetLearn call, OpenTable reads the text asset. It turns every non-blank line that does not start
 * with # into binary values through DataMan.WriteValues and returns a reader over those bytes. The
 * getter then reads a record count and that many records through each class's load_data, keyed by
 * id. Each dictionary is created before loading and never reset, so a table that failed to open
 * stays empty and every later lookup in it returns null without another attempt.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The skill tables: one SKILL_ESSENCE (what a skill is and plays) and one SKILL_LEARN (what
/// unlocking and each upgrade cost) a skill id, read on first use from Resources/Data/skill.txt
/// and skill_learn.txt: the count, then the records' values in their load_data order, written as
/// DataMan writes a record's values (a string is "text", 16 UTF-16 characters).
/// </summary>
public partial class SkillExpTypes
{
    public class SKILL_ESSENCE
    {
        public uint id;
        public uint name_id;            // skill text ids (DataMan.GetSkillTextByID)
        public uint desc_id;            // "{0}" in the text stands for the level
        public uint comp_desc_id;
        public uint detail_desc_id;
        public uint icon;               // path id of the icon
        public int skill_class;         // 0 positive (castable), 1 passive
        public int max_level;
        public int is_instant;
        public int cooldown_id;
        public int attack_type;
        public int position;
        public int exp_fight_value;     // expression id of the fight value
        public int fight_value_type;
        /// <summary>
        /// act_names, act_times, servant_act_names and following_act_names are parallel arrays.
        /// Index i of each describes perform stage i, and all four get the same length in
        /// load_data.
        /// </summary>
        public string[] act_names;      // host action of each perform stage
        public int[] act_times;         // ms of each perform stage
        public string[] servant_act_names;
        public string[] following_act_names;
        public string victim_act_name;

        /// <summary>
        /// Reads the fixed fields in declaration order, then a stage count n, then n groups of
        /// name, time, servant name and following name, then victim_act_name once. For n = 2 that
        /// is eight values, two per array, before the victim name. The data must follow exactly
        /// this order or every later field and record is misread.
        /// </summary>
        public void load_data(BinaryReader br)
        {
            id = br.ReadUInt32();
            name_id = br.ReadUInt32();
            desc_id = br.ReadUInt32();
            comp_desc_id = br.ReadUInt32();
            detail_desc_id = br.ReadUInt32();
            icon = br.ReadUInt32();
            skill_class = br.ReadInt32();
            max_level = br.ReadInt32();
            is_instant = br.ReadInt32();
            cooldown_id = br.ReadInt32();
            attack_type = br.ReadInt32();
            position = br.ReadInt32();
            exp_fight_value = br.ReadInt32();
            fight_value_type = br.ReadInt32();
            int performNum = br.ReadInt32();
            act_names = new string[performNum];
            act_times = new int[performNum];
            servant_act_names = new string[performNum];
            following_act_names = new string[performNum];
            for (int i = 0; i < performNum; i++)
            {
                act_names[i] = ReadString(br);
                act_times[i] = br.ReadInt32();
                servant_act_names[i] = ReadString(br);
                following_act_names[i] = ReadString(br);
            }
            victim_act_name = ReadString(br);
        }
    }

    public class SKILL_LEARN
    {
        public uint id;
        public int unlock_level;
        public int max_level;
        public int init_unlock_money;
        public int init_unlock_tool_id;
        public int init_unlock_tool_num;
        public int upgrade_tool_id;
        // Cost of the upgrade from level i + 1, one entry a level
        public int[] upgrade_tool_num;
        public int[] upgradeMoney;
        public int[] upgradeContribute;

        /// <summary>
        /// Reads seven fixed fields, then a level count n, then n triples of tool count, money and
        /// contribute, so the three arrays always share one length. For n = 3, the nine values
        /// after the count fill index 0, 1 and 2 of each array in turn.
        /// </summary>
        public void load_data(BinaryReader br)
        {
            id = br.ReadUInt32();
            unlock_level = br.ReadInt32();
            max_level = br.ReadInt32();
            init_unlock_money = br.ReadInt32();
            init_unlock_tool_id = br.ReadInt32();
            init_unlock_tool_num = br.ReadInt32();
            upgrade_tool_id = br.ReadInt32();
            int levels = br.ReadInt32();
            upgrade_tool_num = new int[levels];
            upgradeMoney = new int[levels];
            upgradeContribute = new int[levels];
            for (int i = 0; i < levels; i++)
            {
                upgrade_tool_num[i] = br.ReadInt32();
                upgradeMoney[i] = br.ReadInt32();
                upgradeContribute[i] = br.ReadInt32();
            }
        }
    }

    /// <summary>
    /// Stays null until the first GetEssence call and is never set back to null afterwards, so the
    /// table is loaded at most once.
    /// </summary>
    private static Dictionary<uint, SKILL_ESSENCE> msEssences = null;
    private static Dictionary<uint, SKILL_LEARN> msLearns = null;

    /// <summary>
    /// Returns null for an id that is not in the table, and for every id if the table could not be
    /// opened.
    /// </summary>
    public static SKILL_ESSENCE GetEssence(uint id)
    {
        if (msEssences == null)
        {
            msEssences = new Dictionary<uint, SKILL_ESSENCE>();
            BinaryReader br = OpenTable("Data/skill");
            if (br != null)
            {
                // The first value of the table is the record count, and the loop reads exactly
                // that many records.
                int count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    SKILL_ESSENCE ess = new SKILL_ESSENCE();
                    ess.load_data(br);
                    // Assigns by key, so a later record with the same id replaces an earlier one.
                    msEssences[ess.id] = ess;
                }
                br.Close();
            }
        }
        SKILL_ESSENCE ret;
        msEssences.TryGetValue(id, out ret);
        return ret;
    }

    /// <summary>
    /// Uses the same one-time lazy load as GetEssence, over the skill_learn table and SKILL_LEARN
    /// records. It likewise returns null for an unknown id.
    /// </summary>
    public static SKILL_LEARN GetLearn(uint id)
    {
        if (msLearns == null)
        {
            msLearns = new Dictionary<uint, SKILL_LEARN>();
            BinaryReader br = OpenTable("Data/skill_learn");
            if (br != null)
            {
                int count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    SKILL_LEARN learn = new SKILL_LEARN();
                    learn.load_data(br);
                    msLearns[learn.id] = learn;
                }
                br.Close();
            }
        }
        SKILL_LEARN ret;
        msLearns.TryGetValue(id, out ret);
        return ret;
    }

    /// <summary>
    /// Converts the text table into one binary buffer that the load_data methods can read. Each
    /// kept line's values are appended in line order, so record boundaries come only from how many
    /// values load_data consumes, not from line breaks. After logging, it returns null if the asset
    /// is absent or any line fails to convert, and then nothing from that table is loaded.
    /// </summary>
    private static BinaryReader OpenTable(string path)
    {
        // Resources.Load takes the path without its extension, so Data/skill finds skill.txt under
        // a Resources folder.
        TextAsset asset = Resources.Load<TextAsset>(path);
        if (asset == null || asset.text == null)
        {
            BelraVex.UELogMan.LogError("SkillExpTypes: no skill table " + path, BelraVex.LoggerFile.LF_DEFAULT);
            return null;
        }
        MemoryStream values = new MemoryStream();
        BinaryWriter bw = new BinaryWriter(values);
        string[] lines = asset.text.Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            // Trim also strips a trailing carriage return, so files with CRLF line ends split the
            // same way as LF files.
            string line = lines[i].Trim();
            if (line.Length > 0 && line[0] != '#' && !DataMan.WriteValues(line, bw))
            {
                BelraVex.UELogMan.LogError(path + " line " + (i + 1) + ": bad values", BelraVex.LoggerFile.LF_DEFAULT);
                return null;
            }
        }
        // ToArray copies the written bytes into a fresh stream positioned at 0, so reading starts
        // at the count.
        return new BinaryReader(new MemoryStream(values.ToArray()));
    }

    /// <summary>
    /// Every string field in both record classes goes through this helper, so the 16-character
    /// width is set in one place.
    /// </summary>
    private static string ReadString(BinaryReader br)
    {
        return CommonUtility.ReadUnicodeString(br, 16);
    }
}
