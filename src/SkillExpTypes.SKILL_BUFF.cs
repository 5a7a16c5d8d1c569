using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

// The buff table: one SKILL_BUFF a buff id, read on first use from Resources/Data/skill_buff.bytes
// (int32 count, then the records in load_data order; strings are an int32 byte count and
// UTF-16LE bytes)
public partial class SkillExpTypes
{
    public class SKILL_BUFF
    {
        public uint id;
        public uint icon;           // path id of the icon
        public int debuff;          // BuffInfo.BUFF_TYPE: 0 buff, 1 debuff, 2 control
        public int priority;        // control buffs of higher priority are shown first
        public uint buffdes;        // skill text ids (DataMan.GetSkillTextByID)
        public uint takeEffectDes;
        public string attName;      // attack action the sender plays on the owner
        public bool doModifyCam;    // the buff sets the host camera
        public float camDistance;
        public int camPitchMin;
        public int camPitchMax;

        public string GetAttName()
        {
            return attName;
        }

        public void load_data(BinaryReader br)
        {
            id = br.ReadUInt32();
            icon = br.ReadUInt32();
            debuff = br.ReadInt32();
            priority = br.ReadInt32();
            buffdes = br.ReadUInt32();
            takeEffectDes = br.ReadUInt32();
            int len = br.ReadInt32();
            attName = len > 0 ? Encoding.Unicode.GetString(br.ReadBytes(len)) : string.Empty;
            doModifyCam = br.ReadInt32() != 0;
            camDistance = br.ReadSingle();
            camPitchMin = br.ReadInt32();
            camPitchMax = br.ReadInt32();
        }
    }

    private static Dictionary<uint, SKILL_BUFF> msBuffs = null;

    public static SKILL_BUFF GetBuff(uint id)
    {
        if (msBuffs == null)
        {
            msBuffs = new Dictionary<uint, SKILL_BUFF>();
            TextAsset asset = Resources.Load<TextAsset>("Data/skill_buff");
            if (asset != null && asset.bytes != null)
            {
                BinaryReader br = new BinaryReader(new MemoryStream(asset.bytes));
                int count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    SKILL_BUFF buff = new SKILL_BUFF();
                    buff.load_data(br);
                    msBuffs[buff.id] = buff;
                }
                br.Close();
            }
        }
        SKILL_BUFF ret;
        msBuffs.TryGetValue(id, out ret);
        return ret;
    }
}
