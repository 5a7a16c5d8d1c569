/*
 * Lists the host's active servants in a scroll view and refreshes the summon slot panel when
 * shown. mItems is taken from UEHostServant.GetActivedServants on each show, and the cell and
 * select callbacks index into it. Selecting a servant opens DlgServantInfo for it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's servants: the owned ones and the summon slots; picking a servant shows it.
/// </summary>
public class DlgServantMain : DlgPanel
{
    public DlgScrollView ServantView;

    private List<UEHostServant.ServantItem> mItems = new List<UEHostServant.ServantItem>();

    public override void OnShow()
    {
        base.OnShow();
        UEHostServant hostServant = UEGlobal.GetHostServant();
        // Without servant data an empty list is used, so the view is built with zero cells.
        mItems = hostServant != null ? hostServant.GetActivedServants() : new List<UEHostServant.ServantItem>();
        ServantView.Init(mItems.Count, OnCreateCell, OnSelectCell);
        ServantView.UpdateView(-1);
        // The summon slot dialog is redrawn together with this list.
        DlgServantSummonSlot slot = GetDialog<DlgServantSummonSlot>();
        if (slot != null)
        {
            slot.UpdateView();
        }
    }

    private void OnCreateCell(DlgGridCell cell, int index)
    {
        DlgServantCell servantCell = cell as DlgServantCell;
        if (servantCell != null && index < mItems.Count)
        {
            servantCell.Init(mItems[index]);
        }
    }

    private void OnSelectCell(DlgGridCell cell, int index)
    {
        // Ignores an index beyond the list taken at the last show.
        if (index >= mItems.Count)
        {
            return;
        }
        DlgServantInfo dlg = UEGlobal.GetUIMan().OpenDialog<DlgServantInfo>(false);
        if (dlg != null)
        {
            dlg.UpdateView(mItems[index]);
        }
    }
}
