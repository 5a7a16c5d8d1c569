public class DlgFightPointNotice : DlgPanel
{
}
