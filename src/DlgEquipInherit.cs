/*
 * Pairs a worn equipment slot (main) with an equipment bag slot (assist) and sends a merge command
 * for them. The two grids store the picked indices in mMainIndex and mAssistIndex. Refresh reads
 * both items back from their packs to fill the names and enable the button. InheritBack, called
 * with the result, shows a success notice and drops the assist pick because that item was used up.
 * When the panel is visible, it also re-inits both grids.
 */
using UnityEngine;

/// <summary>
/// Equipment inherit: a worn equipment takes over the reinforce of an equipment of the bag, which
/// is used up.
/// </summary>
public class DlgEquipInherit : DlgPanel
{
    public DlgSimpleGridView _equipGridView;    // worn
    public DlgSimpleGridView _assistGridView;   // the equipment bag
    public UILabel _mainNameLabel;
    public UILabel _assistNameLabel;
    public DlgButton _inheritBtn;

    /// <summary>
    /// Indices into the worn equipment and into the equipment bag; -1 before any pick.
    /// </summary>
    private int mMainIndex = -1;
    private int mAssistIndex = -1;

    public override void OnInit()
    {
        base.OnInit();
        _equipGridView.Init(OnCreateEquipCell, OnSelectEquipCell);
        _assistGridView.Init(OnCreateAssistCell, OnSelectAssistCell);
        _inheritBtn.SetOnClickCallback(OnInheritClick);
    }

    public override void OnShow()
    {
        base.OnShow();
        // Reopening keeps the last main pick, or the first slot on the first show, while the
        // assist grid starts with no pick.
        _equipGridView.UpdateView(mMainIndex >= 0 ? mMainIndex : 0);
        _assistGridView.UpdateView(-1);
    }

    private static UEIvtrEquip GetEquip(IVTR_TYPE pack, int index)
    {
        UEInventory inv = UEGlobal.GetHostPack(pack);
        return inv != null ? inv.GetItem(index, false) as UEIvtrEquip : null;
    }

    private static void SetCell(DlgGridCell cell, int index, UEIvtrItem equip)
    {
        DlgInventoryItem item = cell.GetComponent<DlgInventoryItem>();
        if (item != null)
        {
            if (equip != null)
                item.SetItem(index, DlgInventoryItem.State.Occupied, equip);
            else
                item.SetItem(index, DlgInventoryItem.State.Empty);
        }
    }

    private void OnCreateEquipCell(DlgGridCell cell, int index)
    {
        SetCell(cell, index, GetEquip(IVTR_TYPE.IVTR_EQUIPMENT, index));
    }

    private void OnCreateAssistCell(DlgGridCell cell, int index)
    {
        SetCell(cell, index, GetEquip(IVTR_TYPE.IVTR_EQUIP_PACK, index));
    }

    private void OnSelectEquipCell(DlgGridCell cell, int index)
    {
        mMainIndex = index;
        Refresh();
    }

    private void OnSelectAssistCell(DlgGridCell cell, int index)
    {
        mAssistIndex = index;
        Refresh();
    }

    private void Refresh()
    {
        UEIvtrEquip main = GetEquip(IVTR_TYPE.IVTR_EQUIPMENT, mMainIndex);
        UEIvtrEquip assist = GetEquip(IVTR_TYPE.IVTR_EQUIP_PACK, mAssistIndex);
        if (_mainNameLabel != null)
            _mainNameLabel.text = main != null ? main.GetNameWithColor() : string.Empty;
        if (_assistNameLabel != null)
            _assistNameLabel.text = assist != null ? assist.GetNameWithColor() : string.Empty;
        // Only the same slot's equipment with more reinforce is worth passing on
        bool can = main != null && assist != null && main.EquipMask == assist.EquipMask
            && assist.EquipProp.reinforceLv > main.EquipProp.reinforceLv;
        _inheritBtn.SetEnable(can, true);
    }

    private void OnInheritClick()
    {
        // Both items are read again from their packs at click time, so a slot emptied since the
        // pick stops the send.
        UEIvtrEquip main = GetEquip(IVTR_TYPE.IVTR_EQUIPMENT, mMainIndex);
        UEIvtrEquip assist = GetEquip(IVTR_TYPE.IVTR_EQUIP_PACK, mAssistIndex);
        UESession session = UEGlobal.GetSession();
        if (main == null || assist == null || session == null)
        {
            return;
        }
        UEGSC2SMergeEquip cmd = new UEGSC2SMergeEquip();
        cmd.equip_index = (short)mMainIndex;
        cmd.equip_id = main.Tid;
        cmd.material_index = (short)mAssistIndex;
        cmd.material_id = assist.Tid;
        // slot names the pack of the material, the equipment bag.
        cmd.slot = (byte)IVTR_TYPE.IVTR_EQUIP_PACK;
        session.SendGameData(cmd);
    }

    // The inherit of main from assist is done
    public void InheritBack(int mainIndex, int assistIndex)
    {
        UEGlobal.ShowNotify(UEGlobal.GetString("EQUIP_INHERIT_SUCCESS"), DlgTipMan.MessageType.SUCCES, false);
        // The assist item is used up, so its pick is dropped; the main pick stays.
        mAssistIndex = -1;
        if (IsShow())
        {
            // a simple grid fills its cells when it is inited
            _equipGridView.Init(OnCreateEquipCell, OnSelectEquipCell);
            _assistGridView.Init(OnCreateAssistCell, OnSelectAssistCell);
            Refresh();
        }
    }
}
