public class DlgMarriageInfoEngagedWeddingOpen : DlgPanel
{
}
