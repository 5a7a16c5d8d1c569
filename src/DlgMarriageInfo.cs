public class DlgMarriageInfo : DlgPanel
{
}
