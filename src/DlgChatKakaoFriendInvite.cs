using UnityEngine;
using GNET;
using GNET.Common;

/// <summary>
/// Inviting a platform friend to the game by their account id (InviteAccountFriend); the answer
/// says whether the invitation went.
/// </summary>
public class DlgChatKakaoFriendInvite : DlgPanel
{
    public UIInput AccountInput;
    public DlgButton InviteBtn;

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (InviteBtn != null)
        {
            InviteBtn.SetOnClickCallback(OnInviteClick);
        }
    }

    void OnInviteClick()
    {
        string account = AccountInput != null ? AccountInput.value.Trim() : string.Empty;
        UESession session = UEGlobal.GetSession();
        if (account.Length == 0 || session == null)
        {
            return;
        }
        InviteAccountFriend p = new InviteAccountFriend();
        p.roleid = UEGlobal.GetHostPlayerID();
        p.src_aid = Octets.wrap(session.AccountID != null ? session.AccountID : string.Empty, "UTF-8");
        p.dest_aid = Octets.wrap(account, "UTF-8");
        session.SendNetData(p);
        Close();
    }
}
