using UnityEngine;

/// <summary>
/// A league boss in the boss list: name, icon, award, the summon cost (KP and league funds),
/// summons and kills this week, and its state (doing, finished).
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
    }
}
