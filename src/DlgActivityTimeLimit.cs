public class DlgActivityTimeLimit : DlgPanel
{
}
