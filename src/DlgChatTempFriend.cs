public class DlgChatTempFriend : DlgPanel
{
}
