public class DlgMemoryWarning : DlgPanel
{
}
