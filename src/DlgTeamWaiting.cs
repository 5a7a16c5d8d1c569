public class DlgTeamWaiting : DlgPanel
{
}
