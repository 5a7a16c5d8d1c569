public class DlgAdventureLevel : DlgPanel
{
}
