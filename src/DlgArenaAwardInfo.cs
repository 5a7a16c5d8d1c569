public class DlgArenaAwardInfo : DlgPanel
{
}
