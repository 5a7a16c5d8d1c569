/*
 * Drives the match confirmation panel from the MatchOkInfo held by the blood arena manager. It
 * shows the seconds left to respond and lights a ready flag for each team member who has accepted.
 * It also shows either the accept and cancel buttons or the readied marker, depending on the arena
 * state. Both buttons call DoMatchEnter with the same instance, team and pool ids and differ only
 * in the accept flag. OnShow clears the flags and then rebuilds them from the accept list.
 */
using GNET;
using GNET.Common;
using GNET.Rpcdata;
using UnityEngine;

public class DlgVision3V3Match : DlgPanel
{
    public UILabel LeftTimelabel;            // 匹配倒计时
    public DlgButton CancelBtn;    // 取消
    public DlgButton ReadyBtn;     // 准备
    public GameObject Readyed;              // 已准备
    public GameObject[] TeamReadyFlags;     // 队伍各成员的准备好标志

    public DlgVision3V3Match()
    {
    }

    public override void OnInit()
    {
        base.OnInit();
        if(CancelBtn != null)
        {
            CancelBtn.SetOnClickCallback(CancelHandler);
        }
        if(ReadyBtn != null)
        {
            ReadyBtn.SetOnClickCallback(ReadyHandler);
        }
    }

    public override void OnShow()
    {
        base.OnShow();

        // The flags are cleared first; the check below lights only inactive flags, so each
        // animation replays every time the panel is shown.
        if (TeamReadyFlags != null)
        {
            for (int index = 0; index < TeamReadyFlags.Length; ++index)
            {
                TeamReadyFlags[index].SetActive(false);
            }
        }      
        // 更新队友的匹配完成标志
        UpdataReadyInfo();
    }

    /// <summary>
    /// Lights the flag at each accepted member's position in Memberlist, matched by roleid. A
    /// member not found there, or a position past the flag array, is skipped. Tweens restart only
    /// when a flag turns on, so repeated calls do not replay them.
    /// </summary>
    public void UpdataReadyInfo()
    {
        if (TeamReadyFlags == null || UEGlobal.GetBloodArenaMan() == null || UEGlobal.GetBloodArenaMan().MatchOkInfo == null)
        {
            return;
        }

        RpcDataVector<PlatformMemberInfo> accepts = UEGlobal.GetBloodArenaMan().MatchOkInfo.Acceptlist;
        RpcDataVector<PlatformMemberInfo> members = UEGlobal.GetBloodArenaMan().MatchOkInfo.Memberlist;

        if (accepts != null)
        {
            for (int i = 0; i < accepts.Count; ++i)
            {
                PlatformMemberInfo accept = accepts[i] as PlatformMemberInfo;
                int             index = -1;
                for (int j = 0; j < members.Count; ++j)
                {
                    if (accept.roleid == (members[j] as PlatformMemberInfo).roleid)
                    {
                        index = j;
                        break;
                    }
                }

                if (index >= 0 && index < TeamReadyFlags.Length && TeamReadyFlags[index] != null
                    && !TeamReadyFlags[index].activeSelf)
                {
                    TeamReadyFlags[index].SetActive(true);
                    UITweener[] ts = TeamReadyFlags[index].GetComponentsInChildren<UITweener>();
                    for (int t = 0; t < ts.Length; ++t)
                    {
                        ts[t].ResetToBeginning();
                        ts[t].PlayForward();
                    }
                }

            }
        }   // end of if(accepts != null)

        // 显示准备按钮还是“已准备”
        if (UEGlobal.GetBloodArenaMan().GetArenaState() != UETeamPlatformBaseMan.TeamPlatform_STATE.Ready
            && UEGlobal.GetBloodArenaMan().GetArenaState() != UETeamPlatformBaseMan.TeamPlatform_STATE.AllReady)
        {
            // Until the arena state is Ready or AllReady the player can still accept or cancel;
            // after that only the readied marker shows.
            CancelBtn.Show(true);
            ReadyBtn.Show(true);
            Readyed.SetActive(false);
        }
        else
        {
            CancelBtn.Show(false);
            ReadyBtn.Show(false);
            Readyed.SetActive(true);
        }
    }

    /// <summary>
    /// Seconds left are TimeOut minus the seconds since MatchBeginTime, truncated and floored at 0:
    /// a begin time of 1000 ms, a current time of 4500 ms and a TimeOut of 10 give 10 - 3.5 = 6.5,
    /// shown as 6.
    /// </summary>
    protected override void Tick()
    {
        base.Tick();
        if(UEGlobal.GetBloodArenaMan() != null && UEGlobal.GetBloodArenaMan().MatchOkInfo != null)
        {
            float timestamp = (UETimeUtil.GetMilliSecond() - UEGlobal.GetBloodArenaMan().MatchOkInfo.MatchBeginTime) / 1000.0f;
            int timeleft = (int)(UEGlobal.GetBloodArenaMan().MatchOkInfo.TimeOut - timestamp);
            if(timeleft < 0)
            {
                timeleft = 0;
            }
            LeftTimelabel.text = timeleft.ToString();
        }
    }

    /// <summary>
    /// Declines the match by passing false to DoMatchEnter; it does nothing while MatchOkInfo is
    /// absent.
    /// </summary>
    private void CancelHandler()
    {
        if(UEGlobal.GetBloodArenaMan() != null && UEGlobal.GetBloodArenaMan().MatchOkInfo != null)
        {
            uint instanceid = UEGlobal.GetBloodArenaMan().MatchOkInfo.instanceId;
            long teamid     = UEGlobal.GetBloodArenaMan().MatchOkInfo.TeamId;
            int poolid      = UEGlobal.GetBloodArenaMan().MatchOkInfo.PoolId;

            UEGlobal.GetBloodArenaMan().DoMatchEnter(false, instanceid, teamid, poolid);
        }
    }

    /// <summary>
    /// Accepts by passing true, with the same ids that the cancel handler sends.
    /// </summary>
    private void ReadyHandler()
    {
        if (UEGlobal.GetBloodArenaMan() != null && UEGlobal.GetBloodArenaMan().MatchOkInfo != null)
        {
            uint instanceid = UEGlobal.GetBloodArenaMan().MatchOkInfo.instanceId;
            long teamid     = UEGlobal.GetBloodArenaMan().MatchOkInfo.TeamId;
            int poolid      = UEGlobal.GetBloodArenaMan().MatchOkInfo.PoolId;

            UEGlobal.GetBloodArenaMan().DoMatchEnter(true, instanceid, teamid, poolid);
        }
    }
}
