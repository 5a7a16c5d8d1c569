public class DlgLeagueSacrifice : DlgPanel
{
}
