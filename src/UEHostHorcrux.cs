/*
 * Tracks which artifacts the host has unlocked and answers config questions about them.
 * mUnlockHorList holds one UnlockHorInfo per unlocked id; UnlockHorcrux adds entries and the
 * lookups scan the list. The static helpers go from an artifact id to its HORCRUX_CONFIG, and from
 * there to per-stage configs, attribute lists, unlock conditions and weapon model paths. Each
 * returns null, an empty list or unchanged refs when data is missing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's artifacts (horcruxes): which are unlocked, at what stage and stars (as the server's
/// horcrux info and replies set them), and the config lookups the artifact dialogs use.
/// </summary>
public class UEHostHorcrux
{
    /// <summary>
    /// GetHorStage returns Lock for any id not in the unlocked list.
    /// </summary>
    public enum HorcruxStageType
    {
        Lock = 0,
        Upgrade,
        Break,
        Max,
    }

    public enum UnlockConditionType
    {
        item = 0,
        task,
        horcruxNum,
    }

    // The stage an attribute first opens at
    public class ATTR_OPEN_INFO
    {
        public int AttrType;
        public int OpenStage;
    }

    /// <summary>
    /// UnlockHorList exposes this same list object, so changes made through it affect the lookups
    /// here.
    /// </summary>
    private List<UnlockHorInfo> mUnlockHorList = new List<UnlockHorInfo>();

    public List<UnlockHorInfo> UnlockHorList
    {
        get { return mUnlockHorList; }
    }

    public UnlockHorInfo GetUnlockHorInfoById(uint id)
    {
        // Linear scan returning the first entry with that id, or null when the artifact is not
        // unlocked.
        for (int i = 0; i < mUnlockHorList.Count; i++)
        {
            if (mUnlockHorList[i].HorcruxId == id)
            {
                return mUnlockHorList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Marks an artifact unlocked (at stage 1) and returns its entry; a known one is kept.
    /// </summary>
    public UnlockHorInfo UnlockHorcrux(uint id)
    {
        UnlockHorInfo info = GetUnlockHorInfoById(id);
        // An id already in the list is returned as it is, so this method adds no duplicate.
        if (info == null)
        {
            info = new UnlockHorInfo(id);
            mUnlockHorList.Add(info);
        }
        return info;
    }

    public HorcruxStageType GetHorStage(uint id)
    {
        UnlockHorInfo info = GetUnlockHorInfoById(id);
        return info != null ? info.GetStageType() : HorcruxStageType.Lock;
    }

    // The artifact the host shows as its weapon; 0 for none
    public uint GetActiveHorcruxId()
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        return host != null ? host.HorcruxId : 0;
    }

    public static HORCRUX_CONFIG GetHorcruxConfig(uint id)
    {
        DataMan dataMan = UEGlobal.GetDataMan();
        // Id 0 and a missing data manager both give null, as does an id whose data is not a
        // HORCRUX_CONFIG.
        if (dataMan == null || id == 0)
        {
            return null;
        }
        DATA_TYPE dt;
        return dataMan.GetData(id, ID_SPACE.ID_SPACE_CONFIG, out dt) as HORCRUX_CONFIG;
    }

    // Stages count from 1
    public static HORCRUX_STAGE_CONFIG GetHorcruxStageConfig(uint id, int stage)
    {
        HORCRUX_CONFIG config = GetHorcruxConfig(id);
        // Stage n reads horcruxStageIds[n - 1]: with five ids, stage 3 reads index 2, while stage
        // 0, stage 6 or a stored id of 0 give null.
        if (config == null || stage < 1 || stage > config.horcruxStageIds.Length || config.horcruxStageIds[stage - 1] == 0)
        {
            return null;
        }
        DATA_TYPE dt;
        return UEGlobal.GetDataMan().GetData(config.horcruxStageIds[stage - 1], ID_SPACE.ID_SPACE_CONFIG, out dt) as HORCRUX_STAGE_CONFIG;
    }

    /// <summary>
    /// The attributes open at a stage.
    /// </summary>
    public List<HORCRUX_STAGE_CONFIG.HORCRUX_ATTR_ITEM> GetHorcruxAttrInfo(uint id, int stage)
    {
        List<HORCRUX_STAGE_CONFIG.HORCRUX_ATTR_ITEM> ret = new List<HORCRUX_STAGE_CONFIG.HORCRUX_ATTR_ITEM>();
        HORCRUX_STAGE_CONFIG conf = GetHorcruxStageConfig(id, stage);
        // A missing stage config yields an empty list, not null; null items and items not marked
        // open are skipped.
        if (conf == null)
        {
            return ret;
        }
        for (int i = 0; i < conf.atr_items.Length; i++)
        {
            if (conf.atr_items[i] != null && conf.atr_items[i].is_open)
            {
                ret.Add(conf.atr_items[i]);
            }
        }
        return ret;
    }

    /// <summary>
    /// Each attribute that some stage opens, with the first such stage.
    /// </summary>
    public static List<ATTR_OPEN_INFO> GetHorcruxAttrOpenInfo(uint id)
    {
        List<ATTR_OPEN_INFO> ret = new List<ATTR_OPEN_INFO>();
        HORCRUX_CONFIG config = GetHorcruxConfig(id);
        if (config == null)
        {
            return ret;
        }
        // Stages run up to the smaller of maxStage and the number of stage ids; for example,
        // maxStage 10 with 8 ids stops at 8.
        int maxStage = Mathf.Min(config.maxStage, config.horcruxStageIds.Length);
        for (int stage = 1; stage <= maxStage; stage++)
        {
            HORCRUX_STAGE_CONFIG conf = GetHorcruxStageConfig(id, stage);
            if (conf == null)
            {
                continue;
            }
            for (int i = 0; i < conf.atr_items.Length; i++)
            {
                if (conf.atr_items[i] == null || !conf.atr_items[i].is_open)
                {
                    continue;
                }
                // Stages are visited in ascending order, so the first stage that opens an
                // attribute is the one kept: an attribute open at stages 2 and 4 gets OpenStage 2.
                bool known = false;
                for (int j = 0; j < ret.Count; j++)
                {
                    if (ret[j].AttrType == conf.atr_items[i].attrType)
                    {
                        known = true;
                        break;
                    }
                }
                if (!known)
                {
                    ATTR_OPEN_INFO info = new ATTR_OPEN_INFO();
                    info.AttrType = conf.atr_items[i].attrType;
                    info.OpenStage = stage;
                    ret.Add(info);
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// What unlocking asks: its items, its tasks and a number of activated artifacts.
    /// </summary>
    public List<UnLockCondition> GetUnlockCondition(uint id)
    {
        List<UnLockCondition> ret = new List<UnLockCondition>();
        HORCRUX_CONFIG config = GetHorcruxConfig(id);
        if (config == null)
        {
            return ret;
        }
        // Conditions come out in a fixed order: items, then tasks, then the artifact count.
        // Entries that are null or have a zero id are left out.
        for (int i = 0; i < config.unlockItems.Length; i++)
        {
            if (config.unlockItems[i] != null && config.unlockItems[i].unlock_req_item_tid > 0)
            {
                UnLockCondition c = new UnLockCondition();
                c.UType = UnlockConditionType.item;
                c.ItemId = config.unlockItems[i].unlock_req_item_tid;
                // Counts are cast to int for UnLockCondition.
                c.itemNum = (int)config.unlockItems[i].unlock_req_item_num;
                ret.Add(c);
            }
        }
        for (int i = 0; i < config.unlockTasks.Length; i++)
        {
            if (config.unlockTasks[i] != null && config.unlockTasks[i].unlock_taskId > 0)
            {
                UnLockCondition c = new UnLockCondition();
                c.UType = UnlockConditionType.task;
                c.TaskId = config.unlockTasks[i].unlock_taskId;
                c.TaskNum = (int)config.unlockTasks[i].task_num;
                c.TaskDesc = config.unlockTasks[i].task_desc_id;
                ret.Add(c);
            }
        }
        // A required count of 0 adds no condition.
        if (config.unlock_req_horcrux_num > 0)
        {
            UnLockCondition c = new UnLockCondition();
            c.UType = UnlockConditionType.horcruxNum;
            c.activeHorcruxNum = (int)config.unlock_req_horcrux_num;
            ret.Add(c);
        }
        return ret;
    }

    // Professions 1 to 5: warrior, rogue (demon), mage, dancer, archer
    private static HORCRUX_CONFIG.weapon_model GetWeaponModel(HORCRUX_CONFIG config, int prof)
    {
        // Any other profession gives null, which makes GetModelPath return without touching its
        // refs.
        switch (prof)
        {
            case 1: return config.warrior_weapon;
            case 2: return config.demon_weapon;
            case 3: return config.mage_weapon;
            case 4: return config.dancer_weapon;
            case 5: return config.archer_weapon;
        }
        return null;
    }

    /// <summary>
    /// The left- and right-hand weapon model paths of an artifact for a profession and gender
    /// (gender 0 male); unchanged when there are none.
    /// </summary>
    public static void GetModelPath(uint id, int prof, int gender, ref string left, ref string right)
    {
        HORCRUX_CONFIG config = GetHorcruxConfig(id);
        HORCRUX_CONFIG.weapon_model model = config != null ? GetWeaponModel(config, prof) : null;
        if (model == null)
        {
            return;
        }
        DataMan dataMan = UEGlobal.GetDataMan();
        // Gender 0 picks the male files and any other value picks the female ones.
        uint leftId = gender == 0 ? model.file_model_male_l : model.file_model_female_l;
        uint rightId = gender == 0 ? model.file_model_male : model.file_model_female;
        // A file id of 0 sets the path to an empty string, unlike a missing model, which leaves
        // the refs unchanged.
        left = leftId != 0 ? dataMan.GetPathByID(leftId) : string.Empty;
        right = rightId != 0 ? dataMan.GetPathByID(rightId) : string.Empty;
    }

    public void GetHostModelPath(uint id, ref string left, ref string right)
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        // Without a host player the refs are left unchanged.
        if (host != null)
        {
            GetModelPath(id, host.Profession, host.Gender, ref left, ref right);
        }
    }
}
