public class DlgWhatsNewMain : DlgPanel
{
}
