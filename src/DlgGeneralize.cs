public class DlgGeneralize : DlgPanel
{
}
