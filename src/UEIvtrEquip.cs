using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// An equipment item. Its detail data from the server is, little-endian: int32 reinforce level,
/// int32 upgrade level, int32 gem count + uint32 gem tids, int32 addon count + uint32 addon
/// package ids. Reinforce
/// values come from the essence's ENHANCE_RATIO_CONFIG (id_enhance_data_conf), one entry a level.
/// </summary>
public class UEIvtrEquip : UEIvtrItem
{
    public enum EQUIP_STATE
    {
        OK = 0,
        ERROR,
        PROF,
        GENDER,
        LEV,
        LESS_GEM_SLOT,
    }

    public class ENHANCE_PROPERTY
    {
        public int reinforceLv;
        public int reinforceMaxLv;
        public float reinforceRatio;        // attribute bonus of the current level, 0.1 = +10%
        public float nextReinforceRatio;
        public uint reinforceNeedTid;
        public uint reinforceNeedCount;
        public uint reinforceNeedMoney;
        public float reinforceSucRatio;     // chance of the next reinforce, 0.35 = 35%
        public int damageMax;
        public int defence;
        public int hpAdded;
        public int hit;
        public int dodge;
    }

    // One attribute of an addon package (a REFINE_ADDON_CONFIG record); float values are factors
    public class AddonProp
    {
        public uint type;
        public bool isInt;
        public int intValue;
        public float floatValue;
        public ADDON_PACKAGE_CONFIG addonPackageConf;
    }

    private EQUIPMENT_ESSENCE mEssence;
    private ENHANCE_PROPERTY mEquipProp = new ENHANCE_PROPERTY();
    private List<uint> mGems = new List<uint>();
    private List<uint> mAddonPacks = new List<uint>();
    private int mUpgradeLevel = 0;

    public EQUIPMENT_ESSENCE Essence
    {
        get { return mEssence; }
    }

    public ENHANCE_PROPERTY EquipProp
    {
        get { return mEquipProp; }
    }

    public uint EquipMask
    {
        get { return mEssence != null ? mEssence.equip_mask : 0; }
    }

    public bool ShowSuiteFlag
    {
        get { return mEssence != null && mEssence.show_suit_flag != 0; }
    }

    public List<uint> Gems
    {
        get { return mGems; }
    }

    // Upgrade steps done (UPGRADE_EQUIP_CONFIG)
    public int UpgradeLevel
    {
        get { return mUpgradeLevel; }
        set { mUpgradeLevel = value; }
    }

    public List<uint> AddonPacks
    {
        get { return mAddonPacks; }
    }

    public UEIvtrEquip(uint tid, uint expire) : base(tid, expire)
    {
        ClassID = IVTR_ITEMCLASS.ICID_EQUIP;
        DATA_TYPE dt;
        mEssence = UEGlobal.GetDataMan().GetData(tid, ID_SPACE.ID_SPACE_ESSENCE, out dt) as EQUIPMENT_ESSENCE;
        if (mEssence != null)
        {
            InitItemCommonData(mEssence.item_prop);
            Name = mEssence.name;
        }
        UpdateEquipProp();
    }

    public UEIvtrEquip(UEIvtrEquip other) : base(other)
    {
        mEssence = other.mEssence;
        mGems.AddRange(other.mGems);
        mAddonPacks.AddRange(other.mAddonPacks);
        mEquipProp.reinforceLv = other.mEquipProp.reinforceLv;
        mUpgradeLevel = other.mUpgradeLevel;
        UpdateEquipProp();
    }

    public override UEIvtrItem Clone()
    {
        return new UEIvtrEquip(this);
    }

    public override bool IsEquipment()
    {
        return true;
    }

    public override void SetItemInfo(byte[] content)
    {
        base.SetItemInfo(content);
        mGems.Clear();
        mAddonPacks.Clear();
        if (content == null || content.Length < 4)
        {
            UpdateEquipProp();
            return;
        }
        BinaryReader br = new BinaryReader(new MemoryStream(content));
        try
        {
            mEquipProp.reinforceLv = br.ReadInt32();
            mUpgradeLevel = br.ReadInt32();
            int gemNum = br.ReadInt32();
            for (int i = 0; i < gemNum; i++)
            {
                mGems.Add(br.ReadUInt32());
            }
            int addonNum = br.ReadInt32();
            for (int i = 0; i < addonNum; i++)
            {
                mAddonPacks.Add(br.ReadUInt32());
            }
        }
        catch (EndOfStreamException)
        {
            BelraVex.UELogMan.LogError("UEIvtrEquip: detail data of " + Tid + " is cut short", BelraVex.LoggerFile.LF_DEFAULT);
        }
        br.Close();
        UpdateEquipProp();
    }

    public void SetReinforceLevel(int level)
    {
        mEquipProp.reinforceLv = level;
        UpdateEquipProp();
    }

    /// <summary>
    /// Works out the reinforce values of the current level and the base attributes with its bonus.
    /// </summary>
    private void UpdateEquipProp()
    {
        ENHANCE_PROPERTY p = mEquipProp;
        p.reinforceMaxLv = mEssence != null ? (int)mEssence.max_enhance_level : 0;
        p.reinforceRatio = 0;
        p.nextReinforceRatio = 0;
        p.reinforceNeedTid = 0;
        p.reinforceNeedCount = 0;
        p.reinforceNeedMoney = 0;
        p.reinforceSucRatio = 0;

        ENHANCE_RATIO_CONFIG ratioConf = null;
        if (mEssence != null && mEssence.id_enhance_data_conf != 0)
        {
            DATA_TYPE dt;
            ratioConf = UEGlobal.GetDataMan().GetData(mEssence.id_enhance_data_conf, ID_SPACE.ID_SPACE_CONFIG, out dt) as ENHANCE_RATIO_CONFIG;
        }
        if (ratioConf != null)
        {
            int lv = Mathf.Clamp(p.reinforceLv, 0, ratioConf.data_conf.Length - 1);
            int next = Mathf.Clamp(p.reinforceLv + 1, 0, Mathf.Min(p.reinforceMaxLv, ratioConf.data_conf.Length - 1));
            ENHANCE_RATIO_CONFIG.ENHANCE_DATA_CONFIG cur = ratioConf.data_conf[lv];
            p.reinforceRatio = p.reinforceLv > 0 ? cur.enhance_ratio_by_level : 0;
            p.nextReinforceRatio = ratioConf.data_conf[next].enhance_ratio_by_level;
            // The cost of the next level is kept in the entry of the current one
            p.reinforceNeedTid = cur.enhance_item_id1;
            p.reinforceNeedCount = cur.enhance_item_num;
            p.reinforceNeedMoney = cur.enhance_item_money;
            // Fewer levels left to the cap make the next one less likely
            p.reinforceSucRatio = p.reinforceLv >= p.reinforceMaxLv ? 0 : 1.0f - (float)p.reinforceLv / (p.reinforceMaxLv + 1);
        }

        float bonus = 1.0f + p.reinforceRatio;
        p.damageMax = mEssence != null ? (int)(mEssence.max_dmg * bonus) : 0;
        p.defence = mEssence != null ? (int)(mEssence.defence * bonus) : 0;
        p.hpAdded = mEssence != null ? (int)(mEssence.hp * bonus) : 0;
        p.hit = mEssence != null ? (int)(mEssence.hit * bonus) : 0;
        p.dodge = mEssence != null ? (int)(mEssence.dodge * bonus) : 0;
    }

    public int GetEquipmentLevel()
    {
        return mEssence != null ? mEssence.level : 0;
    }

    public int GetLevelRequirement()
    {
        return mEssence != null ? mEssence.require_level : 0;
    }

    public int GetSlotNum()
    {
        return mEssence != null ? (int)mEssence.gem_slot_num : 0;
    }

    public int GetNowGemNum()
    {
        int num = 0;
        for (int i = 0; i < mGems.Count; i++)
        {
            if (mGems[i] != 0)
            {
                num++;
            }
        }
        return num;
    }

    // character_combo_id is the mask of professions that may wear it; 0 lets every one
    public bool CanEquippedToProf(int prof)
    {
        if (mEssence == null)
        {
            return false;
        }
        return mEssence.character_combo_id == 0 || (mEssence.character_combo_id & (1u << prof)) != 0;
    }

    // require_gender: 0 either, 1 male only (Gender 0), 2 female only (Gender 1)
    public bool CanEquippedToGender(int gender)
    {
        if (mEssence == null)
        {
            return false;
        }
        return mEssence.require_gender == 0 || mEssence.require_gender == (uint)(gender + 1);
    }

    /// <summary>
    /// Whether the host can wear it; showTip tells the reason when not.
    /// </summary>
    public bool CanEquipPutOnBase(bool showTip)
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host == null)
        {
            return false;
        }
        EQUIP_STATE state = host.CanUseEquipment(this);
        if (state != EQUIP_STATE.OK && showTip)
        {
            BelraVex.UELogMan.LogMsg("UEIvtrEquip: " + Name + " can't be worn: " + state, BelraVex.LoggerFile.LF_DEFAULT);
        }
        return state == EQUIP_STATE.OK;
    }

    /// <summary>
    /// The attributes of an addon package: each of its addon prop ids is a REFINE_ADDON_CONFIG;
    /// one with a param factor gives a float attribute, else the int prop_set.
    /// </summary>
    public static List<AddonProp> GetAddonPropsByAddonPackID(uint addonPackID)
    {
        List<AddonProp> ret = new List<AddonProp>();
        DataMan dataMan = UEGlobal.GetDataMan();
        if (dataMan == null || addonPackID == 0)
        {
            return ret;
        }
        DATA_TYPE dt;
        ADDON_PACKAGE_CONFIG pack = dataMan.GetData(addonPackID, ID_SPACE.ID_SPACE_CONFIG, out dt) as ADDON_PACKAGE_CONFIG;
        if (pack == null)
        {
            return ret;
        }
        for (int i = 0; i < pack.id_addon_prop.Length; i++)
        {
            if (pack.id_addon_prop[i] <= 0)
            {
                continue;
            }
            REFINE_ADDON_CONFIG addon = dataMan.GetData((uint)pack.id_addon_prop[i], ID_SPACE.ID_SPACE_CONFIG, out dt) as REFINE_ADDON_CONFIG;
            if (addon == null)
            {
                continue;
            }
            AddonProp prop = new AddonProp();
            prop.type = addon.prop_type;
            prop.isInt = addon.param == 0;
            prop.intValue = (int)addon.prop_set;
            prop.floatValue = addon.param;
            prop.addonPackageConf = pack;
            ret.Add(prop);
        }
        return ret;
    }
}
