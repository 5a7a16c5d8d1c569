public class DlgChaosBattleResult : DlgPanel
{
}
