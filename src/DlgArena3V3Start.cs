public class DlgArena3V3Start : DlgPanel
{
}
