public class DlgMarriageInfoEngagedDress : DlgPanel
{
}
