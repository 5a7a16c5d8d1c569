/*
 * Edits how auction search results are ordered. The user picks which key takes priority (price,
 * quality or use level) and, for each key, whether it runs low to high or high to low. OnShow
 * copies the current global sort condition into the check boxes and the pending fields. The
 * check-box callbacks change only those pending fields and boxes. Only OkHandler writes them back
 * to the auction manager and runs a new search; Cancel closes the dialog and drops them.
 */
using UnityEngine;

// 拍卖行排序设置
public class DlgAuctionSortSetting : DlgPanel
{
    public DlgCheckBox PricePriorCheck;
    public DlgCheckBox PriceL2HCheck;
    public DlgCheckBox PriceH2LCheck;
    public DlgCheckBox QualityPriorCheck;
    public DlgCheckBox QualityL2HCheck;
    public DlgCheckBox QualityH2LCheck;
    public DlgCheckBox UseLevelPriorCheck;
    public DlgCheckBox UseLevelL2HCheck;
    public DlgCheckBox UseLevelH2LCheck;
    public DlgButton CancelBtn;
    public DlgButton OkBtn;

    /// <summary>
    /// Pending selection. It is copied into the global sort condition only when OK is pressed.
    /// </summary>
    UEAuctionMan.PRIOR_TYPE mPriorType;
    UEAuctionMan.SORT_TYPE mPriceSort;
    UEAuctionMan.SORT_TYPE mQualitySort;
    UEAuctionMan.SORT_TYPE mUseLevelSort;

    public override void OnInit()
    {
        base.OnInit();

        // 价格优先
        if (PricePriorCheck != null)
        {
            PricePriorCheck.SetOnCheckCallback(PricePriorCheckHandler);
        }

        // 品质优先
        if (QualityPriorCheck != null)
        {
            QualityPriorCheck.SetOnCheckCallback(QualityPriorCheckHandler);
        }

        // 等级优先
        if (UseLevelPriorCheck != null)
        {
            UseLevelPriorCheck.SetOnCheckCallback(UseLevelPriorCheckHandler);
        }

        // 价格从低到高
        if (PriceL2HCheck != null)
        {
            PriceL2HCheck.SetOnCheckCallback(PriceL2HHandler);
        }

        // 价格从高到低
        if (PriceH2LCheck != null)
        {
            PriceH2LCheck.SetOnCheckCallback(PriceH2LHandler);
        }

        // 品质从低到高
        if (QualityL2HCheck != null)
        {
            QualityL2HCheck.SetOnCheckCallback(QualityL2HHandler);
        }

        // 品质从高到低
        if (QualityH2LCheck != null)
        {
            QualityH2LCheck.SetOnCheckCallback(QualityH2LHandler);
        }

        // 使用等级从低到高
        if (UseLevelL2HCheck != null)
        {
            UseLevelL2HCheck.SetOnCheckCallback(UseLevelL2HHandler);
        }

        // 使用等级从高到低
        if (UseLevelH2LCheck != null)
        {
            UseLevelH2LCheck.SetOnCheckCallback(UseLevelH2LHandler);
        }

        // 取消按钮
        if (CancelBtn != null)
        {
            CancelBtn.SetOnClickCallback(CancelHandler);
        }

        // OK按钮
        if (OkBtn != null)
        {
            OkBtn.SetOnClickCallback(OkHandler);
        }
    }

    public override void OnShow()
    {
        base.OnShow();

        // 初始化排序情况
        UEAuctionMan auctionMan = UEGlobal.GetAuctionMan();
        if (auctionMan != null)
        {
            // Loads the stored priority and directions, so pressing OK without changes reapplies
            // the same condition.
            SetPriorCheck(auctionMan.CurSortConditon.PriorType);
            SetSort(UEAuctionMan.PRIOR_TYPE.PRICE, auctionMan.CurSortConditon.Price_sort, PriceL2HCheck, PriceH2LCheck);
            SetSort(UEAuctionMan.PRIOR_TYPE.QUALITY, auctionMan.CurSortConditon.Quality_sort, QualityL2HCheck, QualityH2LCheck);
            SetSort(UEAuctionMan.PRIOR_TYPE.USE_LEVEL, auctionMan.CurSortConditon.Use_level_sort, UseLevelL2HCheck, UseLevelH2LCheck);
        }
    }

    // 价格优先
    void PricePriorCheckHandler(bool isCheck)
    {
        // The isCheck argument is ignored. Clicking the box that is already chosen selects the
        // same key again, so the priority group never ends up with nothing checked.
        SetPriorCheck(UEAuctionMan.PRIOR_TYPE.PRICE);
    }

    // 品质优先
    void QualityPriorCheckHandler(bool isCheck)
    {
        SetPriorCheck(UEAuctionMan.PRIOR_TYPE.QUALITY);
    }

    // 等级优先
    void UseLevelPriorCheckHandler(bool isCheck)
    {
        SetPriorCheck(UEAuctionMan.PRIOR_TYPE.USE_LEVEL);
    }

    // 价格从低到高
    void PriceL2HHandler(bool isCheck)
    {
        // Like the priority handlers, the direction comes from which box was clicked, not from
        // isCheck. Each pair therefore behaves like two radio buttons.
        SetSort(UEAuctionMan.PRIOR_TYPE.PRICE, UEAuctionMan.SORT_TYPE.LOW_TO_HIGHT, PriceL2HCheck, PriceH2LCheck);
    }

    // 价格从高到低
    void PriceH2LHandler(bool isCheck)
    {
        SetSort(UEAuctionMan.PRIOR_TYPE.PRICE, UEAuctionMan.SORT_TYPE.HIGHT_TO_LOW, PriceL2HCheck, PriceH2LCheck);
    }

    // 品质从低到高
    void QualityL2HHandler(bool isCheck)
    {
        SetSort(UEAuctionMan.PRIOR_TYPE.QUALITY, UEAuctionMan.SORT_TYPE.LOW_TO_HIGHT, QualityL2HCheck, QualityH2LCheck);
    }

    // 品质从高到低
    void QualityH2LHandler(bool isCheck)
    {
        SetSort(UEAuctionMan.PRIOR_TYPE.QUALITY, UEAuctionMan.SORT_TYPE.HIGHT_TO_LOW, QualityL2HCheck, QualityH2LCheck);
    }

    // 使用等级从低到高
    void UseLevelL2HHandler(bool isCheck)
    {
        SetSort(UEAuctionMan.PRIOR_TYPE.USE_LEVEL, UEAuctionMan.SORT_TYPE.LOW_TO_HIGHT, UseLevelL2HCheck, UseLevelH2LCheck);
    }

    // 使用等级从高到低
    void UseLevelH2LHandler(bool isCheck)
    {
        SetSort(UEAuctionMan.PRIOR_TYPE.USE_LEVEL, UEAuctionMan.SORT_TYPE.HIGHT_TO_LOW, UseLevelL2HCheck, UseLevelH2LCheck);
    }

    void SetPriorCheck(UEAuctionMan.PRIOR_TYPE priorType)
    {
        // Works as a radio group. All three priority boxes are cleared first, then only the one
        // matching priorType is checked. An unknown type leaves all three clear.
        mPriorType = priorType;
        if (PricePriorCheck != null)
        {
            PricePriorCheck.SetChecked(false, false);
        }
        if (QualityPriorCheck != null)
        {
            QualityPriorCheck.SetChecked(false, false);
        }
        if (UseLevelPriorCheck != null)
        {
            UseLevelPriorCheck.SetChecked(false, false);
        }
        switch (priorType)
        {
            case UEAuctionMan.PRIOR_TYPE.PRICE:
                if (PricePriorCheck != null)
                {
                    PricePriorCheck.SetChecked(true, false);
                }
                break;
            case UEAuctionMan.PRIOR_TYPE.QUALITY:
                if (QualityPriorCheck != null)
                {
                    QualityPriorCheck.SetChecked(true, false);
                }
                break;
            case UEAuctionMan.PRIOR_TYPE.USE_LEVEL:
                if (UseLevelPriorCheck != null)
                {
                    UseLevelPriorCheck.SetChecked(true, false);
                }
                break;
        }
    }

    void SetSort(UEAuctionMan.PRIOR_TYPE type, UEAuctionMan.SORT_TYPE sortType, DlgCheckBox l2hCheck, DlgCheckBox h2lCheck)
    {
        if (l2hCheck != null)
        {
           // Each box is checked only when sortType matches its direction, so the pair never shows
           // both. A value that is neither direction clears both boxes.
           l2hCheck.SetChecked(sortType == UEAuctionMan.SORT_TYPE.LOW_TO_HIGHT, false);
        }
        if (h2lCheck != null)
        {
           h2lCheck.SetChecked(sortType == UEAuctionMan.SORT_TYPE.HIGHT_TO_LOW, false);
        }

        // The pending direction is stored only while the auction manager exists. Without the
        // manager, OkHandler writes nothing anyway.
        UEAuctionMan auctionMan = UEGlobal.GetAuctionMan();
        if (auctionMan != null)
        {
            switch (type)
            {
                case UEAuctionMan.PRIOR_TYPE.PRICE:
                    mPriceSort = sortType;
                    break;
                case UEAuctionMan.PRIOR_TYPE.QUALITY:
                    mQualitySort = sortType;
                    break;
                case UEAuctionMan.PRIOR_TYPE.USE_LEVEL:
                    mUseLevelSort = sortType;
                    break;
            }
        }
    }
    
    // 取消按钮点击
    void CancelHandler()
    {
        Close();
    }
    // OK按钮点击
    void OkHandler()
    {
        UEAuctionMan auctionMan = UEGlobal.GetAuctionMan();
        if (auctionMan != null)
        {
            // 设置全局排序条件
            auctionMan.CurSortConditon.PriorType = mPriorType;
            // All four fields are replaced before the search runs, so the search sees one
            // consistent condition.
            auctionMan.CurSortConditon.Price_sort = mPriceSort;
            auctionMan.CurSortConditon.Quality_sort = mQualitySort;
            auctionMan.CurSortConditon.Use_level_sort = mUseLevelSort;
            // 拍卖搜索
            auctionMan.AuctionSearch();
        }
        // The dialog closes whether or not the manager was available.
        Close();
    }

}
