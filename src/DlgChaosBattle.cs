public class DlgChaosBattle : DlgPanel
{
}
