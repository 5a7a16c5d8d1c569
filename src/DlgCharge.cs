public class DlgCharge : DlgPanel
{
}
