/*
 * Lists the league altars as item cells and shows the chosen altar's offering, with buttons to
 * offer it or to ask the league for help. Refresh copies the altars from the sacrifice manager
 * into mAltars and rebuilds the grid. The grid's create and select callbacks read that list by
 * index, and ShowSelected sets the label and the buttons from the entry at mSelected. Both click
 * handlers send the selected altar's altarId to the manager. Showing the panel clears the
 * sacrifice red point before refreshing.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Offerings at the league altars (UESacrificeMan): each altar's offering (item and count) and
/// state; the chosen one can be offered, or the league asked for help with it.
/// </summary>
public class DlgLeagueSacrifice : DlgPanel
{
    public DlgGridView AltarView;
    public UILabel DescLabel;
    public DlgButton SacrificeBtn;
    public DlgButton HelpBtn;

    /// <summary>
    /// Snapshot of the manager's altars taken in dictionary value order; grid indexes and mSelected
    /// point into it.
    /// </summary>
    private List<UESacrificeMan.AltarInfo> mAltars = new List<UESacrificeMan.AltarInfo>();
    /// <summary>
    /// Survives refreshes, so the same position stays chosen when the panel is shown again.
    /// </summary>
    private int mSelected = 0;

    /// <summary>
    /// Each button is wired only when it is assigned in the prefab.
    /// </summary>
    public override void OnPostInit()
    {
        base.OnPostInit();
        if (SacrificeBtn != null)
        {
            SacrificeBtn.SetOnClickCallback(OnSacrificeClick);
        }
        if (HelpBtn != null)
        {
            HelpBtn.SetOnClickCallback(OnHelpClick);
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        // Opening the panel counts as seeing the new offerings, so the Sacrifice red point is
        // turned off.
        if (UEGlobal.GetRedPointMan() != null)
        {
            UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.Sacrifice, false);
        }
        Refresh();
    }

    public void Refresh()
    {
        mAltars.Clear();
        UESacrificeMan man = UEGlobal.GetSacrificeMan();
        if (man != null)
        {
            mAltars.AddRange(man.GetAltars().Values);
        }
        if (AltarView != null)
        {
            AltarView.Init(mAltars.Count, OnCreateAltar, OnSelectAltar);
            // A kept selection past the end of a shorter list becomes -1, so no cell is
            // highlighted; with 3 altars and mSelected 5, for example, the view gets -1.
            AltarView.UpdateView(mSelected < mAltars.Count ? mSelected : -1);
        }
        ShowSelected();
    }

    void OnCreateAltar(DlgGridCell cell, int index)
    {
        DlgAwardCell award = cell as DlgAwardCell;
        // An index past the list, or an altar whose sacrificeId has no config, leaves the cell
        // unfilled.
        SACRIFICE_CONFIG config = index < mAltars.Count ? UESacrificeMan.GetSacrificeConfig(mAltars[index].sacrificeId) : null;
        if (award != null && config != null)
        {
            award.InitAward(AwardType.Item, config.info.ItemCount, (uint)config.info.ItemId);
        }
    }

    void OnSelectAltar(DlgGridCell cell, int index)
    {
        mSelected = index;
        ShowSelected();
    }

    void ShowSelected()
    {
        // An out-of-range mSelected gives no altar, which blanks the label and hides both buttons.
        UESacrificeMan.AltarInfo info = mSelected >= 0 && mSelected < mAltars.Count ? mAltars[mSelected] : null;
        SACRIFICE_CONFIG config = info != null ? UESacrificeMan.GetSacrificeConfig(info.sacrificeId) : null;
        if (DescLabel != null)
        {
            // For example, item count 10 shows the item's name followed by " x10".
            DescLabel.text = config != null ? UEDataUtil.GetItemName((uint)config.info.ItemId) + " x" + config.info.ItemCount : string.Empty;
        }
        if (SacrificeBtn != null)
        {
            // A finished altar can no longer be offered.
            SacrificeBtn.Show(info != null && !info.done);
        }
        if (HelpBtn != null)
        {
            // Help can be asked only once per unfinished altar; it hides after helpReleased is
            // set.
            HelpBtn.Show(info != null && !info.done && !info.helpReleased);
        }
    }

    void OnSacrificeClick()
    {
        if (mSelected >= 0 && mSelected < mAltars.Count && UEGlobal.GetSacrificeMan() != null)
        {
            UEGlobal.GetSacrificeMan().Sacrifice(mAltars[mSelected].altarId);
        }
    }

    void OnHelpClick()
    {
        if (mSelected >= 0 && mSelected < mAltars.Count && UEGlobal.GetSacrificeMan() != null)
        {
            UEGlobal.GetSacrificeMan().ReleaseHelp(mAltars[mSelected].altarId);
            // ShowSelected reads the same AltarInfo object held in mAltars, so the help button
            // hides only once its helpReleased flag has changed.
            ShowSelected();
        }
    }
}
