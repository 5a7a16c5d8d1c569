/*
 * A purchase dialog for a single item at a unit price read from the item price config. InitData
 * reads the price, and a price of zero or less closes the dialog at once. Tick refreshes the
 * currency labels and the total cost about every half second. The confirm button checks cash, pack
 * room and a positive count against the last computed total. It then shows a yes/no box carrying
 * the item id, count and cost. CallbackBuy rechecks cash and sends the fast-shopping command.
 */
using UnityEngine;

class DlgGeneralItemBuy : DlgItemCountSetBase
{
    public UILabel _unboundCash;
    public UILabel _boundCash;
    public UILabel _money;
    public UILabel _vital;
    public UILabel _costAmount;
    public UISprite _costIcon;

    /// <summary>
    /// Total cost, computed in UpdateUI as ItemCount * mPrice, so ClickSureBtn uses the value from
    /// the last refresh.
    /// </summary>
    private int mCostCount = 0;
    private int mPrice = 0;
    private UEItemPriceConf mPriceConf;
    private UECounter mCntFreshInfo;

    public override void OnInit()
    {
        base.OnInit();

        mCntFreshInfo = new UECounter();
        // The counter is never checked against period here; Tick compares counter with 500
        // instead.
        mCntFreshInfo.period = 10000;// 10s
        mCntFreshInfo.Reset(false);
    }

    public override void InitData(uint id, int maxValue = -1)
    {
        // The base is always initialised with -1, whatever maxValue the caller passed.
        base.InitData(id, -1);

        mPriceConf = UEGlobal.GetItemPriceConf();
        if (mPriceConf != null)
        {
            mPrice = mPriceConf.GetPrice((int)id);
        }

        // No price config, or a price of zero or less, means the item cannot be bought, so the
        // dialog closes.
        if (mPrice <= 0)
        {
            Close();
            return;
        }
    }

    protected override void ClickSureBtn()
    {
        base.ClickSureBtn();

        UEHostTreasure ht = UEGlobal.GetHostTreasure();

        if (ht == null)
        {
            return;
        }
        
        if (UEGlobal.GetHostPackSet() == null)
        {
            return;
        }

		long remainDiamond = 0;
		// The buy box opens only when cash covers mCostCount, the pack has room, the count is
		// positive and an item id is set. The id, count and cost travel to CallbackBuy as info1,
		// info2 and info3.
		if (ht.CheckCash (mCostCount, ref remainDiamond, true, true) && UEGlobal.GetHostPackSet ().CheckPackRoom (1, 1, 1, true) && ItemCount > 0 && mItemTid > 0) {
			UEGlobal.PopupMsgBox (DlgMsgBox.MB_STYLE.YES_NO, string.Format (UEGlobal.GetString ("CONFIRM_BUY_ITEM"), mCostCount), string.Empty, CallbackBuy, mItemTid, ItemCount, mCostCount);
		}
    }

    protected void CallbackBuy(DlgMsgBox.MB_BUTTON btn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (btn == DlgMsgBox.MB_BUTTON.OK)
        {
            UEHostTreasure ht = UEGlobal.GetHostTreasure();

            if (ht == null)
            {
                return;
            }

            // The boxed values are read back in the order they were passed to PopupMsgBox. Cash is
            // checked again because the balance may change while the box is open.
            int count = (int)info3;
            long remainDiamond = 0;
            if (ht.CheckCash(count, ref remainDiamond, true, true))
            {
                UEC2SCmd.CmdFastShopping((uint)info1, (int)info2);
            }
        }
    }

    public void BuySucceed()
    {
        UEGlobal.ShowNotify(UEGlobal.GetString("BUY_SUCCEED"));
    }

    protected override void Tick()
    {
        base.Tick();

        if (mCntFreshInfo != null)
        {
            // The frame time is converted to whole milliseconds before being added; for example,
            // 0.0167 s becomes 16, so at that rate the counter passes 500 after 32 frames.
            int deta = (int)(Time.deltaTime * 1000);
            mCntFreshInfo.IncCounter((uint)deta);

            if (mCntFreshInfo.counter > 500)
            {
                UpdateUI();

                mCntFreshInfo.Reset(false);
            }
        }
    }

    protected override void UpdateUI()
    {
        base.UpdateUI();

        UEHostTreasure ht = UEGlobal.GetHostTreasure();

        if (ht == null)
        {
            return;
        }

        if (_boundCash != null)
        {
            _boundCash.text = ht.GetBindCashStr();
        }

        if (_unboundCash != null)
        {
            _unboundCash.text = ht.GetCashStr();
        }

        if (_money != null)
        {
            _money.text = ht.GetMoneyStr();
        }

        if (_vital != null)
        {
            _vital.text = ht.GetVitalStr();
        }

        if (_costIcon != null)
        {
            // The blue diamond icon is shown while the bound-cash balance is positive, and the
            // gold one otherwise.
            UEUITools.SetSpriteName(_costIcon, ht.BindCash > 0 ? "common_ico_diamond_blue" : "common_ico_diamond_gold");
        }

        mCostCount = ItemCount * mPrice;

        if (_costAmount != null)
        {
            _costAmount.text = mCostCount.ToString();
        }
    }

    public override void OperateCall(string str)
    {
        base.OperateCall(str);
        // uint.Parse throws if the string is not an unsigned number.
        uint id = uint.Parse(str);

        InitData(id);
    }
}
