public class DlgFightPointTip : DlgPanel
{
}
