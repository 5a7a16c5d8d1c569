public class DlgChatFriend : DlgPanel
{
}
