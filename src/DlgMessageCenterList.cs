public class DlgMessageCenterList : DlgPanel
{
}
