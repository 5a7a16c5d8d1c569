public class DlgSkinMain : DlgPanel
{
}
