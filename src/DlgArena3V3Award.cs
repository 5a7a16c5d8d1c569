public class DlgArena3V3Award : DlgPanel
{
}
