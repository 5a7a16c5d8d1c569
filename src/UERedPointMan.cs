/*
 * Collects every badge object once in the constructor and, from Tick, decides which buttons show a
 * badge. Each check walks mRedPoints in insertion order. The New badges added through AddNew
 * therefore come first, and they win a button that later badges also name. mShownBtns remembers
 * the buttons lit by the previous check so that those no longer named can be switched off.
 * ShowNewRedPoint sets a flag and makes the very next Tick check.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps every badge (UERedPoint*) and, twice a second, puts each shown badge on the buttons it
/// names: a button shows the badge of the first shown badge that names it, and no badge when none
/// does. "New" badges are flags that outside code sets through ShowNewRedPoint.
/// </summary>
public class UERedPointMan
{
    // The "New" badges by what they announce.
    public enum RedPointNewType
    {
        Activity,
        PVPActivity,
        Battle,
        CampBattle,
        ChaosWar,
        FeederTask,
        FullExpExchange,
        Horcrux,
        LeagueApply,
        RandomShop,
        Sacrifice,
        ServerLevel,
        Welfare,
        Title,
        HomeMainTain,
    }

    /// <summary>
    /// Seconds between checks.
    /// </summary>
    const float CHECK_PERIOD = 0.5f;

    List<UERedPointBase> mRedPoints = new List<UERedPointBase>();
    /// <summary>
    /// The same objects as in mRedPoints, indexed by type for ShowNewRedPoint.
    /// </summary>
    Dictionary<RedPointNewType, UERedPointBase> mNewRedPoints = new Dictionary<RedPointNewType, UERedPointBase>();
    // buttons with a badge after the last check
    HashSet<DlgButton> mShownBtns = new HashSet<DlgButton>();
    /// <summary>
    /// Seconds since the last check; set to CHECK_PERIOD to force one.
    /// </summary>
    float mCheckTime = 0;

    public UERedPointMan()
    {
        AddNew(RedPointNewType.Activity, new UERedPointNewActivity());
        AddNew(RedPointNewType.PVPActivity, new UERedPointNewPVPActivity());
        AddNew(RedPointNewType.Battle, new UERedPointNewBattle());
        AddNew(RedPointNewType.CampBattle, new UERedPointNewCampBattle());
        AddNew(RedPointNewType.ChaosWar, new UERedPointNewChaosWar());
        AddNew(RedPointNewType.FeederTask, new UERedPointNewFeederTask());
        AddNew(RedPointNewType.FullExpExchange, new UERedPointNewFullExp());
        AddNew(RedPointNewType.Horcrux, new UERedPointNewHorcrux());
        AddNew(RedPointNewType.LeagueApply, new UERedPointNewLeagueApply());
        AddNew(RedPointNewType.RandomShop, new UERedPointNewRandomShop());
        AddNew(RedPointNewType.Sacrifice, new UERedPointNewSacrifice());
        AddNew(RedPointNewType.ServerLevel, new UERedPointNewServerLevel());
        AddNew(RedPointNewType.Welfare, new UERedPointNewWelfare());
        AddNew(RedPointNewType.Title, new UERedPointTitle());
        AddNew(RedPointNewType.HomeMainTain, new UERedPointNewHomeMainTain());
        mRedPoints.Add(new UERedPointActiveServant());
        mRedPoints.Add(new UERedPointAreanOffLineSettlement());
        mRedPoints.Add(new UERedPointArena3V3());
        mRedPoints.Add(new UERedPointAuctionSell());
        mRedPoints.Add(new UERedPointCampBattle());
        mRedPoints.Add(new UERedPointDailyTask());
        mRedPoints.Add(new UERedPointEquipCompose());
        mRedPoints.Add(new UERedPointFinishedAchievement());
        mRedPoints.Add(new UERedPointFreeLottery());
        mRedPoints.Add(new UERedPointFreeMountLottery());
        mRedPoints.Add(new UERedPointServantSkillActive());
        mRedPoints.Add(new UERedPointServantSummonSlot());
        mRedPoints.Add(new UERedPointServantUpgradeLevel());
        mRedPoints.Add(new UERedPointSevenDays());
        mRedPoints.Add(new UERedPointSignIn());
        mRedPoints.Add(new UERedPointSkillBlood());
        mRedPoints.Add(new UERedPointSkillLeague());
        mRedPoints.Add(new UERedPointSkillPassive());
        mRedPoints.Add(new UERedPointSkillPerfusion());
        mRedPoints.Add(new UERedPointSkillRune());
        mRedPoints.Add(new UERedPointTimeLimtiActivity());
        mRedPoints.Add(new UERedPointUnlockFashion());
        mRedPoints.Add(new UERedPointUnlockFlash());
        mRedPoints.Add(new UERedPointUnlockSkin());
        mRedPoints.Add(new UERedPointUpgradeAdventrueGold());
        mRedPoints.Add(new UERedPointUpgradeAdventrueNormal());
        mRedPoints.Add(new UERedPointVipGift());
        mRedPoints.Add(new UERedPointWeeklyTask());
        mRedPoints.Add(new UERedPointWelfareOther());
        mRedPoints.Add(new UERedPointWing());
        mRedPoints.Add(new UERedPointWingQuenching());
        mRedPoints.Add(new UERedPointWingUpgrade());
    }

    /// <summary>
    /// Adding a type twice replaces the map entry but leaves both objects in mRedPoints.
    /// </summary>
    void AddNew(RedPointNewType type, UERedPointBase redPoint)
    {
        mNewRedPoints[type] = redPoint;
        mRedPoints.Add(redPoint);
    }

    public void ShowNewRedPoint(RedPointNewType type, bool isShow)
    {
        UERedPointBase redPoint;
        if (mNewRedPoints.TryGetValue(type, out redPoint))
        {
            // Only a badge deriving from UERedPointNewBase takes the flag; any other is left as it
            // is.
            UERedPointNewBase newRedPoint = redPoint as UERedPointNewBase;
            if (newRedPoint != null)
            {
                newRedPoint.ShowRedPoint(isShow);
            }
        }
        // Even for a type with no badge this forces the next Tick to check, e.g. with delTime 0
        // mCheckTime stays at 0.5, which is not below CHECK_PERIOD.
        mCheckTime = CHECK_PERIOD;
    }

    public void Tick(float delTime)
    {
        // e.g. 16 ms frames add 0.016 each, so after 32 frames mCheckTime is 0.512 and a check
        // runs.
        mCheckTime += delTime / 1000.0f;       // UEHostUser.Tick's milliseconds
        if (mCheckTime < CHECK_PERIOD)
        {
            return;
        }
        // Reset to 0 rather than reduced by the period, so time beyond 0.5 is dropped.
        mCheckTime = 0;
        Dictionary<DlgButton, DlgButton.RedPointType> shown = new Dictionary<DlgButton, DlgButton.RedPointType>();
        for (int i = 0; i < mRedPoints.Count; i++)
        {
            if (!mRedPoints[i].CanShow())
            {
                continue;
            }
            List<DlgButton> btns = mRedPoints[i].GetRedPointBtns();
            for (int j = 0; j < btns.Count; j++)
            {
                // The first badge that names a button keeps its type; later badges naming that
                // button are ignored.
                if (!shown.ContainsKey(btns[j]))
                {
                    shown[btns[j]] = mRedPoints[i].GetRedPointType();
                }
            }
        }
        // Buttons lit last time but not named now are switched off; null entries are skipped.
        foreach (DlgButton btn in mShownBtns)
        {
            if (btn != null && !shown.ContainsKey(btn))
            {
                btn.ShowRedPoint(false);
            }
        }
        mShownBtns.Clear();
        foreach (KeyValuePair<DlgButton, DlgButton.RedPointType> kv in shown)
        {
            // Every named button is lit again on each check, so a changed badge type is applied.
            kv.Key.ShowRedPoint(true, kv.Value);
            mShownBtns.Add(kv.Key);
        }
    }
}
