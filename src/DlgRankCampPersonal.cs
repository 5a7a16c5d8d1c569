public class DlgRankCampPersonal : DlgPanel
{
}
