public class DlgArena3V3Help : DlgPanel
{
}
