/*
 * Region event that applies a buff skill at a given level to the player. It adds a skill ID and a
 * level after the base fields, and copies, reads and writes them in that order.
 */
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 进入区域给玩家施放buff
    /// </summary>
	public class UESREPlayerTriggerBuff : UEScnRegionEvent
	{
        public UESREPlayerTriggerBuff()
            : base(REGION_EVENT_TYPE.EVENT_TRIGGER_BUFF)
		{
		}

        #region prop
        public uint BuffSkillID { get; set; }
        public int BuffSkillLvl { get; set; }
        #endregion

        public override void CloneData(UEScnRegionEvent data)
        {
            UESREPlayerTriggerBuff evt = data as UESREPlayerTriggerBuff;
            if (evt != null)
            {
                BuffSkillID = evt.BuffSkillID;
                BuffSkillLvl = evt.BuffSkillLvl;
            }
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (!base.Load(fs, version))
                return false;
            // The skill ID is stored unsigned and the level signed, matching the property types
            // that Save writes, so both round-trip without conversion.
            BuffSkillID = fs.Reader.ReadUInt32();
            BuffSkillLvl = fs.Reader.ReadInt32();
            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if (!base.Save(fs))
                return false;
            fs.Writer.Write(BuffSkillID);
            fs.Writer.Write(BuffSkillLvl);
            return true;
        }
	}
}
