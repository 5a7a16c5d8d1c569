using UnityEngine;

/// <summary>
/// A league boss in the boss list: name, icon, award, the summon cost (KP and league funds),
/// summons and kills this week, and its state (doing, finished). Its call button follows the boss's
/// state: a member with the summon right takes the boss's guide task and walks where it leads, or
/// walks there again while tracing it; a member without the right is told so.
/// </summary>
public class DlgLeagueBossCell : DlgGridCell
{
    public UILabel NameLabel;
    public UITexture IconTexture;
    public UILabel AwardLabel;
    public UILabel CostLabel;
    public UILabel CountLabel;
    public GameObject DoingNode;
    public GameObject FinishNode;
    public DlgButton CallButton;
    public UILabel CallLabel;

    private UELeagueBoss mBoss;

    public UELeagueBoss Boss
    {
        get { return mBoss; }
    }

    public void SetData(UELeagueBoss boss)
    {
        mBoss = boss;
        if (boss == null)
        {
            return;
        }
        if (NameLabel != null)
        {
            NameLabel.text = boss.GetBossName();
        }
        if (IconTexture != null)
        {
            IconTexture.mainTexture = Resources.Load<Texture>(boss.GetBossIconPath());
        }
        if (AwardLabel != null)
        {
            AwardLabel.text = boss.GetAwardDesc();
        }
        if (CostLabel != null)
        {
            CostLabel.text = boss.GetCostKp() + "/" + boss.GetCostLeagueRepuMoney();
        }
        if (CountLabel != null)
        {
            CountLabel.text = boss.GetCurKillCount() + "/" + boss.GetCurCallCount();
        }
        if (DoingNode != null)
        {
            DoingNode.SetActive(boss.IsDoing());
        }
        if (FinishNode != null)
        {
            FinishNode.SetActive(boss.IsFinish());
        }
        UELeagueBoss.BossState state = boss.GetState();
        bool canCall = state == UELeagueBoss.BossState.ToTrane || state == UELeagueBoss.BossState.Trancing || state == UELeagueBoss.BossState.NoAuthority;
        if (CallButton != null)
        {
            CallButton.Show(canCall);
            CallButton.SetOnClickCallback(OnCallButtonClick);
        }
        if (CallLabel != null)
        {
            CallLabel.gameObject.SetActive(canCall);
            CallLabel.text = UEGlobal.GetString(state == UELeagueBoss.BossState.Trancing ? "LEAGUE_BOSS_TRACING" : "LEAGUE_BOSS_CALL");
        }
    }

    void OnCallButtonClick()
    {
        UEHostTask hostTask = UEGlobal.GetHostTaskMan();
        if (mBoss == null || hostTask == null)
        {
            return;
        }
        UELeagueBoss.BossState state = mBoss.GetState();
        if (state == UELeagueBoss.BossState.NoAuthority)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_BOSS_NO_RIGHT"), DlgTipMan.MessageType.ERROR);
            return;
        }
        if (state != UELeagueBoss.BossState.ToTrane && state != UELeagueBoss.BossState.Trancing)
        {
            return;
        }
        if (UEGlobal.GetLeagueActivityMan() != null && !UEGlobal.GetLeagueActivityMan().IsInCallBossTime(mBoss.GetBossWarTime()))
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_BOSS_NOT_CALL_TIME"), DlgTipMan.MessageType.ERROR);
            return;
        }
        uint taskID = mBoss.GetGuideTaskID();
        if (hostTask.GetTaskState(taskID) == UEHostTask.TaskState.NotSelf_Acceptable)
        {
            UEC2SCmd.UEGSC2STaskNotify(TaskNotifyType.Accept, taskID);
        }
        // the guide task is traced and the host walks where it leads, on the main view
        hostTask.SetTraceBranchTask(taskID);
        UETaskUtil.HandleTaskHelpOperation(taskID);
        UEGlobal.GetUIMan().CloseDialog<DlgLeagueMain>();
        UEGlobal.GetUIMan().CloseDialog<DlgLeagueBoss>();
    }
}
