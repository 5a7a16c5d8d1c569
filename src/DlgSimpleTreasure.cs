/*
 * Currency display child that shows bound cash with the blue diamond sprite when it is above zero,
 * and regular cash with the gold sprite otherwise. It refreshes on show and then every 500 ms from
 * Tick, using a UECounter fed with frame time in whole milliseconds. The add button opens the
 * charge dialog on its charge tab when the charge function switch allows it.
 */
using UnityEngine;

public class DlgSimpleTreasure : DlgChild
{
    public UISprite CashSp;
    public UILabel CashLabel;
    public DlgButton AddBtn;

    private UEHostTreasure mHostTreasure = null;
    private UECounter mCntFreshInfo;

    public override void OnInit()
    {
        base.OnInit();

        mCntFreshInfo = new UECounter();
        // The period is in milliseconds, because Tick feeds deltaTime converted to ms.
        mCntFreshInfo.period = 500u;
        mCntFreshInfo.Reset(false);

        if (AddBtn != null)
        {
            AddBtn.SetOnClickCallback(AddBtnOnClickHandler);
        }

        mHostTreasure = UEGlobal.GetHostTreasure();
    }

    public override void OnShow()
    {
        base.OnShow();
        Refresh();
    }

    protected override void Tick()
    {
        base.Tick();

        if (mCntFreshInfo != null)
        {
            // Truncates to whole ms, so a 16.7 ms frame adds 16.
            int deltime = (int)(Time.deltaTime * 1000);
            if (mCntFreshInfo.IncCounter((uint)deltime))
            {
                Refresh();
                mCntFreshInfo.Reset(false);
            }
        }
    }

    private void Refresh()
    {
        // Fetches the host treasure again if it was not available at OnInit.
        if (mHostTreasure == null)
        {
            mHostTreasure = UEGlobal.GetHostTreasure();
        }
        if (mHostTreasure != null)
        {
            if (mHostTreasure.BindCash > 0)
            {
                if (this.CashSp != null)
                {
                    UEUITools.SetSpriteName(this.CashSp, "common_ico_diamond_blue", UEUITools.SpriteSetType.None);
                }
                if (this.CashLabel != null)
                {
                    this.CashLabel.text = mHostTreasure.GetBindCashStr();
                }
            }
            else
            {
                if (this.CashSp != null)
                {
                    UEUITools.SetSpriteName(this.CashSp, "common_ico_diamond_gold", UEUITools.SpriteSetType.None);
                }
                if (this.CashLabel != null)
                {
                    this.CashLabel.text = mHostTreasure.GetCashStr();
                }
            }
        }
    }

    private void AddBtnOnClickHandler()
    {
        // Opens nothing when the charge function is switched off.
        if (!UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_OPEN_CHARGE))
        {
            return;
        }
        
        DlgChargeMain dlg;
        dlg = UEGlobal.GetUIMan().OpenDialog<DlgChargeMain>();
        if (dlg != null)
        {
            ((DlgChargeMain)dlg).ClickTab(DlgChargeMain.ChargeTab.CHARGE);
        }
    }
}
