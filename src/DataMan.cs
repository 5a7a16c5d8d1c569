using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// The config data: records of every id space and the text tables, read from Resources/Data on
/// first use.
/// elements.bytes holds: int32 record count, then per record uint32 id, int32 ID_SPACE,
/// int32 DATA_TYPE, name (int32 byte count + UTF-16LE bytes), int32 body size, body. The body is
/// read by the record class's own load_data; the class is the DATA_TYPE name without "DT_".
/// The text tables (text, path, talk_text, skill_text .txt) hold one "id<TAB>text" a line.
/// </summary>
public class DataMan
{
    private const string DATA_FILE = "Data/elements";

    private class RecordInfo
    {
        public uint id;
        public ID_SPACE space;
        public DATA_TYPE type;
        public string name;
        public byte[] body;
        public DATA_BASE data;
        public bool loaded;
    }

    private Dictionary<long, RecordInfo> mRecords = new Dictionary<long, RecordInfo>();
    private Dictionary<uint, string> mTexts = null;
    private Dictionary<uint, string> mPaths = null;
    private Dictionary<uint, string> mTalkTexts = null;
    private Dictionary<uint, string> mSkillTexts = null;
    private static Dictionary<string, Type> msRecordTypes = null;
    private bool mRecordsRead = false;

    public DataMan()
    {
    }

    private static long MakeKey(ID_SPACE space, uint id)
    {
        return ((long)space << 32) | id;
    }

    /// <summary>
    /// A missing record gives null and DT_INVALID.
    /// </summary>
    public DATA_BASE GetData(uint id, ID_SPACE space, out DATA_TYPE type)
    {
        type = DATA_TYPE.DT_INVALID;
        ReadRecords();
        RecordInfo info;
        if (!mRecords.TryGetValue(MakeKey(space, id), out info))
        {
            return null;
        }
        type = info.type;
        if (!info.loaded)
        {
            // Marked first so a record that looks up others while loading can't loop
            info.loaded = true;
            info.data = CreateRecord(info);
        }
        return info.data;
    }

    /// <summary>
    /// The record's name, ready before any record body is read. Empty when there is none.
    /// </summary>
    public string GetNameByID(ID_SPACE space, uint id)
    {
        ReadRecords();
        RecordInfo info;
        if (mRecords.TryGetValue(MakeKey(space, id), out info) && info.name != null)
        {
            return info.name;
        }
        return string.Empty;
    }

    public string GetTextByID(uint id)
    {
        if (mTexts == null)
        {
            mTexts = ReadTextTable("Data/text");
        }
        return FindText(mTexts, id);
    }

    public string GetPathByID(uint id)
    {
        if (mPaths == null)
        {
            mPaths = ReadTextTable("Data/path");
        }
        return FindText(mPaths, id);
    }

    public string GetTalkTextByID(uint id)
    {
        if (mTalkTexts == null)
        {
            mTalkTexts = ReadTextTable("Data/talk_text");
        }
        return FindText(mTalkTexts, id);
    }

    public string GetSkillTextByID(uint id)
    {
        if (mSkillTexts == null)
        {
            mSkillTexts = ReadTextTable("Data/skill_text");
        }
        return FindText(mSkillTexts, id);
    }

    private static string FindText(Dictionary<uint, string> table, uint id)
    {
        string text;
        if (table.TryGetValue(id, out text))
        {
            return text;
        }
        return string.Empty;
    }

    private static Dictionary<uint, string> ReadTextTable(string path)
    {
        Dictionary<uint, string> table = new Dictionary<uint, string>();
        TextAsset asset = Resources.Load<TextAsset>(path);
        if (asset == null || asset.bytes == null)
        {
            BelraVex.UELogMan.LogMsg("DataMan: no text table " + path, BelraVex.LoggerFile.LF_DEFAULT);
            return table;
        }
        string all = Encoding.UTF8.GetString(asset.bytes);
        string[] lines = all.Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i].TrimEnd('\r');
            int tab = line.IndexOf('\t');
            if (tab <= 0)
            {
                continue;
            }
            uint id;
            if (uint.TryParse(line.Substring(0, tab), out id))
            {
                // "\n" in a text stands for a line break
                table[id] = line.Substring(tab + 1).Replace("\\n", "\n");
            }
        }
        return table;
    }

    private void ReadRecords()
    {
        if (mRecordsRead)
        {
            return;
        }
        mRecordsRead = true;

        TextAsset asset = Resources.Load<TextAsset>(DATA_FILE);
        if (asset == null || asset.bytes == null)
        {
            BelraVex.UELogMan.LogError("DataMan: no config data " + DATA_FILE, BelraVex.LoggerFile.LF_DEFAULT);
            return;
        }

        BinaryReader br = new BinaryReader(new MemoryStream(asset.bytes));
        try
        {
            int count = br.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                RecordInfo info = new RecordInfo();
                info.id = br.ReadUInt32();
                info.space = (ID_SPACE)br.ReadInt32();
                info.type = (DATA_TYPE)br.ReadInt32();
                int nameLen = br.ReadInt32();
                info.name = Encoding.Unicode.GetString(br.ReadBytes(nameLen));
                int size = br.ReadInt32();
                info.body = br.ReadBytes(size);
                mRecords[MakeKey(info.space, info.id)] = info;
            }
        }
        catch (EndOfStreamException)
        {
            BelraVex.UELogMan.LogError("DataMan: config data is cut short", BelraVex.LoggerFile.LF_DEFAULT);
        }
        br.Close();
    }

    private static DATA_BASE CreateRecord(RecordInfo info)
    {
        Type type = FindRecordType(info.type);
        if (type == null)
        {
            BelraVex.UELogMan.LogError("DataMan: no record class for " + info.type, BelraVex.LoggerFile.LF_DEFAULT);
            return null;
        }

        DATA_BASE data = (DATA_BASE)Activator.CreateInstance(type);
        BinaryReader br = new BinaryReader(new MemoryStream(info.body));
        DATA_CONFIG config = data as DATA_CONFIG;
        DATA_ESSENCE essence = data as DATA_ESSENCE;
        if (config != null)
        {
            config.id = info.id;
            config.name = info.name;
            config.load_data(br);
        }
        else if (essence != null)
        {
            essence.id = info.id;
            essence.name = info.name;
            essence.load_data(br);
        }
        br.Close();
        return data;
    }

    // DT_MOUNT_CONFIG -> MOUNT_CONFIG; class names are matched without case (mine_config)
    private static Type FindRecordType(DATA_TYPE dataType)
    {
        if (msRecordTypes == null)
        {
            msRecordTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
            Type[] types = typeof(DataMan).Assembly.GetTypes();
            for (int i = 0; i < types.Length; i++)
            {
                Type t = types[i];
                if (t.IsAbstract || !typeof(DATA_BASE).IsAssignableFrom(t) || t.DeclaringType != null)
                {
                    continue;
                }
                msRecordTypes[t.Name] = t;
            }
        }

        string name = dataType.ToString();
        if (name.StartsWith("DT_"))
        {
            name = name.Substring(3);
        }
        Type found;
        msRecordTypes.TryGetValue(name, out found);
        return found;
    }
}
