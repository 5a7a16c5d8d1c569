using UnityEngine;

/// <summary>
/// The offline arena (ladder): challenges left today and bought, buying more, and entering a
/// challenge. Opening it asks for the ladder data (UEGSC2SQueryPvpLadderData).
/// </summary>
public class DlgArenaOffLine : DlgPanel
{
    public UILabel TimesLabel;
    public DlgButton ChallengeBtn;
    public DlgButton BuyTimesBtn;

    private int mAvailable = 0;

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (ChallengeBtn != null)
        {
            ChallengeBtn.SetOnClickCallback(OnChallengeClick);
        }
        if (BuyTimesBtn != null)
        {
            BuyTimesBtn.SetOnClickCallback(OnBuyTimesClick);
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        SendCmd(new UEGSC2SQueryPvpLadderData());
    }

    static void SendCmd(UEGSCmd cmd)
    {
        UESession session = UEGlobal.GetSession();
        if (session != null)
        {
            session.SendGameData(cmd);
        }
    }

    // available: challenges left; chargeCount: bought today; challengeCount: done today.
    public void RefreshChallengeTimes(int available, int chargeCount, int challengeCount)
    {
        mAvailable = available;
        if (TimesLabel != null)
        {
            TimesLabel.text = available + "/" + (available + challengeCount);
        }
        if (ChallengeBtn != null)
        {
            ChallengeBtn.SetEnable(available > 0);
        }
    }

    void OnChallengeClick()
    {
        if (mAvailable <= 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_NO_TIMES"), DlgTipMan.MessageType.ERROR);
            return;
        }
        SendCmd(new UEGSC2SEnterPVPLadderCombat());
    }

    void OnBuyTimesClick()
    {
        SendCmd(new UEGSC2SPlayerChargePvpladderCount());
    }
}
