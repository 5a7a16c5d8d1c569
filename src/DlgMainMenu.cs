public class DlgMainMenu : DlgPanel
{
}
