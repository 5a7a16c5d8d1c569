public class DlgGeneralizeMain : DlgPanel
{
}
