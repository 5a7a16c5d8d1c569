public class DlgWhatsNew1 : DlgPanel
{
}
