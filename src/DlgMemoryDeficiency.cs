public class DlgMemoryDeficiency : DlgPanel
{
}
