public class DlgChatOfflineFriend : DlgPanel
{
}
