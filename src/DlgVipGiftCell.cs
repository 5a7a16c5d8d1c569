/*
 * Fills one VIP gift cell and handles buying it. Init receives the gift's award content id, the
 * cell index (the level is index + 1) and its state. It toggles the not-reached, buy and finished
 * views and writes the level's two prices. It then gathers up to five awards from the matching
 * batch award entry into mAwardList and builds the award grid, whose callback OnCreateAwardCell
 * reads that list. OnBuyGiftClick checks the host's cash against the level's gift price and sends
 * the buy request for level index + 1, either directly or after a confirmation box.
 */
using System.Collections.Generic;

public class DlgVipGiftCell : DlgGridCell
{
    /// <summary>
    /// One award entry: an id whose sign selects the award kind in OnCreateAwardCell, and an
    /// amount.
    /// </summary>
    public class AwardData
    {
        public int id;

        public int num;
    }

    public UILabel TitleLabel;

    public UISprite ItemSprite;

    public UnityEngine.GameObject UnReachObj;

    public UnityEngine.GameObject BuyObj;

    public UnityEngine.GameObject FinishObj;

    public DlgGridView GridView;

    public DlgButton BuyGiftBtn;

    public UILabel PriceLabel;

    public UILabel PriceOnSaleLabel;

    private UEHostVip mVip;

    /// <summary>
    /// Cell index from Init; the VIP level, and the level_conf row used for prices and the buy
    /// request, are this plus one.
    /// </summary>
    private int mCellIndex;

    private static DlgMsgBox.DelegateMsgBox lp;

    private List<DlgVipGiftCell.AwardData> mAwardList = new List<DlgVipGiftCell.AwardData>();

    public void Init(int id, int index, DlgVIPGift.CellState state)
    {
        // The list is cleared before the early returns below, so a cell without host data ends
        // with an empty award list.
        this.mAwardList.Clear();
        this.mCellIndex = index;
        if (UEGlobal.GetHostUser() == null)
        {
            return;
        }
        this.mVip = UEGlobal.GetHostUser().VipInfo;
        if (this.mVip == null)
        {
            return;
        }
        // Exactly one of the three views is shown for each known state; e.g. State_Buy shows only
        // BuyObj.
        if (state == DlgVIPGift.CellState.State_Buy)
        {
            this.UnReachObj.SetActive(false);
            this.BuyObj.SetActive(true);
            this.FinishObj.SetActive(false);
        }
        else if (state == DlgVIPGift.CellState.State_Done)
        {
            this.UnReachObj.SetActive(false);
            this.BuyObj.SetActive(false);
            this.FinishObj.SetActive(true);
        }
        else if (state == DlgVIPGift.CellState.State_Todo)
        {
            this.UnReachObj.SetActive(true);
            this.BuyObj.SetActive(false);
            this.FinishObj.SetActive(false);
        }
        VIP_CONFIG vipConfig = UEDataUtil.GetVipConfig();
        if (vipConfig == null)
        {
            return;
        }
        if (this.PriceLabel != null)
        {
            // Row mCellIndex + 1 is read because cell 0 is level 1; the original price and the
            // sale price go to separate labels.
            this.PriceLabel.text = vipConfig.level_conf[this.mCellIndex + 1].award_gift_original_price.ToString();
        }
        if (this.PriceOnSaleLabel != null)
        {
            this.PriceOnSaleLabel.text = vipConfig.level_conf[this.mCellIndex + 1].award_gift_price.ToString();
        }
        UIDataBatchAward uIDataBatchAward = new UIDataBatchAward();
        List<UIDataBatchAward> lstBatchAward = UIDataUtil.GetLstBatchAward();
        // Linear search for the batch award whose id matches, where the first match wins; without
        // a match, the default-constructed instance from above is used.
        for (int i = 0; i < lstBatchAward.Count; i++)
        {
            if (lstBatchAward[i].id == id)
            {
                uIDataBatchAward = lstBatchAward[i];
                break;
            }
        }
        if (uIDataBatchAward != null)
        {
            // A slot counts only with a nonzero id and a positive amount, so e.g. slots with ids
            // 5, 0, -1 and amounts 2, 3, 10 yield two awards: id 5 with 2 and id -1 with 10.
            if (uIDataBatchAward.award_id1 != 0 && uIDataBatchAward.award_mount1 > 0)
            {
                DlgVipGiftCell.AwardData item = new DlgVipGiftCell.AwardData
                {
                    id = uIDataBatchAward.award_id1,
                    num = uIDataBatchAward.award_mount1
                };
                this.mAwardList.Add(item);
            }
            if (uIDataBatchAward.award_id2 != 0 && uIDataBatchAward.award_mount2 > 0)
            {
                DlgVipGiftCell.AwardData item2 = new DlgVipGiftCell.AwardData
                {
                    id = uIDataBatchAward.award_id2,
                    num = uIDataBatchAward.award_mount2
                };
                this.mAwardList.Add(item2);
            }
            if (uIDataBatchAward.award_id3 != 0 && uIDataBatchAward.award_mount3 > 0)
            {
                DlgVipGiftCell.AwardData item3 = new DlgVipGiftCell.AwardData
                {
                    id = uIDataBatchAward.award_id3,
                    num = uIDataBatchAward.award_mount3
                };
                this.mAwardList.Add(item3);
            }
            if (uIDataBatchAward.award_id4 != 0 && uIDataBatchAward.award_mount4 > 0)
            {
                DlgVipGiftCell.AwardData item4 = new DlgVipGiftCell.AwardData
                {
                    id = uIDataBatchAward.award_id4,
                    num = uIDataBatchAward.award_mount4
                };
                this.mAwardList.Add(item4);
            }
            if (uIDataBatchAward.award_id5 != 0 && uIDataBatchAward.award_mount5 > 0)
            {
                DlgVipGiftCell.AwardData item5 = new DlgVipGiftCell.AwardData
                {
                    id = uIDataBatchAward.award_id5,
                    num = uIDataBatchAward.award_mount5
                };
                this.mAwardList.Add(item5);
            }
            if (TitleLabel != null)
            {
                this.TitleLabel.text = uIDataBatchAward.name;
            }
        }
        if (this.GridView != null)
        {
            // The grid size is the filtered award count, so grid cell indices map directly onto
            // mAwardList.
            this.GridView.Init(this.mAwardList.Count, new DlgGridViewBase.DelegateCellEvent(this.OnCreateAwardCell), null);
            this.GridView.UpdateView(-1);
        }
        if (this.BuyGiftBtn != null)
        {
            this.BuyGiftBtn.SetOnClickCallback(new DlgButton.ButtonDelegate(this.OnBuyGiftClick));
        }
    }

    public void OnCreateAwardCell(DlgGridCell item, int index)
    {
        DlgAwardCell component = item.GetComponent<DlgAwardCell>();
        if (component != null && this.mAwardList[index] != null)
        {
            AwardType awardType = AwardType.None;
            // -2 maps to money, -1 to bind cash and any positive id to an item; 0 and other
            // negative ids stay None.
            if (this.mAwardList[index].id == -2)
            {
                awardType = AwardType.Money;
            }
            else if (this.mAwardList[index].id == -1)
            {
                awardType = AwardType.BindCash;
            }
            else if (this.mAwardList[index].id > 0)
            {
                awardType = AwardType.Item;
            }
            component.InitAward(awardType, this.mAwardList[index].num, (uint)this.mAwardList[index].id);
        }
    }

    public void OnBuyGiftClick()
    {
        UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
        if (hostTreasure == null)
        {
            return;
        }
        VIP_CONFIG vipConfig = UEDataUtil.GetVipConfig();
        if (vipConfig == null)
        {
            return;
        }
        long lackCash = 0L;
        // The cash check uses the sale price award_gift_price, not the original price shown in
        // PriceLabel.
        if (!hostTreasure.CheckCash(vipConfig.level_conf[this.mCellIndex + 1].award_gift_price, ref lackCash, true, true))
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("VIPGIFT_LACK_MONEY"), DlgTipMan.MessageType.ERROR, false);
            return;
        }
        if (UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_CASHPAY_DOUBLECHECK))
        {
            string message = string.Format(UEGlobal.GetString("VIPGIFT_CASH_PAY_CONFIRM"), vipConfig.level_conf[this.mCellIndex + 1].award_gift_price);
            // The level byte travels as info1 and is read back in the callback, so the request is
            // sent only when OK is pressed.
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, message, string.Empty, delegate(DlgMsgBox.MB_BUTTON witchbth, object info1, object info2, object info3)
            {
                if (witchbth == DlgMsgBox.MB_BUTTON.OK)
                {
                    UEC2SCmd.BuyVipGift((byte)info1);
                }
            }, (byte)(this.mCellIndex + 1), null, null, false, false, false);
        }
        else
        {
            // Without the double-check switch the request goes out at once; e.g. cell 2 buys level
            // 3.
            UEC2SCmd.BuyVipGift((byte)(this.mCellIndex + 1));
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        this.mAwardList = null;
    }
}
