public class DlgAdventureMain : DlgPanel
{
}
