public class DlgMarryEngaged : DlgPanel
{
}
