/*
 * Lists the host's activated servants in a scroll view, offers five sort tabs, and summons a
 * tapped servant into a fight slot shown by the sibling DlgServantSummonSlot child. UpdateView
 * reloads the list from UEHostServant. It also refreshes the slot child and syncs the sort label
 * and tab with the current sort type, and both tab selection and startup pass through it. Summons
 * and recalls are animated with TweenCell: the cell is shown, faded and moved from the source
 * cell's center to the target cell's center, and the fade's finish callback hides it. Only one
 * flight runs at a time, because PlayTweenCell returns while TweenCell is visible.
 */
using UnityEngine;
using System.Collections.Generic;

public class DlgServantSummon : DlgPanel 
{
    public DlgScrollView AllItemsView;
    public DlgButton FightBtn;
    public DlgContainer SortViewRoot;
    public DlgTabView SortView;
    public UILabel SortTypeLabel;

    public DlgServantCell TweenCell;
    /// <summary>
    /// The fade's finish hides the flying cell, so with these defaults the cell is hidden after 0.2
    /// s even though the move is set to last 1 s.
    /// </summary>
    public float TweenAlphaTime = 0.2f;
    public float TweenPosTime = 1f;

    private string[] mTabNames = null;
    /// <summary>
    /// Snapshot taken by the last UpdateView; cell indexes from AllItemsView index straight into
    /// it, so its count must match the count given to AllItemsView.Init.
    /// </summary>
    private List<UEHostServant.ServantItem> mServantItems = null;

    public override void OnInit()
    {
        base.OnInit();
        if (FightBtn != null)
            FightBtn.SetOnClickCallback(FightBtnOnClick);
        // Tab i gets its label from key SERVANT_SORT_TAB(i+1); the rest of the class maps tab
        // index i to SORT_TYPE value i+1.
        mTabNames = new string[5];
        for (int i=0; i< mTabNames.Length; ++i)
        {
            mTabNames[i] = UEGlobal.GetString("SERVANT_SORT_TAB" + (i + 1));
        }
        if (SortView != null)
        {
            SortView.Init(mTabNames, OnSelectTabSort);
            SortView.UpdateView(-1);
        }
        if(SortViewRoot != null)
            SortViewRoot.Hide();
        UEHostServant hostServant = UEGlobal.GetHostServant();
        if (hostServant == null) return;
        // Sorts the host's list by the current type before the first UpdateView, so the scroll
        // view is first built in that order.
        hostServant.SortItemList(GetCurSortType(),false);
        UpdateView();
        if (TweenCell != null)
            TweenCell.Hide();
    }

    public void UpdateView()
    {
        UEHostServant hostServant = UEGlobal.GetHostServant();
        if (hostServant == null) return;
        mServantItems = hostServant.GetActivedServants();
        if (mServantItems != null)
        {
            if (AllItemsView != null)
            {
                // Cells are created through OnCreateItemCell, which reads mServantItems[index],
                // and taps go to OnSelectItemCell.
                AllItemsView.Init(mServantItems.Count, OnCreateItemCell, OnSelectItemCell);
                AllItemsView.UpdateView(-1);
            }
        }
        DlgServantSummonSlot summonSlot = GetDialog<DlgServantSummonSlot>();
        if (summonSlot != null)
        {
            summonSlot.UpdateView();
        }

        if (SortTypeLabel != null)
        {            
            // Converts the 1-based sort type to a 0-based tab index, so type value 3 shows
            // mTabNames[2]; an out-of-range value leaves the label as it was.
            int sortType = ((int)GetCurSortType()) - 1;
            if(mTabNames != null && sortType >= 0 && sortType < mTabNames.Length)
                SortTypeLabel.text = mTabNames[sortType];
        }
               
        if(SortView != null)
            SortView.SelectCell((int)GetCurSortType() - 1, false);
    }

    /// <summary>
    /// Returns SORT_BY_STAR when there is no host servant or the stored type is 0 or SORT_NULL, so
    /// the label and tab lookups get a real sort type.
    /// </summary>
    UEServantDef.SORT_TYPE GetCurSortType()
    {
        UEHostServant hostServant = UEGlobal.GetHostServant();
        if (hostServant == null) return UEServantDef.SORT_TYPE.SORT_BY_STAR;
        if (hostServant.CurSortType == 0 || hostServant.CurSortType == UEServantDef.SORT_TYPE.SORT_NULL)
            return UEServantDef.SORT_TYPE.SORT_BY_STAR;
        return hostServant.CurSortType;
    }

    void OnSelectTabSort(DlgGridCell cell, int index)
    {
        UEHostServant hostServant = UEGlobal.GetHostServant();
        if (hostServant == null) return;
        // Tab 0 becomes SORT_TYPE value 1. The chosen type goes to AutoSummonServant, and
        // UpdateView then rebuilds the list, the slots and the tab state.
        UEServantDef.SORT_TYPE sortType = (UEServantDef.SORT_TYPE)(index + 1);
        hostServant.AutoSummonServant(sortType);
        UpdateView();
    }

    void OnCreateItemCell(DlgGridCell cell, int index)
    {
        DlgServantCollectionCell collectionCell = cell as DlgServantCollectionCell;
        if (collectionCell != null)
        {
            collectionCell.Init(mServantItems[index]);
            // Each list cell is drawn with the summon marker; whether a tap really summons is
            // decided later by CanSummon.
            collectionCell.ShowCanSummon(true);
        }
    }
    void OnSelectItemCell(DlgGridCell cell, int index)
    {
        UEHostServant hostServant = UEGlobal.GetHostServant();
        if (hostServant == null) return;
        DlgServantCollectionCell collectionCell = cell as DlgServantCollectionCell;
        if (collectionCell != null && collectionCell.Item != null && collectionCell.Item.BaseConf != null)
        {
            // Proceeds only when the cell allows summoning and the cool time with id 8 exists and
            // has reached 0; otherwise the tap does nothing. After the request, the flying cell
            // goes from this list index to the slot returned by GetFreeSummonSlot.
            if (collectionCell.CanSummon())
            {
                UEHostCoolTime coolTimeMan = UEGlobal.GetCoolTimeMan();
                if (coolTimeMan == null)
                    return;
                UEHostCoolTime.CoolTime coolTime = coolTimeMan.GetCoolTime(8);
                if (coolTime == null || coolTime.CurTime > 0)
                    return;
                hostServant.RequestSummonServant(collectionCell.Item.BaseConf.id);
                PlayTweenCell(index, hostServant.GetFreeSummonSlot(), true);
            }
        }
    }

    void FightBtnOnClick()
    {
        if (AllItemsView != null)
        {
            // Plays the opening tween only when the options become visible; hiding is immediate.
            SortViewRoot.ToggleShow();
            if (SortViewRoot.IsShow())
                UEUITools.PlayTween(SortViewRoot.gameObject, 1,true,false);
        }
    }

    public void PlayTweenCell(int fromIndex, int toIndex, bool isSummon)
    {
        if (TweenCell != null && TweenCell.IsShow())
            return;
        DlgServantSummonSlot summonSlot = GetDialog<DlgServantSummonSlot>();
        if (AllItemsView == null || summonSlot == null || summonSlot.ServantFightView == null)
            return;
        DlgServantCell fromCell, toCell;
        // A summon flies from the list to a fight slot and a recall flies from a fight slot back
        // to the list, so each index is looked up in the view that matches its direction.
        if (isSummon)
        {
            fromCell = AllItemsView.GetCell(fromIndex) as DlgServantCell;
            toCell = summonSlot.ServantFightView.GetCell(toIndex) as DlgServantCell;
        }
        else
        {
            toCell = AllItemsView.GetCell(toIndex) as DlgServantCell;
            fromCell = summonSlot.ServantFightView.GetCell(fromIndex) as DlgServantCell;
        }
        if (fromCell == null || toCell == null)
            return;

        if (TweenCell != null)
        {
            // The flying cell copies the source cell's item, so it shows the servant being moved.
            TweenCell.Init(fromCell.Item);
            TweenCell.Show();
            StartToChange(TweenCell.transform, fromCell.GetCenterPos(), toCell.GetCenterPos());
        }
    }

    /// <summary>
    /// Both tweens run on the same transform. GetOrAddComponent reuses the components on later
    /// calls, and each one is reset and reconfigured before it starts.
    /// </summary>
    public void StartToChange(Transform trans, Vector3 from, Vector3 to)
    {
        // start to change alpha
        UIChangeAlpha chAlpha = UEMonoTools.GetOrAddComponent<UIChangeAlpha>(trans.gameObject);
        chAlpha.Reset();
        chAlpha.target = trans;
        chAlpha.totalTime = TweenAlphaTime;
        chAlpha.delay = 0;
        chAlpha.changeDirection = UIChangePosition.ChangeDirection.Reverse;
        // The finish message is sent by name to this GameObject, so this string must match the
        // method OnChangeStoped.
        chAlpha.eventReceiver = gameObject;
        chAlpha.callWhenFinished = "OnChangeStoped";
        chAlpha.StartToChange();
        // start to change position
        UIChangePosition chPos = UEMonoTools.GetOrAddComponent<UIChangePosition>(trans.gameObject);
        chPos.Reset();
        chPos.isLocal = false;
        chPos.fromPostion = from;
        chPos.toPostion = to;
        chPos.target = trans;
        chPos.totalTime = TweenPosTime;
        chPos.delay = 0;
        chPos.changeDirection = UIChangePosition.ChangeDirection.Forward;
        chPos.StartToChange();
    }

    /// <summary>
    /// Linear search over the built list cells for the one whose item has this id; returns null
    /// when nothing matches or there is no list view.
    /// </summary>
    public override DlgCellBase GetCellByID(uint id)
    {
        if (AllItemsView != null)
        {
            List<DlgGridCell> cells = AllItemsView.GetCellList();
            for (int i = 0; i < cells.Count; ++i)
            {
                if (cells[i] != null)
                {
                    DlgServantCollectionCell cell = cells[i] as DlgServantCollectionCell;
                    if (cell != null && cell.Item != null && cell.Item.GetID() == id)
                        return cell;
                }
            }
        }
        return null;
    }

    void OnChangeStoped()
    {
        if (TweenCell != null)
            TweenCell.Hide();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Drops this panel's reference to the list snapshot.
        if (mServantItems != null)
            mServantItems = null;
    }
}
