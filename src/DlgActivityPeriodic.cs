public class DlgActivityPeriodic : DlgPanel
{
}
