/*
 * Shows a recast equipment's name and its current addon properties, then sends the player's
 * keep-or-drop choice and closes itself. SetRecastItem must be called first, because it stores the
 * pack and slot that GetEquip and Confirm read; until then the pack is IVTR_INVALID and the slot
 * is -1.
 */
using UnityEngine;

/// <summary>
/// A recast's new attributes beside the old ones: keep them or keep the old.
/// </summary>
public class DlgEquipRecastConfirm : DlgPanel
{
    public UILabel _nameLabel;
    public UILabel _oldPropLabel;
    public DlgButton _saveBtn;
    public DlgButton _cancelBtn;

    private IVTR_TYPE mPack = IVTR_TYPE.IVTR_INVALID;
    private int mSlot = -1;

    public override void OnInit()
    {
        base.OnInit();
        _saveBtn.SetOnClickCallback(OnSaveClick);
        _cancelBtn.SetOnClickCallback(OnCancelClick);
    }

    /// <summary>
    /// Builds the labels at once from the stored pack and slot; when the equipment is missing, the
    /// old-property label keeps its previous text.
    /// </summary>
    public void SetRecastItem(IVTR_TYPE pack, int slot)
    {
        mPack = pack;
        mSlot = slot;
        UEIvtrEquip equip = GetEquip();
        if (_nameLabel != null)
            _nameLabel.text = equip != null ? equip.GetNameWithColor() : string.Empty;
        if (_oldPropLabel != null && equip != null)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Each property of each addon pack becomes one line. Integer values print as they are,
            // and others are treated as fractions and shown as percent: 0.125 gives "12.5%", 0.1
            // gives "10%". The line's text comes from the string keyed by EQUIP_ADDON_PROP_
            // followed by the property type, with the value formatted in.
            for (int i = 0; i < equip.AddonPacks.Count; i++)
            {
                System.Collections.Generic.List<UEIvtrEquip.AddonProp> props = UEGlobal.GetAddonPropsByAddonPackID(equip.AddonPacks[i]);
                for (int j = 0; j < props.Count; j++)
                {
                    string value = props[j].isInt ? props[j].intValue.ToString() : (props[j].floatValue * 100).ToString("0.##") + "%";
                    sb.Append(string.Format(UEGlobal.GetString("EQUIP_ADDON_PROP_" + props[j].type), value)).Append('\n');
                }
            }
            _oldPropLabel.text = sb.ToString();
        }
    }

    private UEIvtrEquip GetEquip()
    {
        UEInventory inv = UEGlobal.GetHostPack(mPack);
        return inv != null ? inv.GetItem(mSlot, false) as UEIvtrEquip : null;
    }

    /// <summary>
    /// The choice is sent only while the stored slot still holds equipment and a session exists,
    /// but the dialog closes either way.
    /// </summary>
    private void Confirm(bool save)
    {
        UEIvtrEquip equip = GetEquip();
        UESession session = UEGlobal.GetSession();
        if (equip != null && session != null)
        {
            UEGSC2SConfirmCastingEquip cmd = new UEGSC2SConfirmCastingEquip();
            cmd.inventory_type = (byte)mPack;
            cmd.equip_index = (short)mSlot;
            cmd.equip_id = (int)equip.Tid;
            cmd.isSave = save;
            session.SendGameData(cmd);
        }
        Close();
    }

    private void OnSaveClick()
    {
        Confirm(true);
    }

    /// <summary>
    /// Cancel still sends a command, with isSave false, so the old attributes are kept rather than
    /// left undecided.
    /// </summary>
    private void OnCancelClick()
    {
        Confirm(false);
    }
}
