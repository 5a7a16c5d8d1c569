public class DlgArena3V3Result : DlgPanel
{
}
