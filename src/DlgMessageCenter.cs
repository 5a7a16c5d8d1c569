public class DlgMessageCenter : DlgPanel
{
}
