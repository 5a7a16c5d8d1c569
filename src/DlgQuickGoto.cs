/*
 * Child widget with a quick-goto button. A counter, fed elapsed milliseconds from Tick, fires
 * roughly every 200 ms; each time it shows or hides the button from CheckCanQuickGoto and then
 * refreshes the item or cash display. A click uses an item when the count is above zero;
 * otherwise, if CheckCash succeeds, it asks for a cash confirmation, and OK calls
 * QuickGoto(false).
 */
using UnityEngine;

public class DlgQuickGoto : DlgChild
{
    public DlgButton QuickGotoBtn;
    public UILabel QuickGotoItemNum;
    public GameObject ItemObj;
    public GameObject CashObj;

    /// <summary>
    /// Used only in the "have/cost" label text. The click path checks for a count above zero, not
    /// for this number.
    /// </summary>
    public int CostItemNum = 1;

    /// <summary>
    /// Counter period in milliseconds, because Tick adds deltaTime × 1000. At about 16 ms per frame
    /// it fills in roughly 13 frames.
    /// </summary>
    private const int SLOW_TICK_FRAME_INTERNAL = 200;

    private UECounter mSlowTickCounter = null;

    public string EffectName;
    public Transform EffectNode;

    public override void OnInit()
    {
        base.OnInit();

        mSlowTickCounter = new UECounter();
        mSlowTickCounter.period = SLOW_TICK_FRAME_INTERNAL;
      
        if (QuickGotoBtn != null)
        {
            QuickGotoBtn.SetOnClickCallback(QuickGotoBtnOnClick);
        }

        // Refresh changes nothing while the button is hidden.
        Refresh();
    }

    void QuickGotoBtnOnClick()
    {
        UEQuickGoto quickGoto = UEGlobal.GetQuickGoto();
        if (quickGoto == null)
        {
            return;
        }

        // QuickGoto gets true on the item path and false after the cash confirmation.
        if (quickGoto.GetQuickGotoItemNum() > 0)
        {
            quickGoto.QuickGoto(true);
        }
        else
        {
            if (UEGlobal.GetHostTreasure() != null && UEDataUtil.GetSpecialIDConfig() != null)
            {
                long value = 0;
                // The message box appears only when CheckCash returns true; otherwise the click
                // has no visible effect. The ref value is not read afterwards.
                if (UEGlobal.GetHostTreasure().CheckCash(UEDataUtil.GetSpecialIDConfig().quick_goto_cash, ref value))
                {
                    UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, string.Format(UEGlobal.GetString("QUICK_GOTO_COST_CASH"), UEDataUtil.GetSpecialIDConfig().quick_goto_cash), string.Empty, CallbackBuy);
                }
            }
        }
    }

    /// <summary>
    /// Acts only on OK. It fetches the quick-goto object again at that point and returns if it is
    /// gone.
    /// </summary>
    private void CallbackBuy(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            UEQuickGoto quickGoto = UEGlobal.GetQuickGoto();
            if (quickGoto == null)
            {
                return;
            }

            quickGoto.QuickGoto(false);
        }
    }

    void Refresh()
    {
        UEQuickGoto quickGoto = UEGlobal.GetQuickGoto();
        if (quickGoto == null)
        {
            return;
        }

        // The label and the item/cash switch are updated only while the button is shown.
        if (QuickGotoBtn != null && QuickGotoBtn.IsShow())
        {
            // ShowItem keeps exactly one of the item and cash objects active.
            ShowItem(quickGoto.GetQuickGotoItemNum() > 0);

            if (QuickGotoItemNum != null)
            {
                QuickGotoItemNum.text = quickGoto.GetQuickGotoItemNum() + "/" + CostItemNum;
            }
        }
    }

    void ShowItem(bool isShowItem)
    {
        if (ItemObj != null)
        {
            ItemObj.SetActive(isShowItem);
        }

        if (CashObj != null)
        {
            CashObj.SetActive(!isShowItem);
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        Refresh();
    }

    protected override void Tick()
    {
        base.Tick();
        if (mSlowTickCounter != null)
        {
            // Fractional milliseconds are truncated by the uint cast.
            mSlowTickCounter.IncCounter((uint)(Time.deltaTime * 1000));

            if (mSlowTickCounter.IsFull())
            {
                mSlowTickCounter.Reset(false);

                // CheckShowBtn runs first so that Refresh sees the button's new shown state.
                CheckShowBtn();
                Refresh();
            }
        }
    }

    void CheckShowBtn()
    {
        UEQuickGoto quickGoto = UEGlobal.GetQuickGoto();
        if (quickGoto == null)
        {
            return;
        }

        if (QuickGotoBtn != null)
        {
            if (quickGoto.CheckCanQuickGoto())
            {
                // The effect is added only on a hidden-to-shown change, not on every slow tick.
                if (!QuickGotoBtn.IsShow())
                {
                    UEGlobal.GetUIMan().AddEffect(EffectName, EffectNode);
                }
                QuickGotoBtn.Show(true);
            }
            else
            {
                QuickGotoBtn.Show(false);
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }


}
