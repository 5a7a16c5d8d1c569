/*
 * Lets the host tick equipment in the equipment bag and decompose them together. mChecked holds
 * the ticked bag indices. The cell callback draws each bag slot and its tick mark from it, a
 * select toggles the index, and Refresh sums money_decompose of the ticked items into the cost
 * label and enables the button. The click checks money, sends one decompose command with each
 * item's index and template id, then clears the ticks and redraws the grid.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Equipment decompose: tick equipment of the equipment bag and break them into their
/// EQUIPMENT_DECOMPOSE_CONFIG materials.
/// </summary>
public class DlgEquipDecompose : DlgPanel
{
    public DlgSimpleGridView _equipGridView;
    public UILabel _costLabel;
    public DlgButton _decomposeBtn;

    /// <summary>
    /// Holds bag indices, not item ids, so each entry stands for whatever sits in that slot when it
    /// is read.
    /// </summary>
    private List<int> mChecked = new List<int>();

    public override void OnInit()
    {
        base.OnInit();
        _equipGridView.Init(OnCreateEquipCell, OnSelectEquipCell);
        _decomposeBtn.SetOnClickCallback(OnDecomposeClick);
    }

    public override void OnShow()
    {
        base.OnShow();
        mChecked.Clear();
        // a simple grid fills its cells when it is inited
        _equipGridView.Init(OnCreateEquipCell, OnSelectEquipCell);
        Refresh();
    }

    private static UEIvtrEquip GetEquip(int index)
    {
        UEInventory pack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_EQUIP_PACK);
        return pack != null ? pack.GetItem(index, false) as UEIvtrEquip : null;
    }

    private void OnCreateEquipCell(DlgGridCell cell, int index)
    {
        DlgInventoryItem item = cell.GetComponent<DlgInventoryItem>();
        UEIvtrEquip equip = GetEquip(index);
        if (item != null)
        {
            if (equip != null)
                item.SetItem(index, DlgInventoryItem.State.Occupied, equip);
            else
                item.SetItem(index, DlgInventoryItem.State.Empty);
        }
        // Child 0 of the cell is the tick mark, shown exactly when the slot's index is ticked.
        GameObject mark = cell.GetCellComponent<Transform>(0) != null ? cell.GetCellComponent<Transform>(0).gameObject : null;
        if (mark != null)
        {
            mark.SetActive(mChecked.Contains(index));
        }
    }

    // Ticks or unticks an equipment that can be decomposed
    private void OnSelectEquipCell(DlgGridCell cell, int index)
    {
        UEIvtrEquip equip = GetEquip(index);
        // Empty slots, and equipment whose essence has decompose_conf_id 0, cannot be ticked.
        if (equip == null || equip.Essence == null || equip.Essence.decompose_conf_id == 0)
        {
            return;
        }
        if (mChecked.Contains(index))
            mChecked.Remove(index);
        else
            mChecked.Add(index);
        // Redraws only this cell to flip its tick mark, then updates the cost and the button.
        OnCreateEquipCell(cell, index);
        Refresh();
    }

    private long GetCost()
    {
        // Summed in a long: two ticked items with money_decompose 500 and 1200 cost 1700.
        long cost = 0;
        for (int i = 0; i < mChecked.Count; i++)
        {
            UEIvtrEquip equip = GetEquip(mChecked[i]);
            if (equip != null && equip.Essence != null)
            {
                cost += equip.Essence.money_decompose;
            }
        }
        return cost;
    }

    private void Refresh()
    {
        if (_costLabel != null)
            _costLabel.text = GetCost().ToString();
        _decomposeBtn.SetEnable(mChecked.Count > 0, true);
    }

    private void OnDecomposeClick()
    {
        UESession session = UEGlobal.GetSession();
        UEHostTreasure treasure = UEGlobal.GetHostTreasure();
        // The money check uses the same GetCost as the label, so what is shown and what is checked
        // agree.
        if (mChecked.Count == 0 || session == null || treasure == null || !treasure.CheckMoney(GetCost(), true))
        {
            return;
        }
        List<UEGSC2SDecomposeEquip.EQUIP> equips = new List<UEGSC2SDecomposeEquip.EQUIP>();
        for (int i = 0; i < mChecked.Count; i++)
        {
            UEIvtrEquip equip = GetEquip(mChecked[i]);
            // A ticked slot that is now empty is left out of the command.
            if (equip != null)
            {
                UEGSC2SDecomposeEquip.EQUIP e = new UEGSC2SDecomposeEquip.EQUIP();
                e.index = (short)mChecked[i];
                e.tid = equip.Tid;
                equips.Add(e);
            }
        }
        UEGSC2SDecomposeEquip cmd = new UEGSC2SDecomposeEquip();
        cmd.equip_count = (ushort)equips.Count;
        cmd.equips = equips.ToArray();
        session.SendGameData(cmd);
        // Ticks are cleared right after sending, without waiting for a reply.
        mChecked.Clear();
        // a simple grid fills its cells when it is inited
        _equipGridView.Init(OnCreateEquipCell, OnSelectEquipCell);
        Refresh();
    }
}
