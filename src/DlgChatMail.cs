public class DlgChatMail : DlgPanel
{
}
