public class DlgChatRoleCellBase : DlgGridCell
{
}
