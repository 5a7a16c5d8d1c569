/*
 * Lists every servant the host has and shows the owned count against the total. The scroll view's
 * cell callback fills each collection cell from UEHostServant.LstServantItem by index, and
 * selecting a cell opens DlgServantInfo for that servant. The list is read again in each callback
 * rather than cached.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every servant of the collection, owned ones first lit; picking one shows it.
/// </summary>
public class DlgServantCollection : DlgPanel
{
    public DlgScrollView AllItemsView;
    public UILabel _countLabel;

    public override void OnShow()
    {
        base.OnShow();
        UEHostServant hostServant = UEGlobal.GetHostServant();
        // With no servant data the view is built with zero cells.
        int count = hostServant != null ? hostServant.LstServantItem.Count : 0;
        AllItemsView.Init(count, OnCreateCell, OnSelectCell);
        // -1 passes no selected index.
        AllItemsView.UpdateView(-1);
        if (_countLabel != null && hostServant != null)
            _countLabel.text = UIUtility.GetProgressText(hostServant.GetActivedServants().Count, count);
    }

    private void OnCreateCell(DlgGridCell cell, int index)
    {
        UEHostServant hostServant = UEGlobal.GetHostServant();
        DlgServantCollectionCell collectionCell = cell as DlgServantCollectionCell;
        if (collectionCell != null && hostServant != null && index < hostServant.LstServantItem.Count)
        {
            collectionCell.Init(hostServant.LstServantItem[index]);
            // The summon marker is always hidden in this view.
            collectionCell.ShowCanSummon(false);
        }
    }

    private void OnSelectCell(DlgGridCell cell, int index)
    {
        UEHostServant hostServant = UEGlobal.GetHostServant();
        // Ignores indexes beyond the current list, which can shrink after the view was built.
        if (hostServant == null || index >= hostServant.LstServantItem.Count)
        {
            return;
        }
        DlgServantInfo dlg = UEGlobal.GetUIMan().OpenDialog<DlgServantInfo>(false);
        if (dlg != null)
        {
            dlg.UpdateView(hostServant.LstServantItem[index]);
        }
    }
}
