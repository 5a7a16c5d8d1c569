/*
 * Drives one draw option for a given fund type and draw type: it shows the cost, free-draw
 * progress or cooldown, and a grid of preview awards, and sends a lucky-draw request on click.
 * SetLotteryType has to come before Init, because Init reads both types to fetch the cost and the
 * award list. Refresh chooses which of the cost, free, cooldown and no-free nodes are active and
 * records the free state in mIsFree. Tick runs Refresh again only when that state flips, and
 * otherwise just rewrites the cooldown text. Close destroys the loaded effect and drops the award
 * list.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class DlgLotteryType : MonoBehaviour
{
    public GameObject    CostNode;
    public UILabel       CostLabel;

    public GameObject    FreeNode;
    public UILabel       FreeTimeLabel;
    
    public GameObject    CoolDownNode;
    public UILabel       CoolTimeLabel;

    public GameObject NoFreeNode;

    public DlgButton     LotteryBtn;
    public DlgGridView AwardView;

    public Transform EffectNode;
    public string EffectPath;

    /// <summary>
    /// Link-operation id passed to LinkOperate when a servant award cell is selected.
    /// </summary>
    public int MINIONLINK = 150;

    UELottery.FUND_TYPE mFundType;
    UELottery.DRAW_TYPE mDrawType;
    UELottery mLotteryMan;
    /// <summary>
    /// Set asynchronously by AddEffectCallback; while it is null, Init requests the effect.
    /// </summary>
    UIEffect mEffect;
    List<LOTTERY_CONFIG.Award> mAwardLst;

    /// <summary>
    /// Free state last shown by Refresh; Tick compares the live state against it to detect a
    /// change.
    /// </summary>
    bool mIsFree = false;

    public void SetLotteryType(UELottery.FUND_TYPE fundType, UELottery.DRAW_TYPE drawType)
    {
        mFundType = fundType;
        mDrawType = drawType;
    }

    public void Init()
    {
        mLotteryMan = UEGlobal.GetLottery();
        
        if(mLotteryMan == null)
        {
            return;
        }
        if (mEffect == null)
        {
            if (EffectNode != null && !string.IsNullOrEmpty(EffectPath))
            {
                UEGlobal.AddUIEffect(EffectPath, EffectNode, AddEffectCallback);
            }
        }
        if(CostLabel != null)
        {
            CostLabel.text = mLotteryMan.GetCost(mFundType, mDrawType).ToString();
        }
        if(AwardView != null)
        {
            // The returned list's size sets how many grid cells are created.
            mAwardLst = mLotteryMan.GetLotteryAwardShow(mFundType, 4);
            AwardView.Init(mAwardLst.Count, OnCreateAwardCell, OnSelectAwardCell);
            
            AwardView.UpdateView();
        }
        if (LotteryBtn != null)
        {
            LotteryBtn.SetOnClickCallback(OnLotteryBtnClick);
        }
        Refresh();
    }

    void OnCreateAwardCell(DlgGridCell cell, int index)
    {
        var item = cell.GetComponent<DlgInventoryItem>();
        if (item != null)
        {
            // Item awards show the item directly by tid. Servant awards look up the SERVANT_CONFIG
            // by tid and show its stone_id item with orange quality forced.
            if(mAwardLst[index].type == (int)LOTTERY_CONFIG.LottertAwardType.ITEM)
            {
                item.SetItem(mAwardLst[index].tid);
            }
            else if (mAwardLst[index].type == (int)LOTTERY_CONFIG.LottertAwardType.SERVANT)
            {
                DATA_TYPE type;
                SERVANT_CONFIG config = UEGlobal.GetDataMan().GetData(mAwardLst[index].tid, ID_SPACE.ID_SPACE_CONFIG, out type) as SERVANT_CONFIG;
                item.SetItem(config.stone_id);
                item.ShowFakeQuality((int)ITEM_CONFIG_QUALITY.QUALITY_ORANGE);
            }
        }
    }

    void OnSelectAwardCell(DlgGridCell cell, int index)
    {
        if (mAwardLst[index].type == (int)LOTTERY_CONFIG.LottertAwardType.ITEM)
        {
            // Items open a hover tip; servants trigger the MINIONLINK link operation with the tid
            // as text.
            UIUtility.ShowIvtrItemHover(mAwardLst[index].tid, DlgEquipHover.From.Other);
        }
        else if (mAwardLst[index].type == (int)LOTTERY_CONFIG.LottertAwardType.SERVANT)
        {
            UEGlobal.GetLinkOperateMan().LinkOperate(MINIONLINK,mAwardLst[index].tid.ToString());
        }
    }

    void OnLotteryBtnClick()
    {
        mLotteryMan.RequestLuckyDraw(mFundType, mDrawType);
    }

    /// <summary>
    /// Chooses the visible nodes. Ten-time draws and fund types without free draws show only the
    /// cost and return early. A free draw available shows the free node with a left/max progress
    /// text and turns on the red point. Otherwise the cost shows alongside a cooldown countdown, or
    /// alongside the no-free node when the cooldown is not positive.
    /// </summary>
    public void Refresh()
    {
        if (mLotteryMan == null)
        {
            return;
        }
        if(mDrawType == UELottery.DRAW_TYPE.TEN_TIME)
        {
            if (CostNode != null)
            {
                CostNode.SetActive(true);
            }
            if (FreeNode != null)
            {
                FreeNode.SetActive(false);
            }
            if (CoolDownNode != null)
            {
                CoolDownNode.SetActive(false);
            }
            if (NoFreeNode != null)
            {
                NoFreeNode.SetActive(false);
            }
            mIsFree = false;
            return;
        }
        if(mLotteryMan.IsFreeLotteryType(mFundType) == false)
        {
            //没有免费时间
            if (CostNode != null)
            {
                CostNode.SetActive(true);
            }
            if (FreeNode != null)
            {
                FreeNode.SetActive(false);
            }
            if (CoolDownNode != null)
            {
                CoolDownNode.SetActive(false);
            }
            if (NoFreeNode != null)
            {
                NoFreeNode.SetActive(false);
            }
            mIsFree = false;
            return;
        }
        if (mLotteryMan.IsFreeNow(mFundType))
        {
            //免费了
            if (FreeNode != null)
            {
                FreeNode.SetActive(true);
            }
            if (FreeTimeLabel != null)
            {
                FreeTimeLabel.text = UIUtility.GetProgressText((int)mLotteryMan.GetFreeLeftTime(mFundType), (int)mLotteryMan.GetMaxFreeTime(mFundType));
            }
            if(CostNode != null)
            {
                CostNode.SetActive(false);
            }
            if(CoolDownNode != null)
            {
                CoolDownNode.SetActive(false);
            }
            if (NoFreeNode != null)
            {
                NoFreeNode.SetActive(false);
            }
            mIsFree = true;
        }
        else
        {
            if (FreeNode != null)
            {
                FreeNode.SetActive(false);
            }
            //免费冷却中
            if(CostNode != null)
            {
                CostNode.SetActive(true);
            }
            // Not free now and no positive cooldown means no countdown to show, so NoFreeNode
            // stands in for CoolDownNode.
            int value = mLotteryMan.GetFreeCoolDownTime(mFundType);
            if(value <= 0)
            {
                if(NoFreeNode != null)
                {
                    NoFreeNode.SetActive(true);
                }
                if(CoolDownNode != null)
                {
                    CoolDownNode.SetActive(false);
                }
            }
            else
            {
                if (CoolDownNode != null)
                {
                    CoolDownNode.SetActive(true);
                }
                if (CoolTimeLabel != null)
                {
                    CoolTimeLabel.text = string.Format(UEGlobal.GetString("LOTTERY_COOL_TIME"), UIUtility.TimeToString(value));
                }
                if(NoFreeNode != null)
                {
                    NoFreeNode.SetActive(false);
                }
            }
            mIsFree = false;
        }
        if(LotteryBtn != null)
        {
            LotteryBtn.ShowRedPoint(mIsFree,DlgButton.RedPointType.Red);
        }
    }

    public void Tick()
    {
        if (mLotteryMan == null)
        {
            return;
        }
        // Only single draws of free-capable fund types can change state over time, so the others
        // are never refreshed here.
        if (mDrawType != UELottery.DRAW_TYPE.TEN_TIME && mLotteryMan.IsFreeLotteryType(mFundType))
        {
            bool value = mLotteryMan.IsFreeNow(mFundType);
            if (mIsFree != value)
            {
                this.Refresh();
            }
            else
            {
                if (mIsFree == false)
                {
                    // While not free, the countdown text is rewritten on each Tick so it keeps
                    // counting down.
                    if (CoolTimeLabel != null)
                    {
                        CoolTimeLabel.text = string.Format(UEGlobal.GetString("LOTTERY_COOL_TIME"), UIUtility.TimeToString(mLotteryMan.GetFreeCoolDownTime(mFundType)));
                    }
                }
            }
        }
    }

    void AddEffectCallback(UIEffect effect)
    {
        mEffect = effect;
    }

    public void Show(bool isShow)
    {
        this.gameObject.SetActive(isShow);
    }
    /// <summary>
    /// Destroys the effect and clears mEffect, so a later Init requests it again.
    /// </summary>
    public void Close()
    {
        if(mEffect != null)
        {
            mEffect.Destory();
            mEffect = null;
        }
        mAwardLst = null;
    }
}
