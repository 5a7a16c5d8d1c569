using UnityEngine;

/// <summary>
/// A marker on the map: an icon, an optional name and description, the world place it stands
/// for and the role (or point) it marks. isFill tells the map's pool that it is in use.
/// </summary>
public class DlgMapPoint : DlgChild
{
    public UILabel _nameLabel;
    public UISprite _pointSp;
    public UILabel _infoLabel;

    public bool isFill = false;
    public long roleId = 0;

    private Vector3 mWorldPos = Vector3.zero;

    // null hides the name.
    public void SetName(string name)
    {
        if (_nameLabel == null)
        {
            return;
        }
        _nameLabel.gameObject.SetActive(!string.IsNullOrEmpty(name));
        _nameLabel.text = name != null ? name : string.Empty;
    }

    public void SetSpriteName(string spriteName)
    {
        if (_pointSp != null)
        {
            UEUITools.SetSpriteName(_pointSp, spriteName, UEUITools.SpriteSetType.None);
        }
    }

    public void SetInfo(string desc)
    {
        if (_infoLabel != null)
        {
            _infoLabel.text = desc != null ? desc : string.Empty;
        }
    }

    public void SetWorldPos(Vector3 pos)
    {
        mWorldPos = pos;
    }

    public Vector3 GetWorldPos()
    {
        return mWorldPos;
    }

    // Back to the pool: empty and hidden.
    public void Clear()
    {
        isFill = false;
        roleId = 0;
        mWorldPos = Vector3.zero;
        SetName(null);
        SetInfo(null);
        gameObject.SetActive(false);
    }
}
