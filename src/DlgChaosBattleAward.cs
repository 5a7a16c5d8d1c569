public class DlgChaosBattleAward : DlgPanel
{
}
