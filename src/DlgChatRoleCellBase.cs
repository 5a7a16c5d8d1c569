using UnityEngine;

/// <summary>
/// A player in a chat list (block list, enemies): head, name, level and online state; the
/// subclasses fill NewMsg with their own line.
/// </summary>
public class DlgChatRoleCellBase : DlgGridCell
{
    public UISprite HeadSprite;
    public UILabel NameLabel;
    public UILabel LevelLabel;
    public UILabel NewMsg;

    private UEFriendMan.ROLE_BASE mRoleBase;

    public UEFriendMan.ROLE_BASE RoleBase
    {
        get { return mRoleBase; }
    }

    public virtual void Init(UEFriendMan.ROLE_BASE roleBase)
    {
        mRoleBase = roleBase;
        if (roleBase == null)
        {
            return;
        }
        if (HeadSprite != null)
        {
            UEUITools.SetSpriteName(HeadSprite, UEPlayerUtil.GetHeadIcon(roleBase.prof, roleBase.gender), UEUITools.SpriteSetType.None);
            HeadSprite.SetGray(!roleBase.online);
        }
        if (NameLabel != null)
        {
            NameLabel.text = roleBase.name;
        }
        if (LevelLabel != null)
        {
            LevelLabel.text = roleBase.level.ToString();
        }
        if (NewMsg != null)
        {
            NewMsg.gameObject.SetActive(false);
        }
    }
}
