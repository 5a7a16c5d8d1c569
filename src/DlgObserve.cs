public class DlgObserve : DlgPanel
{
}
