public class DlgMarriageInfoHelp : DlgPanel
{
}
