/*
 * Lists one gift per VIP level and scrolls to the first gift not yet received. UpDateUI builds two
 * lists indexed by cell, where cell n describes level n + 1 because level 0 is skipped. It then
 * initialises the scroll view, whose callback OnCreateScrollCell reads those lists. The scroll
 * target is only recorded there, and Tick performs the scroll once.
 */
using System.Collections.Generic;
using UnityEngine;

public class DlgVIPGift : DlgPanel
{
    public enum CellState
    {
        State_Todo = 0,
        State_Buy = 1,
        State_Done = 2
    }

    public DlgScrollView ScrollView;
    private UEHostVip mVip;
    private List<int> mGiftID = new List<int>();
    private List<DlgVIPGift.CellState> mGiftState = new List<DlgVIPGift.CellState>();
    private int mScrollToIndex;

    public override void OnInit()
    {
        base.OnInit();
        this.UpDateUI();
    }

    public void UpDateUI()
    {
        if (UEGlobal.GetHostUser() == null)
        {
            return;
        }
        this.mVip = UEGlobal.GetHostUser().VipInfo;
        if (this.mVip == null)
        {
            return;
        }
        VIP_CONFIG vipConfig = UEDataUtil.GetVipConfig();
        if (vipConfig == null)
        {
            return;
        }
        this.mGiftState.Clear();
        for (int i = 1; i < vipConfig.level_conf.Length; i++)
        {
            if ((this.mVip.VipGiftReceived & 1 << i) > 0)
            {
                this.mGiftState.Add(DlgVIPGift.CellState.State_Done);
            }
            else if (i > this.mVip.VipLevel)
            {
                this.mGiftState.Add(DlgVIPGift.CellState.State_Todo);
            }
            else
            {
                this.mGiftState.Add(DlgVIPGift.CellState.State_Buy);
            }
        }
        this.mGiftID.Clear();
        for (int i = 1; i < vipConfig.level_conf.Length; i++)
        {
            this.mGiftID.Add(vipConfig.level_conf[i].award_content_id);
        }
        if (this.ScrollView != null)
        {
            this.ScrollView.Clear();
            // Below VIP level 15 the list has 15 cells; from 15 up it has one cell per configured
            // level except level 0.
            if (mVip.VipLevel < 15)
            {
                this.ScrollView.Init(15, new DlgGridViewBase.DelegateCellEvent(this.OnCreateScrollCell), null);
            }
            else
            {
                this.ScrollView.Init(vipConfig.level_conf.Length - 1, new DlgGridViewBase.DelegateCellEvent(this.OnCreateScrollCell), null);
            }
            this.ScrollView.UpdateView(-1);
            // GetIndexForBuy returns a level, so subtracting one gives its cell; a result of -1
            // queues no scroll.
            if (GetIndexForBuy() > 0)
            {
                this.mScrollToIndex = GetIndexForBuy() - 1;
                this.ScrollView._scrollTo = true;
            }
        }
    }

    public void OnCreateScrollCell(DlgGridCell item, int index)
    {
        DlgVipGiftCell component = item.GetComponent<DlgVipGiftCell>();
        if (component != null)
        {
            component.Init(this.mGiftID[index], index, this.mGiftState[index]);
        }
    }

    /// <summary>
    /// Returns the lowest level from 1 whose received bit is clear, or -1 when data is missing or
    /// every level is received; it also refreshes mVip.
    /// </summary>
    private int GetIndexForBuy()
    {
        int index = -1;
        VIP_CONFIG vipConfig = UEDataUtil.GetVipConfig();
        if (vipConfig == null)
        {
            return index;
        }
        if (UEGlobal.GetHostUser() == null)
        {
            return index;
        }
        this.mVip = UEGlobal.GetHostUser().VipInfo;
        if (this.mVip == null)
        {
            return index;
        }
        for (int i = 1; i < vipConfig.level_conf.Length; i++)
        {
            if ((this.mVip.VipGiftReceived & 1 << i) == 0)
            {
                index = i;
                break;
            }
        }
        return index;
    }

    protected override void Tick()
    {
        base.Tick();
        if (this.ScrollView != null && this.ScrollView._scrollTo)
        {
            this.ScrollView.ScrollToCell(this.mScrollToIndex, false);
            this.ScrollView._scrollTo = false;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        this.mGiftID = null;
        this.mGiftState = null;
    }
}
