public class DlgAdventureName : DlgPanel
{
}
