/*
 * Shows a worn equipment's addon attributes and sends a refine request for one attribute line.
 * Picking in the grid sets mEquipIndex and resets mLine to 0. The next-line button cycles mLine
 * over the addon packs. Refresh redraws names, attributes, the first preview row, the line number
 * and the cost from the current pick. A polish click checks money, sends the command and disables
 * the button. RefineResult shows a success notice and redraws, which enables the button again when
 * the equipment still has addon packs.
 */
using UnityEngine;
using UEGCMD;

/// <summary>
/// Equipment polish: pick a worn equipment and re-roll one of its extra attribute lines; the
/// preview rows show what the roll can give.
/// </summary>
public class DlgEquipPolish : DlgPanel
{
    public DlgSimpleGridView _equipGridView;
    public UILabel _nameLabel;
    public UILabel _propLabel;
    public UILabel _previewLabel;
    public UILabel _costLabel;
    public DlgButton _polishBtn;
    public DlgButton _nextLineBtn;     // picks the next attribute line to re-roll
    public UILabel _lineLabel;
    public GameObject _noEquipTip;

    /// <summary>
    /// Index into the host's worn equipment; -1 before the first pick.
    /// </summary>
    private int mEquipIndex = -1;
    /// <summary>
    /// Zero-based line to re-roll, shown one-based in the line label.
    /// </summary>
    private int mLine = 0;

    public override void OnInit()
    {
        base.OnInit();
        _equipGridView.Init(OnCreateEquipCell, OnSelectEquipCell);
        _polishBtn.SetOnClickCallback(OnPolishClick);
        if (_nextLineBtn != null)
            _nextLineBtn.SetOnClickCallback(OnNextLineClick);
    }

    private void OnNextLineClick()
    {
        UEIvtrEquip equip = GetEquip();
        if (equip != null && equip.AddonPacks.Count > 0)
        {
            mLine = (mLine + 1) % equip.AddonPacks.Count;
            Refresh();
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        // Keeps the last pick on reopen, and picks slot 0 the first time.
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
        mLine = 0;
        Refresh();
    }

    private void Refresh()
    {
        UEIvtrEquip equip = GetEquip();
        if (_noEquipTip != null)
            _noEquipTip.SetActive(equip == null);
        // Enabled only for equipment with at least one addon pack, since otherwise there is no
        // line to re-roll.
        _polishBtn.SetEnable(equip != null && equip.AddonPacks.Count > 0, true);
        // With no equipment the labels keep their previous text; only the tip and the button
        // change.
        if (equip == null)
        {
            return;
        }
        if (_nameLabel != null)
            _nameLabel.text = equip.GetNameWithColor();
        if (_propLabel != null)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < equip.AddonPacks.Count; i++)
            {
                System.Collections.Generic.List<UEIvtrEquip.AddonProp> props = UEGlobal.GetAddonPropsByAddonPackID(equip.AddonPacks[i]);
                for (int j = 0; j < props.Count; j++)
                {
                    // Float values are shown as percent with at most two decimals, e.g. 0.05
                    // becomes 5%.
                    string value = props[j].isInt ? props[j].intValue.ToString() : (props[j].floatValue * 100).ToString("0.##") + "%";
                    sb.Append(string.Format(UEGlobal.GetString("EQUIP_ADDON_PROP_" + props[j].type), value)).Append('\n');
                }
            }
            _propLabel.text = sb.ToString();
        }
        if (_previewLabel != null)
        {
            System.Collections.Generic.List<UIDataEquipRefinePreview> rows = UIDataUtil.GetLstEquipRefinePreview();
            // Only the first preview row is shown, with its properties joined one per line.
            _previewLabel.text = rows != null && rows.Count > 0 ? string.Join("\n", rows[0].GetProps().ToArray()) : string.Empty;
        }
        if (_lineLabel != null)
            _lineLabel.text = (mLine + 1).ToString();
        if (_costLabel != null && equip.Essence != null)
            _costLabel.text = equip.Essence.refine_slot_money.ToString();
    }

    private void OnPolishClick()
    {
        UEIvtrEquip equip = GetEquip();
        UESession session = UEGlobal.GetSession();
        UEHostTreasure treasure = UEGlobal.GetHostTreasure();
        if (equip == null || session == null || equip.Essence == null)
        {
            return;
        }
        if (treasure == null || !treasure.CheckMoney(equip.Essence.refine_slot_money, true))
        {
            return;
        }
        UEGSC2SRefineEquip cmd = new UEGSC2SRefineEquip();
        // The request names the worn equipment pack, the slot index and the zero-based line; flag
        // is sent as 0.
        cmd.packType = (sbyte)IVTR_TYPE.IVTR_EQUIPMENT;
        cmd.index = (ushort)mEquipIndex;
        cmd.refineIndex = (byte)mLine;
        cmd.flag = 0;
        session.SendGameData(cmd);
        // Stays disabled until RefineResult runs Refresh, so no second request is sent in the
        // meantime.
        _polishBtn.SetEnable(false, true);
    }

    public void RefineResult(UEGSS2CRefineResult cmd)
    {
        UEGlobal.ShowNotify(UEGlobal.GetString("EQUIP_POLISH_SUCCESS"), DlgTipMan.MessageType.SUCCES, false);
        Refresh();
    }
}
