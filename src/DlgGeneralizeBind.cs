public class DlgGeneralizeBind : DlgPanel
{
}
