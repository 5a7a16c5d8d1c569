/*
 * Lets the player pick a worn equipment, shows its recast cost and materials from the casting
 * config its essence names, and sends a recast request once the materials and money check out. The
 * chosen slot index is the only state kept: GetEquip and GetConfig resolve the item and config
 * again from it on every call, so each redraw follows the current inventory. UpdateMaterialInfo
 * redraws the labels and the button, and rebuilds the material grid, whose cell callback reads the
 * config once per cell. OnInit must run before OnShow, because OnShow drives the equipment grid
 * that OnInit sets up.
 */
using UnityEngine;

/// <summary>
/// Equipment recast: pick a worn equipment and re-roll its extra attributes with the materials
/// of its CASTING_EQUIP_CONFIG; the result waits in DlgEquipRecastConfirm to be kept or dropped.
/// </summary>
public class DlgEquipRecast : DlgPanel
{
    public DlgSimpleGridView _equipGridView;
    public DlgSimpleGridView _materialGridView;
    public UILabel _nameLabel;
    public UILabel _costLabel;
    public DlgButton _recastBtn;

    /// <summary>
    /// Slot in the worn-equipment inventory, and also the equipment grid's cell index; -1 until a
    /// cell is picked.
    /// </summary>
    private int mEquipIndex = -1;

    public override void OnInit()
    {
        base.OnInit();
        // The material grid gets only a create callback, so picking a material cell runs no code
        // here.
        _equipGridView.Init(OnCreateEquipCell, OnSelectEquipCell);
        _materialGridView.Init(OnCreateMaterialCell);
        _recastBtn.SetOnClickCallback(OnRecastClick);
    }

    public override void OnShow()
    {
        base.OnShow();
        // A later show reselects the last chosen slot; before any pick, slot 0 is passed.
        _equipGridView.UpdateView(mEquipIndex >= 0 ? mEquipIndex : 0);
    }

    /// <summary>
    /// Null when the worn inventory is missing or the slot is empty; the as cast also turns a
    /// non-equipment item into null.
    /// </summary>
    private UEIvtrEquip GetEquip()
    {
        UEInventory worn = UEGlobal.GetHostEquipment();
        return worn != null ? worn.GetItem(mEquipIndex, false) as UEIvtrEquip : null;
    }

    /// <summary>
    /// A casting_tmpl_id of 0 gives no config, and so does an id whose data isn't a
    /// CASTING_EQUIP_CONFIG. A null config empties the cost label and the material cells and
    /// disables the recast button.
    /// </summary>
    private static CASTING_EQUIP_CONFIG GetConfig(UEIvtrEquip equip)
    {
        if (equip == null || equip.Essence == null || equip.Essence.casting_tmpl_id == 0)
        {
            return null;
        }
        DATA_TYPE dt;
        return UEGlobal.GetDataMan().GetData(equip.Essence.casting_tmpl_id, ID_SPACE.ID_SPACE_CONFIG, out dt) as CASTING_EQUIP_CONFIG;
    }

    /// <summary>
    /// The grid index is used as the worn slot index, so cell 3 shows equipment slot 3; empty slots
    /// show as Empty cells.
    /// </summary>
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
        UpdateMaterialInfo();
    }

    /// <summary>
    /// A cell is left empty when there's no config, when it lies past the end of materials, or when
    /// its itemId is 0. With three materials configured, cell 3 and every cell after it stay blank.
    /// </summary>
    private void OnCreateMaterialCell(DlgGridCell cell, int index)
    {
        CASTING_EQUIP_CONFIG conf = GetConfig(GetEquip());
        DlgInventoryItem item = cell.GetComponent<DlgInventoryItem>();
        if (item == null)
        {
            return;
        }
        if (conf == null || index >= conf.materials.Length || conf.materials[index].itemId == 0)
        {
            item.SetItem(index, DlgInventoryItem.State.Empty);
            return;
        }
        // The count shown is the number the recast needs, not the number the player owns.
        item.SetItem(UEDataUtil.GetIvrtInfo(conf.materials[index].itemId), (int)conf.materials[index].itemNum);
    }

    // Redraws the chosen equipment and what a recast costs
    public void UpdateMaterialInfo()
    {
        UEIvtrEquip equip = GetEquip();
        CASTING_EQUIP_CONFIG conf = GetConfig(equip);
        if (_nameLabel != null)
            _nameLabel.text = equip != null ? equip.GetNameWithColor() : string.Empty;
        if (_costLabel != null)
            _costLabel.text = conf != null ? conf.needMoney.ToString() : string.Empty;
        // The button depends only on the config existing; materials and money are checked only on
        // click.
        _recastBtn.SetEnable(conf != null, true);
        // a simple grid fills its cells when it is inited
        _materialGridView.Init(OnCreateMaterialCell);
    }

    private void OnRecastClick()
    {
        UEIvtrEquip equip = GetEquip();
        CASTING_EQUIP_CONFIG conf = GetConfig(equip);
        UESession session = UEGlobal.GetSession();
        UEHostPackSet packSet = UEGlobal.GetHostPackSet();
        // A non-null conf means equip is non-null too, since GetConfig returns null for a null
        // equipment; equip.Tid below relies on this.
        if (conf == null || session == null || packSet == null)
        {
            return;
        }
        // Entries with itemId 0 are skipped. The first material the packs hold too few of shows
        // one error notice and stops the click, so nothing is sent.
        for (int i = 0; i < conf.materials.Length; i++)
        {
            if (conf.materials[i].itemId != 0 && packSet.GetItemNum(conf.materials[i].itemId) < conf.materials[i].itemNum)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("EQUIP_RECAST_LACK_ITEM"), DlgTipMan.MessageType.ERROR, false);
                return;
            }
        }
        UEHostTreasure treasure = UEGlobal.GetHostTreasure();
        // A failed money check also ends the click; this method shows no notice of its own for it.
        if (treasure == null || !treasure.CheckMoney(conf.needMoney, true))
        {
            return;
        }
        // The slot and inventory type are narrowed to short and byte to fit the command fields.
        UEGSC2SCastingEquip cmd = new UEGSC2SCastingEquip();
        cmd.inventory_type = (byte)IVTR_TYPE.IVTR_EQUIPMENT;
        cmd.equip_index = (short)mEquipIndex;
        cmd.equip_id = (int)equip.Tid;
        session.SendGameData(cmd);
    }

    // The kept or dropped recast of pack/slot is settled
    public void RecastBack(IVTR_TYPE pack, int slot)
    {
        // Settlements for other packs or other slots are ignored; only the chosen worn slot is
        // redrawn.
        if (pack == IVTR_TYPE.IVTR_EQUIPMENT && slot == mEquipIndex)
        {
            UpdateMaterialInfo();
        }
    }
}
