public class DlgGuidChangeView : DlgPanel
{
}
