public class DlgChatKakaoFriend : DlgPanel
{
}
