public class DlgFightPower : DlgPanel
{
}
