public class DlgHelpHint : DlgPanel
{
}
