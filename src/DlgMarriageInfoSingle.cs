public class DlgMarriageInfoSingle : DlgPanel
{
}
