public class DlgArenaStart : DlgPanel
{
}
