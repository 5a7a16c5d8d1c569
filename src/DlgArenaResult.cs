public class DlgArenaResult : DlgPanel
{
}
