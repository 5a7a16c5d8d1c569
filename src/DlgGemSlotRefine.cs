/*
 * Tracks a chosen worn equipment and a chosen socket on it, and refines that socket for the
 * equipment's refine_slot_money. Picking an equipment resets the socket choice, so the refine
 * button stays disabled until a socket within the slot count is picked. The click checks money,
 * then sends a refine request flagged for sockets. RefineResult shows a notice and refreshes the
 * name, cost and sockets.
 */
using UnityEngine;
using UEGCMD;

/// <summary>
/// Gem socket refine: pick a worn equipment and one of its sockets and refine the socket.
/// </summary>
public class DlgGemSlotRefine : DlgPanel
{
    // Flag of UEGSC2SRefineEquip for a socket, apart from an attribute line (0)
    private const byte REFINE_GEM_SLOT = 1;

    public DlgSimpleGridView _equipGridView;
    public DlgSimpleGridView _slotGridView;
    public UILabel _nameLabel;
    public UILabel _costLabel;
    public DlgButton _refineBtn;

    private int mEquipIndex = -1;
    /// <summary>
    /// -1 means no socket is chosen; this value drives the refine button's enabled state.
    /// </summary>
    private int mSlot = -1;

    public override void OnInit()
    {
        base.OnInit();
        _equipGridView.Init(OnCreateEquipCell, OnSelectEquipCell);
        // Both grids are set up once here, and Refresh later only redraws the socket view.
        _slotGridView.Init(OnCreateSlotCell, OnSelectSlotCell);
        _refineBtn.SetOnClickCallback(OnRefineClick);
    }

    public override void OnShow()
    {
        base.OnShow();
        _equipGridView.UpdateView(mEquipIndex >= 0 ? mEquipIndex : 0);
    }

    private UEIvtrEquip GetEquip()
    {
        UEInventory worn = UEGlobal.GetHostEquipment();
        return worn != null ? worn.GetItem(mEquipIndex, false) as UEIvtrEquip : null;
    }

    private void OnCreateEquipCell(DlgGridCell cell, int index)
    {
        DlgInventoryItem item = cell.GetComponent<DlgInventoryItem>();
        UEInventory worn = UEGlobal.GetHostEquipment();
        UEIvtrItem equip = worn != null ? worn.GetItem(index, false) : null;
        if (item != null)
        {
            if (equip != null)
                item.SetItem(index, DlgInventoryItem.State.Occupied, equip);
            else
                item.SetItem(index, DlgInventoryItem.State.Empty);
        }
    }

    private void OnSelectEquipCell(DlgGridCell cell, int index)
    {
        mEquipIndex = index;
        // The old socket index may not exist on the new equipment, so it is cleared.
        mSlot = -1;
        Refresh();
    }

    private void OnCreateSlotCell(DlgGridCell cell, int index)
    {
        UEIvtrEquip equip = GetEquip();
        DlgInventoryItem item = cell.GetComponent<DlgInventoryItem>();
        if (item == null)
        {
            return;
        }
        // Sockets past the equipment's slot count are shown locked, and so are all of them when no
        // equipment is chosen.
        if (equip == null || index >= equip.GetSlotNum())
        {
            item.SetItem(index, DlgInventoryItem.State.Locked);
            return;
        }
        uint gem = index < equip.Gems.Count ? equip.Gems[index] : 0;
        if (gem != 0)
            item.SetItem(index, DlgInventoryItem.State.Occupied, UEDataUtil.GetIvrtInfo(gem));
        else
            item.SetItem(index, DlgInventoryItem.State.Empty);
    }

    private void OnSelectSlotCell(DlgGridCell cell, int index)
    {
        UEIvtrEquip equip = GetEquip();
        // Any socket under the slot count may be chosen, whether it is empty or holds a gem.
        mSlot = equip != null && index < equip.GetSlotNum() ? index : -1;
        _refineBtn.SetEnable(mSlot >= 0, true);
    }

    private void Refresh()
    {
        UEIvtrEquip equip = GetEquip();
        if (_nameLabel != null)
            _nameLabel.text = equip != null ? equip.GetNameWithColor() : string.Empty;
        if (_costLabel != null)
            _costLabel.text = equip != null && equip.Essence != null ? equip.Essence.refine_slot_money.ToString() : string.Empty;
        _slotGridView.UpdateView(-1);
        _refineBtn.SetEnable(mSlot >= 0, true);
    }

    private void OnRefineClick()
    {
        UEIvtrEquip equip = GetEquip();
        UESession session = UEGlobal.GetSession();
        UEHostTreasure treasure = UEGlobal.GetHostTreasure();
        if (equip == null || mSlot < 0 || session == null || equip.Essence == null)
        {
            return;
        }
        // CheckMoney runs only after the other checks pass, so it is not called when nothing is
        // chosen.
        if (treasure == null || !treasure.CheckMoney(equip.Essence.refine_slot_money, true))
        {
            return;
        }
        UEGSC2SRefineEquip cmd = new UEGSC2SRefineEquip();
        // Indexes are narrowed to the command's field types: the equipment index to ushort and the
        // socket to byte.
        cmd.packType = (sbyte)IVTR_TYPE.IVTR_EQUIPMENT;
        cmd.index = (ushort)mEquipIndex;
        cmd.refineIndex = (byte)mSlot;
        cmd.flag = REFINE_GEM_SLOT;
        session.SendGameData(cmd);
    }

    public void RefineResult(UEGSS2CRefineResult cmd)
    {
        UEGlobal.ShowNotify(UEGlobal.GetString("GEM_SLOT_REFINE_SUCCESS"), DlgTipMan.MessageType.SUCCES, false);
        // Refresh keeps mSlot, so the same socket can be refined again right away.
        Refresh();
    }
}
