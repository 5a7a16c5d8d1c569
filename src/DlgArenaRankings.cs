/// <summary>
/// Ranking page of the offline arena ladder (the PvP window's ranking tab), plain ranking rows.
/// </summary>
public class DlgArenaRankings : DlgRankingBase
{
    public const int LADDER_TABLE = 8001;   // the ladder's ranking table, as the ranking window asks it

    public override void OnShow()
    {
        base.OnShow();
        Init(LADDER_TABLE);
    }

    protected override void RequestPageData(int pageIndex)
    {
        base.RequestPageData(pageIndex);
        UEC2SDlv.RequestRankList(UEGlobal.GetHostPlayerID(), REQUEST_ID + 2000, pageIndex);
    }
}
