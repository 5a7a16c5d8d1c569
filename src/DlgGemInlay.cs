/*
 * Keeps one chosen worn equipment index and, on each Refresh, rebuilds two dependent grids from
 * it: its sockets, and the normal-bag gems whose mask overlaps the equipment's. Selecting a filled
 * socket sends an unlay request, and selecting a gem sends an inlay request for the first empty
 * socket. Nothing changes locally on click. The server results arrive through InlayResult and
 * UnlayResult, which refresh only when they concern the equipment still shown.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gem inlay: pick a worn equipment, see its sockets and the bag's gems that fit it; a gem goes
/// into the first empty socket, a socket's gem comes out back to the bag.
/// </summary>
public class DlgGemInlay : DlgPanel
{
    public DlgSimpleGridView _equipGridView;    // the worn equipment
    public DlgSimpleGridView _slotGridView;     // the chosen equipment's sockets
    public DlgSimpleGridView _gemGridView;      // gems of the bag that fit
    public UILabel _nameLabel;
    public GameObject _noEquipTip;

    /// <summary>
    /// Index into the worn equipment; it is -1 until a cell is selected, and OnShow falls back to
    /// cell 0 for the view.
    /// </summary>
    private int mEquipIndex = -1;
    /// <summary>
    /// Grid cell n of the gem view shows bag slot mGemSlots[n], and the inlay request sends that
    /// bag slot, not the cell index.
    /// </summary>
    private List<int> mGemSlots = new List<int>();   // normal bag slots of the shown gems

    public override void OnInit()
    {
        base.OnInit();
        _equipGridView.Init(OnCreateEquipCell, OnSelectEquipCell);
    }

    public override void OnShow()
    {
        base.OnShow();
        // Refresh runs after the view update so the sockets and gems follow the current equipment
        // index.
        _equipGridView.UpdateView(mEquipIndex >= 0 ? mEquipIndex : 0);
        Refresh();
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
        Refresh();
    }

    private void Refresh()
    {
        UEIvtrEquip equip = GetEquip();
        if (_noEquipTip != null)
        {
            _noEquipTip.SetActive(equip == null);
        }
        if (_nameLabel != null)
        {
            _nameLabel.text = equip != null ? equip.GetNameWithColor() : string.Empty;
        }
        // The list is rebuilt from scratch so that gems moved or used since the last refresh drop
        // out of it.
        mGemSlots.Clear();
        UEInventory pack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
        for (int i = 0; equip != null && pack != null && i < pack.GetSize(); i++)
        {
            UEIvtrItem item = pack.GetItem(i, false);
            GEM_ESSENCE gem = item != null ? UEDataUtil.GetGemEssence(item.Tid) : null;
            // A gem fits when its mask shares any bit with the equipment's: masks 0b0110 and
            // 0b0010 share a bit and fit, while 0b0100 and 0b0010 do not.
            if (gem != null && (gem.equip_mask & equip.EquipMask) != 0)
            {
                mGemSlots.Add(i);
            }
        }
        // a simple grid fills its cells when it is inited
        _slotGridView.Init(OnCreateSlotCell, OnSelectSlotCell);
        _gemGridView.Init(OnCreateGemCell, OnSelectGemCell);
    }

    private void OnCreateSlotCell(DlgGridCell cell, int index)
    {
        UEIvtrEquip equip = GetEquip();
        DlgInventoryItem item = cell.GetComponent<DlgInventoryItem>();
        // Sockets past the equipment's slot count are drawn locked, and so is every socket when no
        // equipment is chosen.
        if (equip == null || index >= equip.GetSlotNum())
        {
            if (item != null)
                item.SetItem(index, DlgInventoryItem.State.Locked);
            return;
        }
        // The gem list may be shorter than the slot count; a missing entry reads as 0, meaning an
        // empty socket.
        uint gem = index < equip.Gems.Count ? equip.Gems[index] : 0;
        DlgEquipItemSlot socket = cell.GetComponent<DlgEquipItemSlot>();
        if (socket != null)
            socket.SetGem(gem);
        if (item != null)
        {
            if (gem != 0)
                item.SetItem(index, DlgInventoryItem.State.Occupied, UEDataUtil.GetIvrtInfo(gem));
            else
                item.SetItem(index, DlgInventoryItem.State.Empty);
        }
    }

    // A socket with a gem gives it back
    private void OnSelectSlotCell(DlgGridCell cell, int index)
    {
        UEIvtrEquip equip = GetEquip();
        UESession session = UEGlobal.GetSession();
        // Empty or out-of-range sockets do nothing, so only a socket holding a gem triggers an
        // unlay.
        if (equip == null || session == null || index >= equip.Gems.Count || equip.Gems[index] == 0)
        {
            return;
        }
        UEGSC2SGemUnlay cmd = new UEGSC2SGemUnlay();
        cmd.location = (byte)IVTR_TYPE.IVTR_EQUIPMENT;
        cmd.index = (short)mEquipIndex;
        cmd.slot = (byte)index;
        session.SendGameData(cmd);
    }

    private void OnCreateGemCell(DlgGridCell cell, int index)
    {
        DlgInventoryItem item = cell.GetComponent<DlgInventoryItem>();
        UEInventory pack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
        if (item == null || pack == null)
        {
            return;
        }
        // Cells beyond the fitting gems are shown empty with their own index.
        if (index < mGemSlots.Count)
            item.SetItem(mGemSlots[index], DlgInventoryItem.State.Occupied, pack.GetItem(mGemSlots[index], false));
        else
            item.SetItem(index, DlgInventoryItem.State.Empty);
    }

    // A gem goes into the first empty socket
    private void OnSelectGemCell(DlgGridCell cell, int index)
    {
        UEIvtrEquip equip = GetEquip();
        UESession session = UEGlobal.GetSession();
        if (equip == null || session == null || index >= mGemSlots.Count)
        {
            return;
        }
        int slot = -1;
        // Takes the lowest empty socket. With 3 sockets and Gems [g, 0], slot 1 is chosen; with
        // Gems [g] alone, slot 1 is chosen too, since indexes past the list count as empty.
        for (int i = 0; i < equip.GetSlotNum(); i++)
        {
            if (i >= equip.Gems.Count || equip.Gems[i] == 0)
            {
                slot = i;
                break;
            }
        }
        if (slot < 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("GEM_SLOT_FULL"), DlgTipMan.MessageType.ERROR, false);
            return;
        }
        UEGSC2SGemInlay cmd = new UEGSC2SGemInlay();
        cmd.equip_location = (byte)IVTR_TYPE.IVTR_EQUIPMENT;
        cmd.equip_index = (short)mEquipIndex;
        cmd.gem_index = (short)mGemSlots[index];
        cmd.slot = (byte)slot;
        session.SendGameData(cmd);
    }

    public void InlayResult(int equipIndex, int gemIndex, int slot)
    {
        UEGlobal.ShowNotify(UEGlobal.GetString("GEM_INLAY_SUCCESS"), DlgTipMan.MessageType.SUCCES, false);
        // A result for another equipment, for example after the player switched cells, only shows
        // the notice.
        if (equipIndex == mEquipIndex)
        {
            Refresh();
        }
    }

    public void UnlayResult(int equipIndex, int slot, int packSlot)
    {
        UEGlobal.ShowNotify(UEGlobal.GetString("GEM_REMOVE_SUCCESS"), DlgTipMan.MessageType.SUCCES, false);
        if (equipIndex == mEquipIndex)
        {
            Refresh();
        }
    }
}
