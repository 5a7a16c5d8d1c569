/*
 * Welfare manager. Init loads the welfare, batch-award and activity-award tables, then builds one
 * activity per id from welfare rows, sign-in companions, the seven-day id and charge-config
 * entries, and sets up a slow counter. Server data is routed to activities by id, filtered by
 * whether each activity takes its data from the game server. Queries find activities by id or
 * condition, list the in-date ones, and choose a push activity by priority. A slow tick raises the
 * welfare red point when any activity has a new mark, and the package pop-up choice is kept in the
 * saved game config.
 */
using System;
using System.Collections.Generic;
using UEngine;
using UEngine.Win.UI;
using UnityEngine;

public class UEWelfareMan
{
    /// <summary>
    /// Counter period, in the same units as the delta passed to Tick. New-activity checks run once
    /// per period.
    /// </summary>
    private const int SLOW_TICK_FRAME_INTERNAL = 600000;

    private List<UIDataWelfare> mUIDataWelfares;

    private List<UIDataActivityAwardTempl> mActivityAwardTempl;

    private List<UIDataBatchAward> mBatchAward;

    /// <summary>
    /// Owns every activity, keyed by activity id. An id is added only once, and later rows with the
    /// same id are logged and skipped.
    /// </summary>
    private Dictionary<int, UEWelfareActivity> mActivityDic = new Dictionary<int, UEWelfareActivity>();

    /// <summary>
    /// Snapshot of the dictionary values, taken once at the end of InitActivitys in the
    /// dictionary's enumeration order. Later dictionary changes do not reach it.
    /// </summary>
    private List<UEWelfareActivity> mActivityLst;

    /// <summary>
    /// A reused list that GetNormalActivitysInDate clears and refills on every call. A caller
    /// holding it sees it change on the next call.
    /// </summary>
    private List<UEWelfareActivity> mActivityLstInDate = new List<UEWelfareActivity>();

    /// <summary>
    /// The activity returned by the last GetCurPushActivity call, or null.
    /// </summary>
    private UEWelfareActivity mLastPushActivity;

    /// <summary>
    /// Candidates sharing the highest priority found. The list is kept between calls and pruned of
    /// entries that stop qualifying.
    /// </summary>
    private List<UEWelfareActivity> mAllPushActivitys = new List<UEWelfareActivity>();

    private UECounter mSlowTickCounter;

    /// <summary>
    /// Kept only in memory: PopDlgWelfarePackage sets it after opening the dialog, limiting the
    /// pop-up to once per login.
    /// </summary>
    public bool IsPoppedWelPackThisLogin
    {
        get;
        set;
    }

    /// <summary>
    /// The tables must be loaded before InitActivitys, because activity templates and batch-award
    /// rows are looked up from them.
    /// </summary>
    public bool Init()
    {
        this.mUIDataWelfares = UIDataUtil.GetLstWelfare();
        this.mBatchAward = UIDataUtil.GetLstBatchAward();
        this.mActivityAwardTempl = UIDataUtil.GetLstActivityAwardTempl();
        this.mSlowTickCounter = new UECounter();
        this.mSlowTickCounter.period = SLOW_TICK_FRAME_INTERNAL;
        this.InitActivitys();
        return true;
    }

    /// <summary>
    /// Common activities go in before special ones, so a welfare row claims its id before the
    /// seven-day or charge entries. The seven-day Add is unconditional, so if an earlier activity
    /// already holds id 6, Dictionary.Add throws.
    /// </summary>
    private void InitActivitys()
    {
        this.mActivityDic.Clear();
        this.InitCommonActivity();
        this.InitSpecialActivity();
        this.mActivityLst = new List<UEWelfareActivity>(this.mActivityDic.Values);
    }

    /// <summary>
    /// Ids at or below 0 get no award template, and id -2 gets the buy-back subclass. Positive ids
    /// get the template with the same id. A sign-in activity also creates a template-only activity
    /// for the id in its second parameter, if that id is still free.
    /// </summary>
    private void InitCommonActivity()
    {
        if (this.mUIDataWelfares != null)
        {
            for (int i = 0; i < this.mUIDataWelfares.Count; i++)
            {
                if (this.mUIDataWelfares[i] != null)
                {
                    if (!this.mActivityDic.ContainsKey(this.mUIDataWelfares[i].active_id))
                    {
                        if (this.mUIDataWelfares[i].active_id <= 0)
                        {
                            UEWelfareActivity activity = null;
                            if (this.mUIDataWelfares[i].active_id == -2)
                            {
                                activity = new UEWelfareActivityBuyBack();
                            }
                            else
                            {
                                activity = new UEWelfareActivity();
                            }
                            activity.Init(this.mUIDataWelfares[i], null);
                            this.mActivityDic.Add(this.mUIDataWelfares[i].active_id, activity);
                        }
                        else
                        {
                            UEWelfareActivity activity = new UEWelfareActivity();
                            activity.Init(this.mUIDataWelfares[i], this.GetActivityTemplByID(this.mUIDataWelfares[i].active_id));
                            this.mActivityDic.Add(this.mUIDataWelfares[i].active_id, activity);
                            if (activity.GetCondition() == UEWelfare.WelfareCondition.COND_SIGN_IN && activity != null)
                            {
                                int param = activity.GetParam2();
                                if (!this.mActivityDic.ContainsKey(param))
                                {
                                    activity = new UEWelfareActivity();
                                    activity.Init(null, this.GetActivityTemplByID(param));
                                    this.mActivityDic.Add(param, activity);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Reached when the id is already present, either from an earlier row or a
                        // sign-in companion. The first activity is kept and this row is skipped.
                        BelraVex.UELogMan.LogError("mUIDataWelfares[i].activeID > 0 && !mActivitys.ContainsKey(mUIDataWelfares[i].activeID), id == " + this.mUIDataWelfares[i].active_id, BelraVex.LoggerFile.LF_DEFAULT);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds the seven-day activity (id 6), then one template-only activity for each charge-config
    /// entry whose activity id is not yet taken.
    /// </summary>
    private void InitSpecialActivity()
    {
        UEWelfareActivity activity = new UEWelfareActivity();
        activity.Init(null, this.GetActivityTemplByID(6));
        this.mActivityDic.Add(6, activity);
        if (UEGlobal.GetXmlConfigMan() != null)
        {
            UEChargeConf config = UEGlobal.GetXmlConfigMan().GetConfig<UEChargeConf>(UEXmlConfigMan.ConfigType.Charge);
            if (config != null && config.data != null)
            {
                using (List<UEChargeConf.ItemConf>.Enumerator enumerator = config.data.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        if (enumerator.Current != null)
                        {
                            int activityID = enumerator.Current.activityID;
                            if (!this.mActivityDic.ContainsKey(activityID))
                            {
                                activity = new UEWelfareActivity();
                                activity.Init(null, this.GetActivityTemplByID(activityID));
                                this.mActivityDic.Add(activityID, activity);
                            }
                        }
                    }
                }
            }
        }
    }

    public UEWelfareActivity GetSignInActivity()
    {
        return this.GetActivityByCondition(UEWelfare.WelfareCondition.COND_SIGN_IN);
    }

    public UEWelfareActivity GetAccSignInActivity()
    {
        return this.GetActivityByCondition(UEWelfare.WelfareCondition.COND_ACC_SIGN_IN);
    }

    public UEWelfareActivity GetSevenDayActivity()
    {
        return this.GetActivityByID(6);
    }

    public UEWelfareActivity GetContiLoginActivity()
    {
        return this.GetActivityByID(2);
    }

    public UEWelfareActivity GetLevelGiftActivity()
    {
        return this.GetActivityByID(3);
    }

    public UEWelfareActivityBuyBack GetBuyBackActivity()
    {
        return this.GetActivityByID(-2) as UEWelfareActivityBuyBack;
    }

    public UEWelfareActivity GetOpenServerActivity()
    {
        return this.GetActivityByCondition(UEWelfare.WelfareCondition.COND_OPEN_SERVER);
    }

    /// <summary>
    /// Returns the first activity in list order that has the condition and is not out of date, or
    /// null.
    /// </summary>
    private UEWelfareActivity GetActivityByCondition(UEWelfare.WelfareCondition condition)
    {
        if (this.mActivityLst != null)
        {
            for (int i = 0; i < this.mActivityLst.Count; i++)
            {
                if (this.mActivityLst[i] != null && this.mActivityLst[i].GetCondition() == condition && this.mActivityLst[i].GetState() != UEWelfareActivity.ActivityState.OutofDate)
                {
                    return this.mActivityLst[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Reads the award at the index GetServDay(true) minus one, so a value of 1 reads index 0.
    /// Returns true only when that award is Ungeted.
    /// </summary>
    public bool CanSignInToday()
    {
        UEWelfareActivity signInActivity = this.GetSignInActivity();
        return signInActivity != null && signInActivity.GetAwardStateByIndex(UETimeUtil.GetServDay(true) - 1) == UEWelfare.BatchAwardState.Ungeted;
    }

    /// <summary>
    /// Counts welfare rows, including rows skipped as duplicate ids.
    /// </summary>
    public int GetNormalActivityCount()
    {
        if (this.mUIDataWelfares != null)
        {
            return this.mUIDataWelfares.Count;
        }
        return 0;
    }

    /// <summary>
    /// Keeps welfare-row order. Activities added only as sign-in companions, the seven-day slot or
    /// charge-config entries appear only if some welfare row has their id.
    /// </summary>
    public List<UEWelfareActivity> GetNormalActivitysInDate()
    {
        if (this.mActivityLstInDate != null)
        {
            this.mActivityLstInDate.Clear();
            if (this.mUIDataWelfares != null)
            {
                for (int i = 0; i < this.mUIDataWelfares.Count; i++)
                {
                    UEWelfareActivity activity;
                    if (this.mActivityDic.TryGetValue(this.mUIDataWelfares[i].active_id, out activity) && activity != null && activity.GetState() != UEWelfareActivity.ActivityState.OutofDate)
                    {
                        this.mActivityLstInDate.Add(activity);
                    }
                }
            }
            return this.mActivityLstInDate;
        }
        return null;
    }

    public List<UEWelfareActivity> GetActivitys()
    {
        return this.mActivityLst;
    }

    /// <summary>
    /// Ids at or below 0 return null without searching. Otherwise the first template with the id
    /// wins.
    /// </summary>
    private UIDataActivityAwardTempl GetActivityTemplByID(int id)
    {
        if (id <= 0)
        {
            return null;
        }
        for (int i = 0; i < this.mActivityAwardTempl.Count; i++)
        {
            if (this.mActivityAwardTempl[i] != null && this.mActivityAwardTempl[i].id == id)
            {
                return this.mActivityAwardTempl[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Searches linearly and returns the first row with the id, or null.
    /// </summary>
    public UIDataBatchAward GetUIDataBatchAwardByID(int id)
    {
        for (int i = 0; i < this.mBatchAward.Count; i++)
        {
            if (this.mBatchAward[i] != null && this.mBatchAward[i].id == id)
            {
                return this.mBatchAward[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns null for an unknown id.
    /// </summary>
    public UEWelfareActivity GetActivityByID(int activityID)
    {
        UEWelfareActivity result;
        this.mActivityDic.TryGetValue(activityID, out result);
        return result;
    }

    /// <summary>
    /// With loadAll, every activity whose data source matches isFromGS gets its matching entry, or
    /// null if the message has none, so activities left out of a full load are cleared. Without
    /// loadAll, only the listed activities are updated and unknown ids are logged. In both modes,
    /// activities with the other data source are never changed.
    /// </summary>
    public void OnReceiveServerData(bool loadAll, UEWelfareActivity.ServerDataInfo[] infos, bool isFromGS)
    {
        if (loadAll)
        {
            if (this.mActivityLst != null)
            {
                for (int i = 0; i < this.mActivityLst.Count; i++)
                {
                    if (this.mActivityLst[i].IsServerDataFormGS() == isFromGS)
                    {
                        bool flag = false;
                        for (int j = 0; j < infos.Length; j++)
                        {
                            // The first entry whose unsigned tid equals the activity id is
                            // applied, and any later duplicates are ignored.
                            if (this.mActivityLst[i] != null && infos[j] != null && this.mActivityLst[i].GetID() == (long)((ulong)infos[j].tid))
                            {
                                flag = true;
                                this.mActivityLst[i].SetServerData(infos[j]);
                                break;
                            }
                        }
                        if (!flag)
                        {
                            this.mActivityLst[i].SetServerData(null);
                        }
                    }
                }
            }
        }
        else
        {
            for (int k = 0; k < infos.Length; k++)
            {
                if (infos[k] != null)
                {
                    UEWelfareActivity activityByID = this.GetActivityByID((int)infos[k].tid);
                    if (activityByID != null)
                    {
                        if (activityByID.IsServerDataFormGS() == isFromGS)
                        {
                            activityByID.SetServerData(infos[k]);
                        }
                    }
                    else
                    {
                        BelraVex.UELogMan.LogError("activity == null, id == " + infos[k].tid, BelraVex.LoggerFile.LF_DEFAULT);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Picks among qualifying welfare-row activities with the highest priority above the last
    /// push's priority, breaking ties at random. Example: the last push has priority 3 and still
    /// qualifies, and candidates have 5, 5 and 4; the result is one of the two 5s.
    /// </summary>
    public UEWelfareActivity GetCurPushActivity()
    {
        UEWelfareActivity pushActivity = null;
        // The last call's candidates stay only while they still qualify: with nothing above the
        // last pushed activity's priority, the push stays among them.
        this.mAllPushActivitys.RemoveAll(delegate(UEWelfareActivity a) { return a == null || !a.MeetPushCondition(); });
        if (this.mUIDataWelfares != null)
        {
            // The threshold is 0 when there was no last push or it no longer qualifies, so then
            // any priority above 0 can push.
            int num = 0;
            if (this.mLastPushActivity != null && this.mLastPushActivity.MeetPushCondition())
            {
                num = this.mLastPushActivity.GetPushPriority();
            }
            int num2 = -1;
            for (int i = 0; i < this.mUIDataWelfares.Count; i++)
            {
                UEWelfareActivity candidate;
                if (this.mActivityDic.TryGetValue(this.mUIDataWelfares[i].active_id, out candidate) && candidate != null && candidate.GetPushPriority() > num && candidate.MeetPushCondition())
                {
                    if (candidate.GetPushPriority() > num2)
                    {
                        // A higher priority restarts the candidate list.
                        this.mAllPushActivitys.Clear();
                        this.mAllPushActivitys.Add(candidate);
                        num2 = candidate.GetPushPriority();
                    }
                    else if (candidate.GetPushPriority() == num2)
                    {
                        this.mAllPushActivitys.Add(candidate);
                    }
                }
            }
        }
        if (this.mAllPushActivitys != null && this.mAllPushActivitys.Count > 0)
        {
            if (this.mAllPushActivitys.Count == 1 && this.mAllPushActivitys[0] != null)
            {
                pushActivity = this.mAllPushActivitys[0];
            }
            else
            {
                // Unity's integer Range excludes the maximum, so the index always falls inside the
                // list.
                int index = UnityEngine.Random.Range(0, this.mAllPushActivitys.Count);
                if (this.mAllPushActivitys[index] != null)
                {
                    pushActivity = this.mAllPushActivitys[index];
                }
            }
        }
        // Stored even when null, which makes the next call's threshold 0.
        this.mLastPushActivity = pushActivity;
        return pushActivity;
    }

    /// <summary>
    /// Adds the delta each call. When the period fills, the counter resets and the new-mark check
    /// runs once.
    /// </summary>
    public void Tick(uint delTime)
    {
        if (this.mSlowTickCounter != null)
        {
            this.mSlowTickCounter.IncCounter(delTime);
            if (this.mSlowTickCounter.IsFull())
            {
                this.mSlowTickCounter.Reset(false);
                if (this.CheckNewActivity())
                {
                    UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.Welfare, true);
                }
            }
        }
    }

    private bool CheckNewActivity()
    {
        if (this.mActivityLst != null)
        {
            for (int i = 0; i < this.mActivityLst.Count; i++)
            {
                if (this.mActivityLst[i] != null && this.mActivityLst[i].CheckNewMark())
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// True when any activity other than id 6 and the two sign-in conditions has an award not yet
    /// collected.
    /// </summary>
    public bool CheckYellowActivity()
    {
        if (this.mActivityLst != null)
        {
            for (int i = 0; i < this.mActivityLst.Count; i++)
            {
                if (this.mActivityLst[i] != null)
                {
                    if (this.mActivityLst[i].GetID() != 6L && this.mActivityLst[i].GetCondition() != UEWelfare.WelfareCondition.COND_SIGN_IN && this.mActivityLst[i].GetCondition() != UEWelfare.WelfareCondition.COND_ACC_SIGN_IN)
                    {
                        if (this.mActivityLst[i].HasUngetedAward())
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Sign-in kinds are excluded here, but unlike CheckYellowActivity, the seven-day activity is
    /// included.
    /// </summary>
    public bool CheckTimeLimitActivity()
    {
        if (this.mActivityLst != null)
        {
            for (int i = 0; i < this.mActivityLst.Count; i++)
            {
                if (this.mActivityLst[i] != null)
                {
                    if (this.mActivityLst[i].GetCondition() != UEWelfare.WelfareCondition.COND_SIGN_IN && this.mActivityLst[i].GetCondition() != UEWelfare.WelfareCondition.COND_ACC_SIGN_IN)
                    {
                        if (this.mActivityLst[i].IsTimeLimit())
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns activities flagged to pop at login that are not out of date, in list order. Init
    /// must have run first so that mActivityLst exists.
    /// </summary>
    public UEWelfareActivity[] GetWelfarePackage()
    {
        List<UEWelfareActivity> list = new List<UEWelfareActivity>();
        int count = this.mActivityLst.Count;
        for (int i = 0; i < count; i++)
        {
            if (this.mActivityLst[i].IsPopIfLogin() && this.mActivityLst[i].GetState() != UEWelfareActivity.ActivityState.OutofDate)
            {
                list.Add(this.mActivityLst[i]);
            }
        }
        return list.ToArray();
    }

    public bool IsValidWelfarePackage()
    {
        UEWelfareActivity[] welfarePackage = this.GetWelfarePackage();
        return welfarePackage != null && welfarePackage.Length != 0;
    }

    /// <summary>
    /// Stores the choice together with the current server timestamp and saves the config. Nothing
    /// is saved when the game or config is missing.
    /// </summary>
    public void SetPopWelfarePackage(bool isAlways)
    {
        UEGame game = UEGlobal.GetGame();
        UEConfig config = UEGlobal.GetConfig();
        if (game == null || config == null)
        {
            return;
        }
        config.GameSet.isPopWelfarePackage = isAlways;
        config.GameSet.lastSetPopWelfarePackageTime = game.GetCurServStampTime();
        config.SaveGameConfigs(true);
    }

    /// <summary>
    /// servStamp returns the time of the last stored choice, and is 0 when there is no config.
    /// </summary>
    public bool IsPopWelfarePackage(out int servStamp)
    {
        UEConfig config = UEGlobal.GetConfig();
        if (config == null)
        {
            servStamp = 0;
            return false;
        }
        servStamp = config.GameSet.lastSetPopWelfarePackageTime;
        return config.GameSet.isPopWelfarePackage;
    }
}
