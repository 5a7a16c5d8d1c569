public class DlgChatTip : DlgPanel
{
}
