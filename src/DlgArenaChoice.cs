public class DlgArenaChoice : DlgPanel
{
}
