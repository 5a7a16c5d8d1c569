public class DlgMarriageWeddingPush : DlgPanel
{
}
