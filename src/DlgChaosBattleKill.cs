public class DlgChaosBattleKill : DlgPanel
{
}
