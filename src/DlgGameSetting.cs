public class DlgGameSetting : DlgPanel
{
}
