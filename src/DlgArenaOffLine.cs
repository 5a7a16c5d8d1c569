public class DlgArenaOffLine : DlgPanel
{
}
