public class DlgChatNormal : DlgPanel
{
}
