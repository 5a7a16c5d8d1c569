public class DlgLeagueDinner : DlgPanel
{
}
