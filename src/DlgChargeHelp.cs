public class DlgChargeHelp : DlgPanel
{
}
