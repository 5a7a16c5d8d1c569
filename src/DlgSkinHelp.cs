public class DlgSkinHelp : DlgPanel
{
}
