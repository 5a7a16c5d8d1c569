public class DlgLeagueDinnerPush : DlgPanel
{
}
