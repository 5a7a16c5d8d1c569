public class DlgMarriageOpenReady : DlgPanel
{
}
