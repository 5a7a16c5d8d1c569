public class DlgMarriageInfoEngagedMain : DlgPanel
{
}
