public class DlgNoticeArrow : DlgPanel
{
}
