public class DlgArenaCombatLog : DlgPanel
{
}
