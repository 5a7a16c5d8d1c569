public class DlgChargeMain : DlgPanel
{
}
