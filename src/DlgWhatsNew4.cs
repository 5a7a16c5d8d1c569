public class DlgWhatsNew4 : DlgPanel
{
}
