/*
 * Ranking page for home points: it requests pages of a rank list from the server and fills each
 * row cell from the cached page, alternating two row backgrounds.
 */
using GNET.Rpcdata;

public class DlgRankHomePoint : DlgRankingBase
{
    public DlgRankHomePoint()
        : base()
    {
    }

    protected override void RequestPageData(int pageIndex)
    {
        base.RequestPageData(pageIndex);

        // The rank list id sent is REQUEST_ID offset by 2000.
        UEC2SDlv.RequestRankList(UEGlobal.GetHostPlayerID(), 2000 + REQUEST_ID, pageIndex);
    }

    protected override void OnCreateScrollCell(DlgGridCell item, int index)
    {
        if (!_data.ContainsKey(curIndex) || _data[curIndex] == null)
        {
            return;
        }

        DlgRankHomePointCell cell = item.GetComponent<DlgRankHomePointCell>();
        if (null != cell)
        {
            // Rank counts across pages: pageid 2, PAGE_CELL_COUNT 10 and index 3 give rank 24.
            // Even rows show Back1 and odd rows Back2.
            cell.Init(_data[curIndex].items[index] as TopItem, _data[curIndex].pageid * PAGE_CELL_COUNT + index + 1);
            if (index % 2 == 0)
            {
                if (null != cell.Back1)
                {
                    cell.Back1.SetActive(true);
                }
                if (null != cell.Back2)
                {
                    cell.Back2.SetActive(false);
                }
            }
            else
            {
                if (null != cell.Back1)
                {
                    cell.Back1.SetActive(false);
                }
                if (null != cell.Back2)
                {
                    cell.Back2.SetActive(true);
                }
            }
        }
    }
}
