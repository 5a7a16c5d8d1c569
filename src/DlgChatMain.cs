public class DlgChatMain : DlgPanel
{
}
