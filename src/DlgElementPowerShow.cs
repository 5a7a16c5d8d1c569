public class DlgElementPowerShow : DlgChild
{
}
