public class DlgAdventureHelp : DlgPanel
{
}
