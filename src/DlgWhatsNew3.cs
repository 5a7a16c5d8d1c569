public class DlgWhatsNew3 : DlgPanel
{
}
