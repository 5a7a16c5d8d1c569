/*
 * Shows the host's equipment inventory in a grid and tracks one selected item by inventory type
 * and slot, in protected fields that subclasses can read. OnPostInit binds the grid to the
 * equipment pack. Cell creation and UpdateItemCell both fill cells through SetItemCellInfo.
 * Clicking a different slot stores that item and calls the virtual SelectItem, which updates the
 * name label and preview. The inventory button opens a hover for the selected item.
 */
using UnityEngine;

public class DlgEquipmentPanel : DlgPanel
{
    public DlgSimpleGridView EquipView;

    public DlgInventoryItem SelectInventoryItem;
    public DlgButton InventoryBtn;
    public UILabel SelectNameLabel;

    protected UEIvtrEquip mSelectItem;
    private UEInventory mPack;

    /// <summary>
    /// The selection starts invalid, so the first click on any slot counts as a change.
    /// </summary>
    protected IVTR_TYPE mSelectIvtrType = IVTR_TYPE.IVTR_INVALID;
    protected int mSelectSlot = -1;
    

    public override void OnPostInit()
    {
        base.OnPostInit();
        mPack = UEGlobal.GetHostEquipment();
        if (EquipView != null)
        {
            EquipView.Init(OnCreateItemCell, OnClickItemCell);
            EquipView.UpdateView(0);
        }
        InventoryBtn.SetOnClickCallback(InventoryBtnOnClick);
    }


    private void OnCreateItemCell(DlgGridCell cell, int index)
    {
        DlgInventoryItem item = cell.GetComponent<DlgInventoryItem>();
        SetItemCellInfo(item, index);
    }

    protected void SetItemCellInfo(DlgInventoryItem itemCell, int index)
    {
        // A missing pack or an empty slot both give the Empty state.
        UEIvtrItem itemBase = mPack == null ? null : mPack.GetItem(index, false);

        if (itemCell != null)
        {
            if (itemBase == null)
            {
                itemCell.SetItem(index, DlgInventoryItem.State.Empty, null);
            }
            else
            {
                itemCell.SetItem(index, DlgInventoryItem.State.Occupied, itemBase);
            }
        }
    }

    private void OnClickItemCell(DlgGridCell item, int index)
    {
        // Clicking the slot that is already selected does nothing. Any other slot, or a current
        // selection of another inventory type, is replaced.
        if ( mSelectIvtrType != IVTR_TYPE.IVTR_EQUIPMENT || mSelectSlot != index )
        {
            mSelectIvtrType = IVTR_TYPE.IVTR_EQUIPMENT;
            mSelectSlot = index;
            // An item in the slot that is not a UEIvtrEquip is stored as null by the as-cast, and
            // SelectItem then clears the name and preview.
            mSelectItem = (mPack == null ? null : mPack.GetItem(index, false)) as UEIvtrEquip;
            SelectItem();
        }
    }

    public void UpdateItemCell( int slot = -1 )
    {
        if (mPack == null || EquipView == null) return;

        // -1 refreshes every cell; any other value refreshes only that slot.
        if (slot == -1)
        {
            for (int i = 0; i < EquipView.GetCellCount(); i++)
            {
                DlgGridCell cellItem = EquipView.GetCell(i);
                if (cellItem != null)
                {
                    DlgInventoryItem item = cellItem.GetComponent<DlgInventoryItem>();
                    SetItemCellInfo(item, i);
                }
            }
        }
        else
        {
            DlgGridCell cellItem = EquipView.GetCell(slot);
            if (cellItem != null)
            {
                DlgInventoryItem item = cellItem.GetComponent<DlgInventoryItem>();
                SetItemCellInfo(item, slot);
            }
        }
    }

    public virtual void SelectItem()
    {
        // When the current selection is not of type IVTR_EQUIPMENT, the grid's UnSelectCell is
        // called with -1.
        if (mSelectIvtrType != IVTR_TYPE.IVTR_EQUIPMENT && EquipView != null)
        {
            EquipView.UnSelectCell(-1);
        }

        if (SelectNameLabel != null)
        {
            if (mSelectItem != null)
            {
                SelectNameLabel.text = mSelectItem.GetNameWithColor();
            }
            else
            {
                SelectNameLabel.text = string.Empty;
            }
        }

        if (SelectInventoryItem != null)
        {
            SelectInventoryItem.SetItem(mSelectItem, -1);
        }
    }

    private void InventoryBtnOnClick()
    {
        if (mSelectItem != null)
        {
            UIUtility.ShowIvtrItemHover(mSelectItem,
                DlgEquipHover.From.Other,
                EQUIPMENT_SLOT.INVALID,
                -1);
        }
    }
}
