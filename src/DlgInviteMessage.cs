public class DlgInviteMessage : DlgPanel
{
}
