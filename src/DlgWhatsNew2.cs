public class DlgWhatsNew2 : DlgPanel
{
}
