/// <summary>
/// Ranking page of player level; its rows are plain ranking rows (DlgRankCell).
/// </summary>
public class DlgRankPlayerlevel : DlgRankingBase
{
    protected override void RequestPageData(int pageIndex)
    {
        base.RequestPageData(pageIndex);
        // the table id is REQUEST_ID offset by 2000, as on the other ranking pages
        UEC2SDlv.RequestRankList(UEGlobal.GetHostPlayerID(), REQUEST_ID + 2000, pageIndex);
    }
}
