public class DlgChatKakaoFriendInvite : DlgPanel
{
}
