/*
 * Lets the player pick a worn equipment and shows its upgrade level, the cost and success ratio of
 * the next level, and that level's materials, all read from its upgrade config; it then sends an
 * upgrade request after checking materials and money locally. The chosen slot index is the only
 * state, and every view resolves the equipment and config again from it. CanGoUp guards each use
 * of UpgradeLevel as an index into the config's per-level arrays. UpgradeBack writes the server's
 * new level into the item and redraws only while the panel is shown.
 */
using UnityEngine;

/// <summary>
/// Equipment upgrade: pick a worn equipment and raise its upgrade level with the materials and
/// money its UPGRADE_EQUIP_CONFIG asks for the next level.
/// </summary>
public class DlgEquipUpgrade : DlgPanel
{
    public DlgSimpleGridView _equipGridView;
    public DlgSimpleGridView _materialGridView;
    public UILabel _nameLabel;
    public UILabel _levelLabel;
    public UILabel _costLabel;
    public UILabel _ratioLabel;
    public DlgButton _upgradeBtn;
    public GameObject _maxTip;

    /// <summary>
    /// Worn slot index and equipment grid index at once; -1 until a cell is picked, and OnShow
    /// passes 0 in that case.
    /// </summary>
    private int mEquipIndex = -1;

    public override void OnInit()
    {
        base.OnInit();
        _equipGridView.Init(OnCreateEquipCell, OnSelectEquipCell);
        _materialGridView.Init(OnCreateMaterialCell);
        _upgradeBtn.SetOnClickCallback(OnUpgradeClick);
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

    /// <summary>
    /// Equipment whose essence has can_upgrade false gets no config, which empties cost and ratio,
    /// shows the max tip and disables the button.
    /// </summary>
    private UPGRADE_EQUIP_CONFIG GetConfig(UEIvtrEquip equip)
    {
        if (equip == null || equip.Essence == null || !equip.Essence.can_upgrade)
        {
            return null;
        }
        DATA_TYPE dt;
        return UEGlobal.GetDataMan().GetData(equip.Essence.upgrade_config_id, ID_SPACE.ID_SPACE_CONFIG, out dt) as UPGRADE_EQUIP_CONFIG;
    }

    // Whether the equipment has a level to go
    private bool CanGoUp(UEIvtrEquip equip, UPGRADE_EQUIP_CONFIG conf)
    {
        // UpgradeLevel is the index into the per-level arrays, so it must stay below both
        // upgrade_max and the length of all_upgrade_momey. With upgrade_max 10 and five money
        // entries, level 5 can't go up. equip is read only when conf is non-null, and GetConfig
        // returns null for a null equipment.
        return conf != null && equip.UpgradeLevel < equip.Essence.upgrade_max && equip.UpgradeLevel < conf.all_upgrade_momey.Length;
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

    /// <summary>
    /// Cells list what the current level needs to go up. A cell is left empty at the top level,
    /// when the level's material entry is null, when the index is past its materials, or when the
    /// itemId is 0.
    /// </summary>
    private void OnCreateMaterialCell(DlgGridCell cell, int index)
    {
        UEIvtrEquip equip = GetEquip();
        UPGRADE_EQUIP_CONFIG conf = GetConfig(equip);
        DlgInventoryItem item = cell.GetComponent<DlgInventoryItem>();
        if (item == null)
        {
            return;
        }
        if (!CanGoUp(equip, conf) || conf.all_upgrage_material[equip.UpgradeLevel] == null
            || index >= conf.all_upgrage_material[equip.UpgradeLevel].material.Length
            || conf.all_upgrage_material[equip.UpgradeLevel].material[index].itemId == 0)
        {
            item.SetItem(index, DlgInventoryItem.State.Empty);
            return;
        }
        UPGRADE_EQUIP_CONFIG.material_item mat = conf.all_upgrage_material[equip.UpgradeLevel].material[index];
        item.SetItem(UEDataUtil.GetIvrtInfo(mat.itemId), (int)mat.itemNum);
    }

    private void Refresh()
    {
        UEIvtrEquip equip = GetEquip();
        UPGRADE_EQUIP_CONFIG conf = GetConfig(equip);
        // The equip != null test comes first, so CanGoUp never reads a null equipment here.
        bool canGoUp = equip != null && CanGoUp(equip, conf);
        if (_nameLabel != null)
            _nameLabel.text = equip != null ? equip.GetNameWithColor() : string.Empty;
        if (_levelLabel != null)
            _levelLabel.text = equip != null ? equip.UpgradeLevel.ToString() : string.Empty;
        // The level shows for any chosen equipment, but cost and ratio only when a next level
        // exists.
        if (_costLabel != null)
            _costLabel.text = canGoUp ? conf.all_upgrade_momey[equip.UpgradeLevel].ToString() : string.Empty;
        // The ratio is a fraction: 0.35 shows as "35%" and 0.055 as "5.5%", with at most one
        // decimal kept.
        if (_ratioLabel != null)
            _ratioLabel.text = canGoUp ? (conf.all_upgrade_ratio[equip.UpgradeLevel] * 100).ToString("0.#") + "%" : string.Empty;
        // The max tip shows for any chosen equipment that can't go up, including one with no
        // upgrade config.
        if (_maxTip != null)
            _maxTip.SetActive(equip != null && !canGoUp);
        _upgradeBtn.SetEnable(canGoUp, true);
        // a simple grid fills its cells when it is inited
        _materialGridView.Init(OnCreateMaterialCell);
    }

    private void OnUpgradeClick()
    {
        UEIvtrEquip equip = GetEquip();
        UPGRADE_EQUIP_CONFIG conf = GetConfig(equip);
        UESession session = UEGlobal.GetSession();
        if (equip == null || !CanGoUp(equip, conf) || session == null)
        {
            return;
        }
        UEHostPackSet packSet = UEGlobal.GetHostPackSet();
        UPGRADE_EQUIP_CONFIG.upgrade_material mats = conf.all_upgrage_material[equip.UpgradeLevel];
        // A null material entry means the level needs no materials. A missing pack set counts as
        // lacking every non-zero material.
        for (int i = 0; mats != null && i < mats.material.Length; i++)
        {
            if (mats.material[i].itemId != 0 && (packSet == null || packSet.GetItemNum(mats.material[i].itemId) < mats.material[i].itemNum))
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("EQUIP_UPGRADE_LACK_ITEM"), DlgTipMan.MessageType.ERROR, false);
                return;
            }
        }
        UEHostTreasure treasure = UEGlobal.GetHostTreasure();
        // The money checked is the cost at the current level, the same value shown in the cost
        // label.
        if (treasure == null || !treasure.CheckMoney(conf.all_upgrade_momey[equip.UpgradeLevel], true))
        {
            return;
        }
        UEGSC2SUpgradeEquip cmd = new UEGSC2SUpgradeEquip();
        cmd.inventory_type = (byte)IVTR_TYPE.IVTR_EQUIPMENT;
        cmd.equip_index = (short)mEquipIndex;
        cmd.equip_id = (int)equip.Tid;
        session.SendGameData(cmd);
    }

    /// <summary>
    /// The server's answer: the equipment of pack/slot now stands at level.
    /// </summary>
    public void UpgradeBack(IVTR_TYPE pack, int slot, int level)
    {
        // The item is looked up in the pack and slot the server names, so its level is written
        // even when another slot is chosen here.
        UEInventory inv = UEGlobal.GetHostPack(pack);
        UEIvtrEquip equip = inv != null ? inv.GetItem(slot, false) as UEIvtrEquip : null;
        if (equip != null)
        {
            // Success is judged against the level before writing: an old level of 3 and a new
            // level of 3 shows EQUIP_UPGRADE_FAIL, and 4 shows EQUIP_UPGRADE_SUCCESS.
            bool up = level > equip.UpgradeLevel;
            equip.UpgradeLevel = level;
            UEGlobal.ShowNotify(UEGlobal.GetString(up ? "EQUIP_UPGRADE_SUCCESS" : "EQUIP_UPGRADE_FAIL"),
                up ? DlgTipMan.MessageType.SUCCES : DlgTipMan.MessageType.ERROR, false);
        }
        // The item has already been updated, so a hidden panel skips only the redraw.
        if (IsShow())
        {
            Refresh();
        }
    }
}
