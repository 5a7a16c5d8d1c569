public class DlgMarriageInfoEngagedWedding : DlgPanel
{
}
