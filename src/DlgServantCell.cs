/*
 * Draws one servant slot: a locked slot, an empty slot, or a servant's icon, level, stars and
 * summoned mark. Init stores the item and the lock flag and sets every part from them.
 * IsEmptySlot, IsSummoned and GetCenterPos let the owning lists query the cell afterwards.
 */
using UnityEngine;

/// <summary>
/// A servant's cell (lists, summon slots): its icon, level and stars; or an empty or locked slot.
/// </summary>
public class DlgServantCell : DlgGridCell
{
    public UISprite _icon;
    public UILabel _levelLabel;
    public UISprite[] _stars;
    public GameObject _lockObj;
    public GameObject _emptyObj;
    public GameObject _summonedObj;

    private UEHostServant.ServantItem mItem;
    private bool mLocked;

    public UEHostServant.ServantItem Item
    {
        get { return mItem; }
    }

    public bool IsLocked
    {
        get { return mLocked; }
    }

    /// <summary>
    /// locked wins over an item: a locked cell never shows the empty marker.
    /// </summary>
    public void Init(UEHostServant.ServantItem item, bool locked = false)
    {
        mItem = item;
        mLocked = locked;
        if (_lockObj != null)
            _lockObj.SetActive(locked);
        if (_emptyObj != null)
            _emptyObj.SetActive(!locked && item == null);
        if (_icon != null)
        {
            _icon.gameObject.SetActive(item != null);
            if (item != null)
            {
                UEUITools.SetSpriteName(_icon, UIUtility.GetIconName(item.BaseConf.icon_path));
                // Servants that are not active are drawn grey.
                _icon.SetGray(!item.IsActive);
            }
        }
        if (_summonedObj != null)
            _summonedObj.SetActive(IsSummoned());
        // A null item clears the level text and hides every star.
        SetLevel(item != null ? item.GetShowLevel() : 0);
        SetStarNum(item != null ? item.StarNum : 0);
    }

    public void SetLevel(int level)
    {
        if (_levelLabel != null)
            _levelLabel.text = level > 0 ? "Lv." + level : string.Empty;
    }

    public void SetStarNum(int num)
    {
        for (int i = 0; _stars != null && i < _stars.Length; i++)
        {
            if (_stars[i] != null)
                _stars[i].gameObject.SetActive(i < num);
        }
    }

    public bool IsEmptySlot()
    {
        return !mLocked && mItem == null;
    }

    public bool IsSummoned()
    {
        // A servant counts as summoned when its Location is 0 or more.
        return mItem != null && mItem.Location >= 0;
    }

    // Where the cell is on screen, for the fly-over between lists
    public Vector3 GetCenterPos()
    {
        // Falls back to the cell's own position when there is no icon.
        return _icon != null ? _icon.transform.position : transform.position;
    }
}
