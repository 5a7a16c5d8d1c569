/*
 * Fills a card for one furniture template: ShowFurniture looks up the config by template ID and
 * closes the panel if it is not furniture, and a click outside the panel closes it.
 */
using UnityEngine;

/// <summary>
/// A furniture piece's card: name, icon, livability, price and whether it can be used.
/// </summary>
public class DlgFurnitureMsg : DlgPanel
{
    public UILabel _nameLabel;
    public UISprite _icon;
    public UILabel _livableLabel;
    public UILabel _priceLabel;
    public UILabel _interactLabel;

    public void ShowFurniture(uint tid)
    {
        DATA_TYPE dt;
        // The as cast yields null for any other data type, and the next check treats that like a
        // missing ID.
        FURNITURE_CONFIG conf = UEGlobal.GetDataMan().GetData(tid, ID_SPACE.ID_SPACE_CONFIG, out dt) as FURNITURE_CONFIG;
        if (conf == null)
        {
            Close();
            return;
        }
        _nameLabel.text = conf.name;
        if (_icon != null)
            UEUITools.SetSpriteName(_icon, UIUtility.GetIconName(conf.icon_id));
        _livableLabel.text = conf.livable_value.ToString();
        _priceLabel.text = conf.price.ToString();
        // Any interaction number above zero counts as usable.
        if (_interactLabel != null)
            _interactLabel.text = UEGlobal.GetString(conf.interaction_number > 0 ? "FURNITURE_CAN_INTERACT" : "FURNITURE_NO_INTERACT");
    }

    protected override void OnClickOuterArea()
    {
        Close();
    }
}
