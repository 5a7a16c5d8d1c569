public class DlgCommonExp : DlgPanel
{
}
