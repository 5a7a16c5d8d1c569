/*
 * Shows one item's icon, name and count, with a use button only for an item at a known pack slot
 * that isn't frozen. ShowItem stores the item, pack and index first, so a later use click acts on
 * that slot. Using or clicking outside closes the hover.
 */
using UnityEngine;

/// <summary>
/// The hover of a plain item: icon, name, count and use button for an item of the host's bag.
/// </summary>
public class DlgItemHover : DlgPanel
{
    public DlgInventoryItem _itemIcon;
    public UILabel _nameLabel;
    public UILabel _countLabel;
    public DlgButton _useBtn;

    private UEIvtrItem mItem;
    private IVTR_TYPE mPack = IVTR_TYPE.IVTR_INVALID;
    private int mIndex = -1;

    public override void OnInit()
    {
        base.OnInit();
        if (_useBtn != null)
        {
            _useBtn.SetOnClickCallback(OnUseBtnClick);
        }
    }

    // pack IVTR_INVALID and index -1: not the host's
    public void ShowItem(UEIvtrItem item, IVTR_TYPE pack, int index)
    {
        // These are stored even when item is null, so a later click finds no item and only closes.
        mItem = item;
        mPack = pack;
        mIndex = index;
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
            _countLabel.text = item.Count.ToString();
        }
        if (_useBtn != null)
        {
            _useBtn.Show(pack != IVTR_TYPE.IVTR_INVALID && index >= 0 && !item.Frozen);
        }
    }

    private void OnUseBtnClick()
    {
        // Only the index is checked here, not mPack.
        if (mItem != null && mIndex >= 0)
        {
            mItem.Use(mPack, mIndex);
        }
        Close();
    }

    protected override void OnClickOuterArea()
    {
        Close();
    }
}
