public class DlgHintCover : DlgPanel
{
}
