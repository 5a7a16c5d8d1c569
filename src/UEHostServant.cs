/*
 * Keeps a client-side model of the host's servants. Init builds one ServantItem per row of the
 * servant UI table, and the server-data handlers at the end mark items owned, update level,
 * experience and stars, and place them in or out of the mSummoned slot array. Besides Init, only
 * OnSummonRe and OnServantPayback change slots; they keep each item's Location and the mSummoned
 * entry pointing at it in step. The summon and recall requests don't change slots themselves; they
 * build UEGSC2SSummonServant commands from this state. The red-point checks read the common, level
 * and shape configs and the host's pack counts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's servants (companions): every servant of the collection, which ones the host owns
/// with their level, experience and stars, the summon slots and which servant sits in each, and
/// the unlocked shapes. The servant packets' handlers hand it the server's data.
/// </summary>
public class UEHostServant
{
    /// <summary>
    /// A servant of the collection; IsActive once the host owns it.
    /// </summary>
    public class ServantItem
    {
        /// <summary>
        /// Set only through CreateServantItem, which returns null rather than build an item without
        /// a config. All stat, skill and stone lookups read it.
        /// </summary>
        private SERVANT_CONFIG mBaseConf;
        public bool IsActive;
        /// <summary>
        /// Also the index into need_exp in OnServantGainExp, so need_exp[1] is the experience
        /// needed to leave level 1.
        /// </summary>
        public int Level = 1;
        /// <summary>
        /// Experience within the current level: OnServantGainExp subtracts each level's need as it
        /// levels up.
        /// </summary>
        public long Exp;
        public int StarNum;
        public float RateFactor = 1.0f;     // refine rate factor
        /// <summary>
        /// Set together with the mSummoned entry in OnSummonRe: when Location is k, mSummoned[k]
        /// holds this item.
        /// </summary>
        public int Location = -1;           // summon slot, -1 when not summoned

        public SERVANT_CONFIG BaseConf
        {
            get { return mBaseConf; }
        }

        private ServantItem(SERVANT_CONFIG conf)
        {
            mBaseConf = conf;
            // OnServantPayback returns the stars to this same init_star.
            StarNum = conf.init_star;
        }

        // Null for a tid with no SERVANT_CONFIG
        public static ServantItem CreateServantItem(uint tid)
        {
            DataMan dataMan = UEGlobal.GetDataMan();
            if (dataMan == null)
            {
                return null;
            }
            DATA_TYPE dt;
            SERVANT_CONFIG conf = dataMan.GetData(tid, ID_SPACE.ID_SPACE_CONFIG, out dt) as SERVANT_CONFIG;
            return conf != null ? new ServantItem(conf) : null;
        }

        public uint GetID()
        {
            return mBaseConf.id;
        }

        public string GetName()
        {
            return mBaseConf.name;
        }

        public int GetShowLevel()
        {
            return Level;
        }

        public int GetShowAttack()
        {
            // Each stat passes its base value, its growth, RateFactor, Level and StarNum to the
            // same helper, so the three stats differ only in the config fields read.
            return UEServantUitl.GetServantItemProp(mBaseConf.init_attack, RateFactor, mBaseConf.attack_grow, Level, StarNum);
        }

        public int GetShowDefence()
        {
            return UEServantUitl.GetServantItemProp(mBaseConf.init_defense, RateFactor, mBaseConf.defense_grow, Level, StarNum);
        }

        public int GetShowHP()
        {
            return UEServantUitl.GetServantItemProp(mBaseConf.init_hp, RateFactor, mBaseConf.hp_grow, Level, StarNum);
        }

        // The base power plus attack and defence, hp counting a tenth
        public int GetShowFightPower()
        {
            // Example: base_power 100, attack 50, defence 30 and hp 405 give 100 + 50 + 30 + 40 =
            // 220; the hp division is integer and drops the remainder.
            return mBaseConf.base_power + GetShowAttack() + GetShowDefence() + GetShowHP() / 10;
        }

        // The skills the servant starts with
        public List<SERVANT_CONFIG.SERVANT_SKILL> GetInitServantSkills()
        {
            List<SERVANT_CONFIG.SERVANT_SKILL> ret = new List<SERVANT_CONFIG.SERVANT_SKILL>();
            for (int i = 0; i < mBaseConf.skills.Length; i++)
            {
                // Null entries and skill_id 0 are skipped, so the list holds only real skills.
                if (mBaseConf.skills[i] != null && mBaseConf.skills[i].skill_id > 0)
                {
                    ret.Add(mBaseConf.skills[i]);
                }
            }
            return ret;
        }

        /// <summary>
        /// Owned, below the top star, and the bag holds the stones the next star costs.
        /// </summary>
        public bool CanShowUpgradeRedPoint()
        {
            SERVANT_COMMNON_CONFIG common = UEDataUtil.GetServantCommonConfig();
            UEHostPackSet packSet = UEGlobal.GetHostPackSet();
            // StarNum indexes star_conf for the next star's cost, so a servant at star_conf.Length
            // or above is at the top and shows no point.
            if (!IsActive || common == null || packSet == null || StarNum >= common.star_conf.Length || StarNum < 0)
            {
                return false;
            }
            int cost = common.star_conf[StarNum].cost_stone_num;
            // A cost of 0 shows no point. With a cost of 3, three stones of stone_id across the
            // carried bags are enough.
            return cost > 0 && packSet.GetItemNum(mBaseConf.stone_id) >= cost;
        }
    }

    private List<ServantItem> mServantItems = new List<ServantItem>();
    /// <summary>
    /// Indexed by summon slot and holding the same objects as mServantItems. It has
    /// MAX_SUMMON_LOCATION entries, but only the first mSummonLocationNum are open.
    /// </summary>
    private ServantItem[] mSummoned = new ServantItem[UEServantDef.MAX_SUMMON_LOCATION];
    private List<uint> mUnlockedShapes = new List<uint>();
    /// <summary>
    /// Count of open slots, starting at 1; SetSummonLocationNum clamps it to
    /// 0..MAX_SUMMON_LOCATION.
    /// </summary>
    private int mSummonLocationNum = 1;
    /// <summary>
    /// Remembered so that SortItemList with SORT_NULL reuses the last chosen order.
    /// </summary>
    private UEServantDef.SORT_TYPE mCurSortType = UEServantDef.SORT_TYPE.SORT_NULL;

    // Every servant of the collection, in the collection's order
    public List<ServantItem> LstServantItem
    {
        get { return mServantItems; }
    }

    public int SummonLocationNum
    {
        get { return mSummonLocationNum; }
    }

    public UEServantDef.SORT_TYPE CurSortType
    {
        get { return mCurSortType; }
    }

    public bool Init()
    {
        mServantItems.Clear();
        mUnlockedShapes.Clear();
        for (int i = 0; i < mSummoned.Length; i++)
        {
            mSummoned[i] = null;
        }
        // Init clears ownership, shapes and slots first; only rows whose tid has a SERVANT_CONFIG
        // become items.
        List<UIDataServantItem> rows = UIDataUtil.GetLstServantItem();
        for (int i = 0; rows != null && i < rows.Count; i++)
        {
            ServantItem item = ServantItem.CreateServantItem(rows[i].tid);
            if (item != null)
            {
                mServantItems.Add(item);
            }
        }
        return true;
    }

    private ServantItem FindItem(uint tid)
    {
        for (int i = 0; i < mServantItems.Count; i++)
        {
            if (mServantItems[i].GetID() == tid)
            {
                return mServantItems[i];
            }
        }
        return null;
    }

    // The host's own servant of tid; null when it doesn't own it
    public ServantItem GetServantItem(uint tid)
    {
        ServantItem item = FindItem(tid);
        // FindItem also returns collection entries the host doesn't own. The update handlers go
        // through this filter, so they ignore unowned servants.
        return item != null && item.IsActive ? item : null;
    }

    public List<ServantItem> GetActivedServants()
    {
        List<ServantItem> ret = new List<ServantItem>();
        for (int i = 0; i < mServantItems.Count; i++)
        {
            if (mServantItems[i].IsActive)
            {
                ret.Add(mServantItems[i]);
            }
        }
        return ret;
    }

    // Position in GetActivedServants; -1 when not owned
    public int GetActivedServantIndex(uint tid)
    {
        // Builds a fresh owned list each call, so the index follows the current order of
        // mServantItems.
        List<ServantItem> owned = GetActivedServants();
        for (int i = 0; i < owned.Count; i++)
        {
            if (owned[i].GetID() == tid)
            {
                return i;
            }
        }
        return -1;
    }

    public List<SERVANT_CONFIG.SERVANT_SKILL> GetServantSkillList(uint tid)
    {
        ServantItem item = FindItem(tid);
        if (item == null)
        {
            // A tid outside the collection still yields its config's skills through a temporary
            // item that isn't stored.
            item = ServantItem.CreateServantItem(tid);
        }
        return item != null ? item.GetInitServantSkills() : null;
    }

    // The servant in a summon slot
    public ServantItem GetSummonServant(int location)
    {
        if (location < 0 || location >= mSummoned.Length)
        {
            return null;
        }
        return mSummoned[location];
    }

    public int GetCurSummonNum()
    {
        int num = 0;
        for (int i = 0; i < mSummoned.Length; i++)
        {
            if (mSummoned[i] != null)
            {
                num++;
            }
        }
        return num;
    }

    // First unlocked slot with nobody in it; -1 when all are taken
    public int GetFreeSummonSlot()
    {
        // Only open slots count: an empty slot at or beyond mSummonLocationNum is never returned.
        for (int i = 0; i < mSummonLocationNum && i < mSummoned.Length; i++)
        {
            if (mSummoned[i] == null)
            {
                return i;
            }
        }
        return -1;
    }

    public int GetUnlockSummonLocationRequireLevel(int location)
    {
        SERVANT_COMMNON_CONFIG common = UEDataUtil.GetServantCommonConfig();
        if (common == null || location < 0 || location >= common.summon_pos_unlock_level.Length)
        {
            // Returns 0 when no level is configured for the slot, and any host level meets that in
            // CanShowSlotRedPoint.
            return 0;
        }
        return common.summon_pos_unlock_level[location];
    }

    // Price of the next slot
    public int GetUnlockSummonLocationCost()
    {
        SERVANT_COMMNON_CONFIG common = UEDataUtil.GetServantCommonConfig();
        if (common == null || mSummonLocationNum >= common.summon_pos_unlock_price.Length)
        {
            return 0;
        }
        // mSummonLocationNum is both the count of open slots and the index of the next one: with 2
        // open, price[2] is read.
        return common.summon_pos_unlock_price[mSummonLocationNum];
    }

    /// <summary>
    /// Red point of the summon slots: the next slot can be unlocked at the host's level, or an
    /// open slot is empty while an owned servant waits.
    /// </summary>
    public bool CanShowSlotRedPoint()
    {
        // With 1 slot open, the point shows once the host reaches summon_pos_unlock_level[1].
        // Otherwise it needs an empty open slot and fewer servants out than owned.
        if (mSummonLocationNum < UEServantDef.MAX_SUMMON_LOCATION
            && UEGlobal.GetHostPlayerLevel() >= GetUnlockSummonLocationRequireLevel(mSummonLocationNum))
        {
            return true;
        }
        return GetFreeSummonSlot() >= 0 && GetCurSummonNum() < GetActivedServants().Count;
    }

    /// <summary>
    /// A shape of the shape table not yet unlocked whose servant requirements the host meets.
    /// </summary>
    public bool CanUnlockServantShape()
    {
        List<UIDataServantShape> shapes = UIDataUtil.GetLstServantShape();
        DataMan dataMan = UEGlobal.GetDataMan();
        for (int i = 0; shapes != null && dataMan != null && i < shapes.Count; i++)
        {
            if (mUnlockedShapes.Contains(shapes[i].tid))
            {
                continue;
            }
            DATA_TYPE dt;
            SERVANT_SHAPE_CONFIG conf = dataMan.GetData(shapes[i].tid, ID_SPACE.ID_SPACE_CONFIG, out dt) as SERVANT_SHAPE_CONFIG;
            if (conf != null && MeetShapeRequire(conf))
            {
                return true;
            }
        }
        return false;
    }

    private bool MeetShapeRequire(SERVANT_SHAPE_CONFIG conf)
    {
        // A shape whose requirement ids are all 0 counts as not unlockable. Every listed servant
        // must be owned and meet both its level and its star need.
        bool any = false;
        for (int i = 0; i < conf.servant_requires.Length; i++)
        {
            SERVANT_SHAPE_CONFIG.SERVANT_REQ req = conf.servant_requires[i];
            if (req.req_unlock_servant_id == 0)
            {
                continue;
            }
            any = true;
            ServantItem item = GetServantItem(req.req_unlock_servant_id);
            if (item == null || item.Level < req.req_servant_level || item.StarNum < req.req_servant_star)
            {
                return false;
            }
        }
        return any;
    }

    public bool IsShapeUnlocked(uint shapeId)
    {
        return mUnlockedShapes.Contains(shapeId);
    }

    /// <summary>
    /// Orders the collection; the owned servants come first either way.
    /// </summary>
    public void SortItemList(UEServantDef.SORT_TYPE sortType, bool ascending)
    {
        // SORT_NULL keeps the previous type, so a caller can re-sort after data changes without
        // naming the order.
        if (sortType != UEServantDef.SORT_TYPE.SORT_NULL)
        {
            mCurSortType = sortType;
        }
        UEServantDef.SORT_TYPE type = mCurSortType;
        // Insertion sort, so equal servants keep their order
        for (int i = 1; i < mServantItems.Count; i++)
        {
            ServantItem cur = mServantItems[i];
            int j = i - 1;
            // Shifts only while the earlier item compares strictly greater; ties stop the shift.
            while (j >= 0 && Compare(mServantItems[j], cur, type, ascending) > 0)
            {
                mServantItems[j + 1] = mServantItems[j];
                j--;
            }
            mServantItems[j + 1] = cur;
        }
    }

    private static int Compare(ServantItem a, ServantItem b, UEServantDef.SORT_TYPE type, bool ascending)
    {
        if (a.IsActive != b.IsActive)
        {
            // Owned servants sort ahead of unowned ones whatever ascending says.
            return a.IsActive ? -1 : 1;
        }
        int va = GetSortValue(a, type);
        int vb = GetSortValue(b, type);
        if (va == vb)
        {
            return 0;
        }
        int ret = va < vb ? -1 : 1;
        // Example: levels 3 and 5 give -1 ascending (3 first) and 1 descending (5 first).
        return ascending ? ret : -ret;
    }

    private static int GetSortValue(ServantItem item, UEServantDef.SORT_TYPE type)
    {
        switch (type)
        {
            case UEServantDef.SORT_TYPE.SORT_BY_STAR: return item.StarNum;
            case UEServantDef.SORT_TYPE.SORT_BY_LEVEL: return item.Level;
            case UEServantDef.SORT_TYPE.SORT_BY_QUALITY: return item.BaseConf.quality;
            case UEServantDef.SORT_TYPE.SORT_BY_POWER: return item.GetShowFightPower();
            case UEServantDef.SORT_TYPE.SORT_BY_HP: return item.GetShowHP();
        }
        // Unknown types give 0 for everyone, so the sort then only separates owned from unowned.
        return 0;
    }

    /// <summary>
    /// Sorts by sortType and asks the server to summon the best owned servants not yet out into
    /// the free open slots.
    /// </summary>
    public void AutoSummonServant(UEServantDef.SORT_TYPE sortType)
    {
        // Descending, so the highest by sortType come first and take the free slots first.
        SortItemList(sortType, false);
        List<UEGSC2SSummonServant.SUMMON_INFO> infos = new List<UEGSC2SSummonServant.SUMMON_INFO>();
        List<int> freeSlots = new List<int>();
        for (int i = 0; i < mSummonLocationNum && i < mSummoned.Length; i++)
        {
            if (mSummoned[i] == null)
            {
                freeSlots.Add(i);
            }
        }
        // Stops once every free slot has a pick. Servants already out (Location 0 or more) are
        // skipped.
        for (int i = 0; i < mServantItems.Count && infos.Count < freeSlots.Count; i++)
        {
            if (mServantItems[i].IsActive && mServantItems[i].Location < 0)
            {
                UEGSC2SSummonServant.SUMMON_INFO info = new UEGSC2SSummonServant.SUMMON_INFO();
                info.tid = mServantItems[i].GetID();
                // The n-th pick gets the n-th free slot: with free slots 1 and 3, the first pick
                // goes to 1 and the second to 3.
                info.location = (sbyte)freeSlots[infos.Count];
                infos.Add(info);
            }
        }
        SendSummon(infos);
    }

    // Summons tid into the first free slot
    public void RequestSummonServant(uint tid)
    {
        int slot = GetFreeSummonSlot();
        ServantItem item = GetServantItem(tid);
        // Nothing is sent when no open slot is free, tid isn't owned, or the servant is already
        // out.
        if (slot < 0 || item == null || item.Location >= 0)
        {
            return;
        }
        List<UEGSC2SSummonServant.SUMMON_INFO> infos = new List<UEGSC2SSummonServant.SUMMON_INFO>();
        UEGSC2SSummonServant.SUMMON_INFO info = new UEGSC2SSummonServant.SUMMON_INFO();
        info.tid = tid;
        info.location = (sbyte)slot;
        infos.Add(info);
        SendSummon(infos);
    }

    // Location -1 calls the servant back
    public void RequestRecallServant(uint tid)
    {
        ServantItem item = GetServantItem(tid);
        if (item == null || item.Location < 0)
        {
            return;
        }
        List<UEGSC2SSummonServant.SUMMON_INFO> infos = new List<UEGSC2SSummonServant.SUMMON_INFO>();
        UEGSC2SSummonServant.SUMMON_INFO info = new UEGSC2SSummonServant.SUMMON_INFO();
        info.tid = tid;
        // A location of -1 asks for a recall; OnSummonRe treats any location outside the slots as
        // back.
        info.location = -1;
        infos.Add(info);
        SendSummon(infos);
    }

    private void SendSummon(List<UEGSC2SSummonServant.SUMMON_INFO> infos)
    {
        UESession session = UEGlobal.GetSession();
        // An empty list sends nothing, which is what AutoSummonServant builds when no slot is free
        // or no owned servant waits.
        if (infos.Count == 0 || session == null)
        {
            return;
        }
        UEGSC2SSummonServant cmd = new UEGSC2SSummonServant();
        cmd.count = (byte)infos.Count;
        cmd.summon_info = infos.ToArray();
        session.SendGameData(cmd);
    }

    // ---- data from the server ----

    /// <summary>
    /// A servant's state: owned, level, experience, stars and refine factor.
    /// </summary>
    public void SetServantInfo(uint tid, int level, long exp, int starNum, float rateFactor)
    {
        ServantItem item = FindItem(tid);
        if (item == null)
        {
            // Unlike the other handlers, a tid not yet in the collection but with a config is
            // appended at the end and marked owned.
            item = ServantItem.CreateServantItem(tid);
            if (item == null)
            {
                return;
            }
            mServantItems.Add(item);
        }
        item.IsActive = true;
        item.Level = level;
        item.Exp = exp;
        item.StarNum = starNum;
        // A factor of 0 or below falls back to 1.
        item.RateFactor = rateFactor > 0 ? rateFactor : 1.0f;
    }

    /// <summary>
    /// Adds experience and raises the level while the level table's need is met.
    /// </summary>
    public void OnServantGainExp(uint tid, long expAdd)
    {
        ServantItem item = GetServantItem(tid);
        if (item == null)
        {
            return;
        }
        item.Exp += expAdd;
        SERVANT_LEVELEXP_CONFIG conf = UEDataUtil.GetServantLevelExpConfig();
        // Handles several levels at once. Example: with need_exp[1] = 100 and need_exp[2] = 200,
        // Exp 50 plus 300 gained gives 350, then level 2 with 250, then level 3 with 50. A need of
        // 0 or the end of the table stops levelling, and Exp is kept.
        while (conf != null && item.Level < conf.need_exp.Length
            && conf.need_exp[item.Level] > 0 && item.Exp >= conf.need_exp[item.Level])
        {
            item.Exp -= conf.need_exp[item.Level];
            item.Level++;
        }
    }

    public void OnServantUpgradeRe(uint tid, int starNum)
    {
        ServantItem item = GetServantItem(tid);
        if (item != null)
        {
            item.StarNum = starNum;
        }
    }

    // A servant given back for stones is no longer owned
    public void OnServantPayback(uint tid)
    {
        ServantItem item = GetServantItem(tid);
        if (item == null)
        {
            return;
        }
        // Frees the held slot. Level, experience and stars go back to their starting values;
        // RateFactor is left as it was.
        if (item.Location >= 0 && item.Location < mSummoned.Length)
        {
            mSummoned[item.Location] = null;
        }
        item.IsActive = false;
        item.Location = -1;
        item.Level = 1;
        item.Exp = 0;
        item.StarNum = item.BaseConf.init_star;
    }

    public void SetSummonLocationNum(int num)
    {
        // Example: a count of 7 with a maximum of 5 becomes 5, and -1 becomes 0.
        mSummonLocationNum = Mathf.Clamp(num, 0, UEServantDef.MAX_SUMMON_LOCATION);
    }

    /// <summary>
    /// A summon reply: each servant goes to its slot, or back when the slot is negative.
    /// </summary>
    public void OnSummonRe(uint tid, int location)
    {
        ServantItem item = GetServantItem(tid);
        if (item == null)
        {
            return;
        }
        // The old slot is cleared only if it still holds this item, so a slot already given to
        // another servant is kept.
        if (item.Location >= 0 && item.Location < mSummoned.Length && mSummoned[item.Location] == item)
        {
            mSummoned[item.Location] = null;
        }
        item.Location = -1;
        if (location >= 0 && location < mSummoned.Length)
        {
            if (mSummoned[location] != null)
            {
                // A servant pushed out of the target slot is marked not summoned, keeping its
                // Location in step with mSummoned.
                mSummoned[location].Location = -1;
            }
            mSummoned[location] = item;
            item.Location = location;
        }
    }

    public void OnUnlockShape(uint shapeId)
    {
        // Duplicates are ignored, so repeated notices don't grow the list.
        if (!mUnlockedShapes.Contains(shapeId))
        {
            mUnlockedShapes.Add(shapeId);
        }
    }
}
