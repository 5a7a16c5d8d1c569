using System.Collections.Generic;
using UnityEngine;
using GNET.Common;
using BelraVex;

/// <summary>
/// Newbie hints: an event (a level reached, a buff level, ...) looks up its hint in the event table
/// (HelpEventConf), and the hint (HelpHintConf) shows after its delay in DlgHelpHint, at most as
/// often as it allows, for the professions and levels it names. How often each hint has shown is
/// kept in the game config (Marshal/UnMarshal).
/// </summary>
public class UEHelpHintMan
{
    // Conditions raised by the client itself, numbered as the event table's events.
    public enum HELP_CONDITION
    {
        BUFF_ON = (int)UEHelpEvent.REACH_BUFF,
    }

    const string HELP_INFO_FILE = "LoaclConfig/HelpHintConf";
    const string HELP_EVENT_FILE = "LoaclConfig/HelpEventConf";
    const float CNT_UNIT = 100f;         // DelayStartCnt and TimeOutCnt count tenths of a second; Tick gets milliseconds

    UEHelpInfoConf mInfoConf = null;
    UEHelpEventConf mEventConf = null;
    Dictionary<int, int> mTrigTimes = new Dictionary<int, int>();      // hint id -> times shown
    Queue<HelpInfo> mPending = new Queue<HelpInfo>();
    HelpInfo mCurHelp = null;
    float mDelay = 0;
    float mShowTime = 0;
    bool mCanGuideSkill = true;
    int mGuideSkillID = 0;

    // A newly learnt skill may still be pointed out.
    public bool CanGuideSkill
    {
        get { return mCanGuideSkill; }
        set { mCanGuideSkill = value; }
    }

    public int GuideSkillID
    {
        get { return mGuideSkillID; }
    }

    public bool Init()
    {
        mInfoConf = LoadConf<UEHelpInfoConf>(HELP_INFO_FILE);
        mEventConf = LoadConf<UEHelpEventConf>(HELP_EVENT_FILE);
        return true;
    }

    static T LoadConf<T>(string path) where T : UEXmlConfigBase, new()
    {
        TextAsset asset = Resources.Load<TextAsset>(path);
        if (asset == null)
        {
            UELogMan.LogError("help config missing: " + path, LoggerFile.LF_DEFAULT);
            return null;
        }
        T conf = new T();
        return conf.Load(asset.text) ? conf : null;
    }

    public void ResetData()
    {
        mTrigTimes.Clear();
        mPending.Clear();
        mCurHelp = null;
    }

    // The hint on screen, null when none.
    public HelpInfo GetCurHelpInfo()
    {
        return mCurHelp;
    }

    public void SetGuideSkill(int skillID)
    {
        mGuideSkillID = skillID;
    }

    public void OnHelpEvent(HELP_EVENT_TYPE type, int param)
    {
        if (type == HELP_EVENT_TYPE.PLAYER_LEVEL)
        {
            OnHelpEvent((int)UEHelpEvent.REACH_LEVEL, param, 0);
        }
    }

    // evtType is a UEHelpEvent; param its level, task, item or buff id; extraParam e.g. a buff level.
    public void OnHelpEvent(int evtType, int param, int extraParam)
    {
        if (mEventConf == null || mInfoConf == null)
        {
            return;
        }
        int helpID = mEventConf.GetEventHelpID(evtType, param, extraParam);
        if (helpID < 0)
        {
            return;
        }
        HelpInfo info = mInfoConf.GetHelpInfo(helpID);
        if (info != null && CanTrigger(info))
        {
            mPending.Enqueue(info);
        }
    }

    bool CanTrigger(HelpInfo info)
    {
        int times;
        mTrigTimes.TryGetValue(info.HelpId, out times);
        if (info.TrigTimesMax > 0 && times >= info.TrigTimesMax)
        {
            return false;
        }
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host == null)
        {
            return false;
        }
        if (info.ReqProf >= 0 && info.ReqProf != host.Profession)
        {
            return false;
        }
        if ((info.ReqLvlMin > 0 && host.Level < info.ReqLvlMin) || (info.ReqLvlMax > 0 && host.Level > info.ReqLvlMax))
        {
            return false;
        }
        return true;
    }

    // The hint shown ends; its follow-up hint, if any, waits next.
    public void FinishCurHelp()
    {
        if (mCurHelp == null)
        {
            return;
        }
        HelpInfo finished = mCurHelp;
        mCurHelp = null;
        UEGlobal.GetUIMan().CloseDialog<DlgHelpHint>();
        if (finished.NextHelp > 0 && mInfoConf != null)
        {
            HelpInfo next = mInfoConf.GetHelpInfo(finished.NextHelp);
            if (next != null && CanTrigger(next))
            {
                mPending.Enqueue(next);
            }
        }
    }

    public void Tick(float delTime)
    {
        if (mCurHelp != null)
        {
            mShowTime += delTime;
            if (mCurHelp.CloseType == HelpInfoDef.CloseType.HINT_CLOSE_TIMEOUT && mShowTime >= mCurHelp.TimeOutCnt * CNT_UNIT)
            {
                FinishCurHelp();
            }
            return;
        }
        if (mPending.Count == 0)
        {
            return;
        }
        mDelay += delTime;
        HelpInfo info = mPending.Peek();
        if (mDelay < info.DelayStartCnt * CNT_UNIT)
        {
            return;
        }
        mPending.Dequeue();
        mDelay = 0;
        mShowTime = 0;
        mCurHelp = info;
        int times;
        mTrigTimes.TryGetValue(info.HelpId, out times);
        mTrigTimes[info.HelpId] = times + 1;
        UEGlobal.GetUIMan().OpenDialog<DlgHelpHint>(false);
    }

    // An int count, then (hint id, times) pairs.
    public OctetsStreamLE Marshal(OctetsStreamLE os)
    {
        os.marshal(mTrigTimes.Count);
        foreach (KeyValuePair<int, int> kv in mTrigTimes)
        {
            os.marshal(kv.Key);
            os.marshal(kv.Value);
        }
        return os;
    }

    public bool UnMarshal(OctetsStreamLE os, int confver)
    {
        mTrigTimes.Clear();
        int count = os.unmarshal_int();
        for (int i = 0; i < count; i++)
        {
            int id = os.unmarshal_int();
            mTrigTimes[id] = os.unmarshal_int();
        }
        return true;
    }
}
