using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The league war (free war) as a league activity: its span from the activity table, the exp
/// task it feeds, and the killer ranking (UEGSS2CLeagueKillerTopList) shown in its dialog.
/// </summary>
public class UELeagueWar : UELeagueActivityBase
{
    // One line of the killer ranking.
    public class KillerInfo : ActivityInfoBase
    {
        string mName;
        long mID;
        int mKills;

        public KillerInfo(UELeagueWar war, UEGSS2CLeagueKillerTopList.KillerInfo info)
        {
            mLeagueActivity = war;
            mName = info.name;
            mID = info.roleId;
            mKills = info.kills;
        }

        public override string GetName()
        {
            return mName;
        }

        public override long GetID()
        {
            return mID;
        }

        public override int GetValue()
        {
            return mKills;
        }
    }

    public UELeagueWar(UELeagueActivityMan.LeagueActivityType type)
        : base(type)
    {
    }

    public override void SetCmd(UEGSCmd gsCmd)
    {
        UEGSS2CLeagueKillerTopList cmd = gsCmd as UEGSS2CLeagueKillerTopList;
        if (cmd == null || cmd.killerInfos == null)
        {
            return;
        }
        mInfos.Clear();
        for (int i = 0; i < cmd.killerInfos.Length; i++)
        {
            mInfos.Add(new KillerInfo(this, cmd.killerInfos[i]));
        }
    }

    protected override int InitTotalSeconds()
    {
        return InitEndTimeSeconds() - UETimeUtil.GetWeekdayTotalSeconds(UELeagueActivityMan.GetLeagueWarStartTime());
    }

    protected override int InitEndTimeSeconds()
    {
        return UETimeUtil.GetWeekdayTotalSeconds(UELeagueActivityMan.GetLeagueWarEndTime());
    }

    public override uint GetRelateTaskID()
    {
        return UELeagueActivityMan.GetLeagueRelateTaskID(mType);
    }

    // The host's line in the ranking is marked.
    public override long GetSelfID()
    {
        return UEGlobal.GetHostPlayerID();
    }

    public override string GetDlgName()
    {
        return "DlgLeagueWar";
    }

    public override string GetPushDlgName()
    {
        return "DlgLeagueWarPush";
    }

    // The maps the war is fought on: those with a war line.
    public static List<InstanceInfo> GetWarInstanceInfos()
    {
        List<InstanceInfo> lst = new List<InstanceInfo>();
        UEInstance conf = UEGlobal.GetInsanceConf();
        if (conf == null)
        {
            return lst;
        }
        foreach (InstanceInfo info in conf._instanceContainer.Values)
        {
            if (info != null && info.leagueWarLine > 0)
            {
                lst.Add(info);
            }
        }
        return lst;
    }
}
