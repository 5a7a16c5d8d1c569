/*
 * Fills an item tooltip from a UEIvtrItem and the place it came from. ShowItem stores the item,
 * the source and the slot index, which the buttons read later. The use button calls the item's Use
 * with the pack type mapped from the source; the preview button opens DlgEquipHoverPropPreview for
 * the equipment's addon attributes. Equipment gets a level line and a property list built by
 * GetPropText, while other items leave those empty. Clicking outside closes the tooltip.
 */
using System.Text;
using UnityEngine;

/// <summary>
/// The hover of an item: its icon, name, level and attributes; for an item of the host's bags a
/// use (for equipment: wear) button, for worn equipment a compare with nothing to do.
/// </summary>
public class DlgEquipHover : DlgPanel
{
    // Where the shown item is
    public enum From
    {
        Other = 0,          // not the host's (links, awards, shops)
        NormalPack,
        EquipPack,
        MinionPack,
        Equipment,          // worn
    }

    public DlgInventoryItem _itemIcon;
    public UILabel _nameLabel;
    public UILabel _levelLabel;
    public UILabel _propLabel;
    public UILabel _countLabel;
    public DlgButton _useBtn;
    public DlgButton _previewBtn;

    /// <summary>
    /// mItem, mFrom and mIndex are kept for the use and preview clicks after ShowItem returns.
    /// </summary>
    private UEIvtrItem mItem;
    private From mFrom = From.Other;
    private int mIndex = -1;

    public override void OnInit()
    {
        base.OnInit();
        if (_useBtn != null)
        {
            _useBtn.SetOnClickCallback(OnUseBtnClick);
        }
        if (_previewBtn != null)
        {
            _previewBtn.SetOnClickCallback(OnPreviewBtnClick);
        }
    }

    /// <summary>
    /// Shows an item; slot and index tell where the host holds it (INVALID, -1: nowhere).
    /// </summary>
    public void ShowItem(UEIvtrItem item, From from, EQUIPMENT_SLOT slot, int index)
    {
        mItem = item;
        mFrom = from;
        mIndex = index;
        // A null item closes the tooltip, but the fields have already been overwritten by then.
        if (item == null)
        {
            Close();
            return;
        }
        if (_itemIcon != null)
        {
            _itemIcon.SetItem(item, item.Count);
        }
        if (_nameLabel != null)
        {
            _nameLabel.text = item.GetNameWithColor();
        }
        if (_countLabel != null)
        {
            // A count of 1 or less shows no number.
            _countLabel.text = item.Count > 1 ? item.Count.ToString() : string.Empty;
        }
        UEIvtrEquip equip = item as UEIvtrEquip;
        if (_levelLabel != null)
        {
            _levelLabel.text = equip != null ? string.Format(UEGlobal.GetString("EQUIP_LEVEL_REQUIRE"), equip.GetLevelRequirement()) : string.Empty;
        }
        if (_propLabel != null)
        {
            _propLabel.text = equip != null ? GetPropText(equip) : string.Empty;
        }
        // Bag items of the host can be used (equipment: worn); others only looked at
        bool inBag = from == From.NormalPack || from == From.EquipPack || from == From.MinionPack;
        if (_useBtn != null)
        {
            // Use needs a bag source and a real slot, so worn equipment and items from elsewhere
            // get no use button.
            _useBtn.Show(inBag && index >= 0);
        }
        if (_previewBtn != null)
        {
            // Preview is shown only when the equipment has at least one addon pack.
            _previewBtn.Show(equip != null && equip.AddonPacks.Count > 0);
        }
    }

    private static string GetPropText(UEIvtrEquip equip)
    {
        StringBuilder sb = new StringBuilder();
        UEIvtrEquip.ENHANCE_PROPERTY p = equip.EquipProp;
        AppendProp(sb, IVTR_BASE_PROP.DMAGE, p.damageMax);
        AppendProp(sb, IVTR_BASE_PROP.DEFENCE, p.defence);
        AppendProp(sb, IVTR_BASE_PROP.HP, p.hpAdded);
        AppendProp(sb, IVTR_BASE_PROP.HIT, p.hit);
        AppendProp(sb, IVTR_BASE_PROP.DODGE, p.dodge);
        // The reinforce line appears only from level 1 upward, e.g. as 3 of max 10.
        if (p.reinforceLv > 0)
        {
            sb.Append(string.Format(UEGlobal.GetString("EQUIP_REINFORCE_LV"), p.reinforceLv, p.reinforceMaxLv));
        }
        return sb.ToString();
    }

    private static void AppendProp(StringBuilder sb, IVTR_BASE_PROP prop, int value)
    {
        // Zero and negative values are skipped. The label key is built from the enum's number, so
        // each IVTR_BASE_PROP used needs a matching EQUIP_ATTR_ string.
        if (value > 0)
        {
            sb.Append(UEGlobal.GetString("EQUIP_ATTR_" + (int)prop)).Append(' ').Append(value).Append('\n');
        }
    }

    private IVTR_TYPE GetPackType()
    {
        switch (mFrom)
        {
            case From.NormalPack: return IVTR_TYPE.IVTR_NORMAL_PACK;
            case From.EquipPack: return IVTR_TYPE.IVTR_EQUIP_PACK;
            case From.MinionPack: return IVTR_TYPE.IVTR_MINION_PACK;
            case From.Equipment: return IVTR_TYPE.IVTR_EQUIPMENT;
        }
        // Other maps to IVTR_INVALID, which OnUseBtnClick treats as not usable.
        return IVTR_TYPE.IVTR_INVALID;
    }

    private void OnUseBtnClick()
    {
        if (mItem != null && mIndex >= 0 && GetPackType() != IVTR_TYPE.IVTR_INVALID)
        {
            mItem.Use(GetPackType(), mIndex);
        }
        // The tooltip closes on every use click, whether or not Use ran.
        Close();
    }

    private void OnPreviewBtnClick()
    {
        DlgEquipHoverPropPreview dlg = UEGlobal.GetUIMan().OpenDialog<DlgEquipHoverPropPreview>(false);
        if (dlg != null)
        {
            dlg.ShowEquip(mItem as UEIvtrEquip);
        }
    }

    protected override void OnClickOuterArea()
    {
        Close();
    }
}
