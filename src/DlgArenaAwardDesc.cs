public class DlgArenaAwardDesc : DlgPanel
{
}
