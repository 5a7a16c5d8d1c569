public class DlgLeagueSacrificeAssist : DlgPanel
{
}
