public class DlgGeneralizeHelp : DlgPanel
{
}
