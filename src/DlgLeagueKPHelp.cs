/// <summary>
/// 贡献度提示界面
/// </summary>
public class DlgLeagueKPHelp : DlgPanel
{

}
