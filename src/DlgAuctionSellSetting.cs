/*
 * Drives the dialog for listing an inventory item on the auction house, or for relisting one that
 * came back by mail. SetAuctionItem must run first: it stores the item, its pack and slot or its
 * mail id, loads the price floor, ceiling and per-unit deposit from game data, and switches
 * between the list and relist button groups. The step buttons, price box, slider, Min/Max buttons
 * and count controls all edit the shared mPrice and mSellCount. Every change then goes through
 * ResetPriceOrCount, which writes both values back to all controls and recomputes the totals, tax
 * and fee. DoAuction or ReAuctionHandler checks the values and sends the request.
 */
using System;
using UnityEngine;

/// <summary>
/// 拍卖物品设置
/// </summary>
public class DlgAuctionSellSetting : DlgPanel
{
    const uint HOUR_72_TIME = 259200; // 72小时
    public DlgInventoryItem InventoryItem;               // 物品图标
    public DlgButton ItemBtn;                            // 物品图标
    public DlgButton PriceReduceBtn;                     // 价格减按钮
    public UIInput PriceInput;                           // 价格输入
    public DlgButton PriceAddBtn;                        // 价格加按钮
    public DlgButton CountReduceBtn;                     // 数量减按钮
    public UIInput CountInput;                           // 数量输入
    public DlgButton CountAddBtn;                        // 数量加按钮
    public DlgButton PriceMinBtn;                        // 价格最低按钮
    public DlgButton PriceMaxBtn;                        // 价格最高按钮
    public UISlider PriceSlider;                         // 价格设置滑块
    public UILabel CostPercentLabel;                     // 交易税比例
    public UILabel CostNumLabel;                         // 交易上缴费用
    public UILabel SellCostLabel;                        // 寄售手续费
    public GameObject AuctionNode;                       // 上架节点
    public DlgButton AuctionBtn;                         // 上架按钮
    public UILabel TotalPriceLabel;                      // 一口价总额
    public GameObject ReAuctionNode;                     // 重新上架节点
    public DlgButton ReAuctionBtn;                       // 重新上架按钮
    public DlgButton PutBagBtn;                          // 放回背包按钮
    public UILabel ReTotalPriceLabel;                    // 重新上架一口价总价
    public UISprite[] diamonds;                          // 可拍卖的2种钻石(绑钻、钻石)

    uint mPriceTopLimit;    // 价格上限
    uint mPriceLowLimit;    // 价格下限
    /// <summary>
    /// Width of the allowed price range, ceiling minus floor. It maps mPrice to and from the
    /// slider's 0..1 value.
    /// </summary>
    uint mPriceSection;     // 价格区间
    UEIvtrItem mItem;       // 寄售物品
    /// <summary>
    /// The pack slot and pack index of the item. DoAuction uses them to read the item again just
    /// before sending.
    /// </summary>
    int mItemSlot = 0;
    int mBagIndex = 0;
    int mSellCount = 0;     // 寄售数量
    uint mPrice = 0;        // 一个的价格
    /// <summary>
    /// Deposit per unit, read from a table indexed by the item's quality. It is multiplied by
    /// mSellCount for the shown fee and for the money check in DoAuction.
    /// </summary>
    int mSellCost = 0;      // 按数量寄售物品的花费
    ushort mMailId = 0;     // 邮件id，重新上架使用
    // 初始化panel
    public override void OnInit()
    {
        base.OnInit();

        for (int i = 0; i < diamonds.Length; ++i)
        {
            if (diamonds[i] != null)
            {
                diamonds[i].atlas = UEGlobal.GetAtlasMan().GetAltas(UIAtlasMan.AtlasType.Main);
                // The currency icon is chosen once from the district setting: blue when the
                // auction pays bound diamonds, gold otherwise.
                if (UEDistrictConf.IsAuctionGetBindCash())
                {
                    diamonds[i].spriteName = "common_ico_diamond_blue";
                }
                else
                {
                    diamonds[i].spriteName = "common_ico_diamond_gold";
                }
            }
        }
        // 降低价格
        if (PriceReduceBtn != null)
        {
            // Bound to both the held-press tick and the click, so a tap steps the price by one and
            // holding keeps stepping. The other step buttons below use the same pattern.
            PriceReduceBtn.SetKeepPressTickCallback(PriceReduceHandler);
            PriceReduceBtn.SetOnClickCallback(PriceReduceHandler);
        }

        // 增加价格
        if (PriceAddBtn != null)
        {
            PriceAddBtn.SetKeepPressTickCallback(PriceAddHandler);
            PriceAddBtn.SetOnClickCallback(PriceAddHandler);
        }

        // 增加数量
        if (CountAddBtn != null)
        {
            CountAddBtn.SetKeepPressTickCallback(CountAddHandler);
            CountAddBtn.SetOnClickCallback(CountAddHandler);
        }

        // 减少数量
        if (CountReduceBtn != null)
        {
            CountReduceBtn.SetKeepPressTickCallback(CountReduceHandler);
            CountReduceBtn.SetOnClickCallback(CountReduceHandler);
        }

        // 设置最低价格
        if (PriceMinBtn != null)
        {
            PriceMinBtn.SetOnClickCallback(PriceMinHandler);
        }

        // 设置最高价格
        if (PriceMaxBtn != null)
        {
            PriceMaxBtn.SetOnClickCallback(PriceMaxHandler);
        }

        // 价格输入
        if (PriceInput != null)
        {
            PriceInput.onChange.Add(new EventDelegate(PriceInputHandler));
        }

        // 数量输入
        if (CountInput != null)
        {
            CountInput.onChange.Add(new EventDelegate(CountInputHandler));
        }
        // 上架按钮
        if (AuctionBtn != null)
        {
            AuctionBtn.SetOnClickCallback(DoAuction);
        }

        // 价格滑块改变
        if (PriceSlider != null)
        {
            PriceSlider.onChange.Add(new EventDelegate(PriceSliderChange));
        }

        // 重新上架
        if (ReAuctionBtn != null)
        {
            ReAuctionBtn.SetOnClickCallback(ReAuctionHandler);
        }

        // 放回背包
        if (PutBagBtn != null)
        {
            PutBagBtn.SetOnClickCallback(PutBagHandler);
        }

        // 打开物品hover
        if (ItemBtn != null)
        {
            ItemBtn.SetOnClickCallback(ShowHoverHandler);
        }
    }

    public override void OnShow()
    {
        base.OnShow();

        if (CostPercentLabel != null && UEGlobal.GetAuctionMan() != null)
        {
            // Tax is a fraction, so a rate of 0.05 shows as 5%.
            CostPercentLabel.text = (UEGlobal.GetAuctionMan().GetTax() * 100.0f).ToString() + "%";
        }
    }

    // 上架物品设置
    public void SetAuctionItem(UEIvtrItem item, int bagIndex = 0, int slot = 0, bool isReOpen = false, ushort mailId = 0)
    {
        mItem = item;
        mItemSlot = slot;
        mBagIndex = bagIndex;
        mMailId = mailId;

        // 物品能不能上架已经在界面中判断
        if (InventoryItem != null)
        {
            InventoryItem.SetItem(item);
        }

        uint expireDate = item.ExpireDate;

        DATA_TYPE dataType;
        DATA_ESSENCE tableItem = UEGlobal.GetGame().DataMan.GetData(item.Tid, ID_SPACE.ID_SPACE_ESSENCE, out dataType) as DATA_ESSENCE;
        // The price limits and section change only when the item has an essence entry in the data
        // table.
        if (tableItem != null)
        {
            mPriceTopLimit = tableItem.item_prop.auction_price_max;
            mPriceLowLimit = tableItem.item_prop.auction_price_min;
            mPriceSection = mPriceTopLimit - mPriceLowLimit;
        }
        SPECIAL_ID_CONFIG specialId = UEDataUtil.GetSpecialIDConfig();
        if (specialId != null)
        {
            mSellCost = specialId.auction_deposit_fee[item.Quality];
        }
        

        //获取数量
        mSellCount = item.Count;
        // Each opening starts at the whole stack and the minimum price. ResetPriceOrCount then
        // pushes both into the controls and labels.
        mPrice = mPriceLowLimit;
        ResetPriceOrCount();

        // 通过拍卖店界面打开时上架，通过邮箱 过期-->重新上架
        if (AuctionNode != null)
        {
            AuctionNode.SetActive(!isReOpen);
        }
        if(ReAuctionNode != null)
        {
            ReAuctionNode.SetActive(isReOpen);
        }
        // A relist sends the stored count unchanged, so the count controls are disabled. A fresh
        // listing turns them back on, so an earlier relist does not leave them locked.
        if (isReOpen)
        {
            if (CountAddBtn != null)
            {
                CountAddBtn.SetEnable(false);
            }
            if (CountReduceBtn != null)
            {
                CountReduceBtn.SetEnable(false);
            }
            if (CountInput != null)
            {
                CountInput.enabled = false;
            }
        }
        else
        {
            if (CountAddBtn != null)
            {
                CountAddBtn.SetEnable(true);
            }
            if (CountReduceBtn != null)
            {
                CountReduceBtn.SetEnable(true);
            }
            if (CountInput != null)
            {
                CountInput.enabled = true;
            }
        }

    }

    // 上架或重新上架
    public void DoAuction()
    {
        // 检查价格
        if (mPrice < mPriceLowLimit || mPrice > mPriceTopLimit)
        {
            // Rejects prices outside the inclusive range. The price box clamps only the ceiling,
            // so a typed value below the floor is caught here.
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("AUCTION_PRICE_SECTION"), mPriceLowLimit, mPriceTopLimit), DlgTipMan.MessageType.ERROR);
            return;
        }

        // 钱是否足够支付手续费
        int finalCost = mSellCost * mSellCount;
        // The fee is the per-unit deposit times the count. For example, a deposit of 10 for 5
        // units needs 50.
        if (UEGlobal.GetHostTreasure() == null || UEGlobal.GetHostTreasure().CheckMoney(finalCost, true) == false)
        {
            return;
        }

        // 检查背包里的物品
        UEInventory pack = UEGlobal.GetHostPack((IVTR_TYPE)mBagIndex);
        // The slot is read again because the pack can change while the dialog is open. If the item
        // is missing, has a different Tid or has fewer units than mSellCount, the dialog closes
        // instead of sending.
        UEIvtrItem item = pack == null ? null : pack.GetItem(mItemSlot);
        if (item == null || item.Tid != mItem.Tid || item.Count < mSellCount)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("AUCTION_PACK_ERRO"), DlgTipMan.MessageType.ERROR);
            Close();
            return;
        }
        // Sends the pack index, slot, count and unit price. The dialog stays open after this call.
        UEC2SCmd.AuctionOpen(mItem.Tid, mBagIndex, (uint)mItemSlot, (uint)mSellCount, mPrice);
    }

    // 手动输入价格时的回调函数，设定滑块和减增价格，相当于2个同步关联的输入方式
    void PriceInputHandler()
    {
        uint price;
        // Text that does not parse becomes 0. Only the ceiling is clamped here, with a notice; the
        // floor is left to DoAuction and ReAuctionHandler.
        uint.TryParse(PriceInput.value, out price);
        if (price > mPriceTopLimit)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("AUCTION_PRICE_LIMIT"), DlgTipMan.MessageType.ERROR);
            price = mPriceTopLimit;
        }
        mPrice = price;
        ResetPriceOrCount();
    }
    // 手动输入数量时的回调，方便值的检查设置
    void CountInputHandler()
    {
        int count;
        // Unparseable or non-positive text becomes 1, and anything over the stack size becomes the
        // stack size. For example, 25 with 20 in the stack becomes 20.
        int.TryParse(CountInput.value, out count);
        if (count < 1)
        {
            count = 1;
        }
        if (mItem != null && count > mItem.Count)
        {
            count = mItem.Count;
        }
        mSellCount = count;
        ResetPriceOrCount();
    }
    
    void PriceReduceHandler()
    {
        // Stops at the floor with a notice instead of stepping below it. PriceAddHandler does the
        // same at the ceiling.
        if (mPrice <= mPriceLowLimit)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("AUCTION_PRICE_LIMIT"), DlgTipMan.MessageType.ERROR);
            return;
        }
        --mPrice;
        ResetPriceOrCount();
    }
    void PriceAddHandler()
    {
        if (mPrice >= mPriceTopLimit)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("AUCTION_PRICE_LIMIT"), DlgTipMan.MessageType.ERROR);
            return;
        }
        ++mPrice;
        ResetPriceOrCount();
    }
    void CountAddHandler()
    {
        // The count stays between 1 and the stack size. At either end the count step buttons
        // silently do nothing.
        if (mItem != null && mSellCount >= mItem.Count) { return; }
        ++mSellCount;
        ResetPriceOrCount();
    }
    void CountReduceHandler()
    {
        if (mSellCount <= 1)
        {
            return;
        }
        --mSellCount;
        ResetPriceOrCount();
    }
    void PriceMinHandler()
    {
        mPrice = mPriceLowLimit;
        ResetPriceOrCount();
    }
    void PriceMaxHandler()
    {
        if (mItem != null)
        {
            mPrice = mPriceTopLimit;
            ResetPriceOrCount();
        }
    }
    void PriceSliderChange()
    {
        // Maps the slider's 0..1 back to a price and adds 0.5 so the truncating cast rounds to
        // nearest. For example, floor 100, ceiling 200 and slider 0.504 give 100 + 50.4 + 0.5 =
        // 150.9, which is stored as 150.
        mPrice = (uint)(mPriceLowLimit + mPriceSection * PriceSlider.value + 0.5f);
        ResetPriceOrCount();
    }
    void ResetPriceOrCount()
    {
        // 数量
        if (CountInput != null)
        {
            // SetValueNotCallBack writes the controls without firing the onChange handlers
            // registered in OnInit. This stops a refresh started by one control from re-entering
            // through the others.
            CountInput.SetValueNotCallBack(mSellCount.ToString());
        }
        // 价格
        if (PriceInput != null)
        {
            PriceInput.SetValueNotCallBack(mPrice.ToString());
        }
        if (mItem != null && PriceSlider != null)
        {
            float value = 0;
            // A price below the floor puts the slider at 0; otherwise the position is (price -
            // floor) / section, e.g. 150 in 100..200 gives 0.5. When floor equals ceiling the
            // section is 0, and the slider is left alone to avoid dividing by zero.
            if (mPrice < mPriceLowLimit)
            {
                value = 0;
            }
            else
            {
                value = mPrice - mPriceLowLimit;
            }
            if (mPriceSection != 0)
            {
                PriceSlider.SetValueNotCallBack(value / mPriceSection);
            }
        }
        // 一口价总额
        if (TotalPriceLabel != null)
        {
            // In C#, int times uint is computed as long. For example, 3 units at 100 shows 300.
            TotalPriceLabel.text = (mSellCount * mPrice).ToString();
        }
        if (ReTotalPriceLabel != null)
        {
            ReTotalPriceLabel.text = (mSellCount * mPrice).ToString();
        }
        
        // 交易上缴费用
        int taxCost = 0;
        if (UEGlobal.GetAuctionMan() != null && CostNumLabel != null)
        {
            float baseCost = mSellCount * mPrice;
            float tax = UEGlobal.GetAuctionMan().GetTax();
            float baseTax = baseCost * tax;
            // Tax is rounded down. A total of 300 at a rate of 0.05 gives 15.0, which becomes 15;
            // 301 gives 15.05, which also becomes 15.
            taxCost = Mathf.FloorToInt(baseTax);
            CostNumLabel.text = taxCost.ToString();
        }
        
        // 寄售费用
        if (SellCostLabel != null)
        {
            // Shows the same per-unit deposit times count that DoAuction checks against the
            // player's money.
            SellCostLabel.text = (mSellCount * mSellCost).ToString();
        }
    }
    /// <summary>
    /// 重新上架
    /// </summary>
    void ReAuctionHandler()
    {
        // 检查价格
        if (mPrice < mPriceLowLimit || mPrice > mPriceTopLimit)
        {
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("AUCTION_PRICE_SECTION"), mPriceLowLimit, mPriceTopLimit), DlgTipMan.MessageType.ERROR);
            return;
        }

        // 钱是否足够支付手续费
        if (UEGlobal.GetHostTreasure() != null && UEGlobal.GetHostTreasure().CheckMoney(mSellCost, true))
        {
            // The relisted item is identified by the mail id rather than by a pack slot, so no
            // pack check is done before sending.
            UEC2SCmd.AuctionReOpen(mMailId, mItem.Tid, (uint)mSellCount, mPrice);
        }
    }

    /// <summary>
    /// 放回背包
    /// </summary>
    void PutBagHandler()
    {
        // 检查背包空间
        UEHostPackSet hostPackSet = UEGlobal.GetHostPackSet();
        if (hostPackSet != null && mItem != null)
        {
            // Asks for one free slot only in the pack that holds this item's Tid. The other two
            // counts stay 0, so a pack type outside the three cases asks for no room at all.
            IVTR_TYPE packSetType = hostPackSet.GetPackType(mItem.Tid);
            int itemPackCount = 0;
            int equipPackCount = 0;
            int minionPackCount = 0;
            switch (packSetType)
            {
                case IVTR_TYPE.IVTR_NORMAL_PACK:
                    itemPackCount = 1;
                    break;
                case IVTR_TYPE.IVTR_EQUIP_PACK:
                    equipPackCount = 1;
                    break;
                case IVTR_TYPE.IVTR_MINION_PACK:
                    minionPackCount = 1;
                    break;
            }
            // When there is not enough room, nothing is sent. When the pack set or item is
            // missing, the room check is skipped and the request still goes out.
            if (!hostPackSet.CheckPackRoom(itemPackCount, equipPackCount, minionPackCount, true))
            {
                return;
            }
        }
        UEC2SCmd.AuctionPutBag(mMailId);
    }

    /// <summary>
    /// 打开物品hover
    /// 这里是在选择上架的物品而非检查拍卖物品，所以不需拍卖中的检查
    /// </summary>
    void ShowHoverHandler()
    {
        if (mItem != null)
        {
            // Shows the hover for the stored item, so it works the same in both list and relist
            // modes.
            UIUtility.ShowIvtrItemHover(mItem, DlgEquipHover.From.Other, EQUIPMENT_SLOT.INVALID, -1);
        }
    }
}
