/*
 * A panel with one button that shows a red point when the host is in their own house and has a
 * gift waiting. It checks this once per second of real tick time. Clicking the button requests the
 * visitor messages for the current house and opens DlgHomeBoard in push-button mode.
 */
using UnityEngine;

public class DlgHomeBoardPush : DlgPanel 
{
    public DlgButton openBtn;

    // counter ...
    private UECounter mCounter = new UECounter();

    public override void OnInit()
    {
        base.OnInit();
        mCounter.period = 1000;     // 1s
        mCounter.Reset(false);

        if (openBtn != null)
        {
            openBtn.SetOnClickCallback(OpenBtnOnClick);
        }
    }

    protected override void Tick()
    {
        base.Tick();
        if (mCounter != null)
        {
            // The counter limits the homeland checks to one per period instead of one per frame.
            // After each check it is reset so the next check waits another full period.
            mCounter.IncCounter(UEGlobal.GetRealTickTime());
            if (mCounter.IsFull())
            {
                bool haveReward = false;
                UEHomeLandMan homeland = UEGlobal.GetHomelandMan();
                // All three conditions must hold. A visitor in someone else's house never sees the
                // red point, even if the host has a gift.
                if (homeland != null && 
                    homeland.CurrentHouseOwnerId == UEGlobal.GetHostPlayerID() &&
                    homeland.IsHostHaveGift())
                {
                    haveReward = true;
                }
                openBtn.ShowRedPoint(haveReward, DlgButton.RedPointType.Red);
                mCounter.Reset(false);
            }
        }
    }

    public void OpenBtnOnClick()
    {
        UEHomeLandMan homeland = UEGlobal.GetHomelandMan();
        if (homeland != null)
        {
            // The request and the dialog both use CurrentHouseOwnerId, so the board shows the
            // messages of the house being visited, which is not always the host's own house.
            UEC2SDlv.GetHomeVisitorMessage(homeland.CurrentHouseOwnerId, UEGlobal.GetHostPlayerID());

            DlgHomeBoard dlg = UEGlobal.GetUIMan().OpenDialog<DlgHomeBoard>(false);
            if (dlg != null)
            {
                dlg.Init(DlgHomeBoard.OpenType.ByPushBtn);
            }
        }
    }
}
