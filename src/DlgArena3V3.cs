public class DlgArena3V3 : DlgPanel
{
}
