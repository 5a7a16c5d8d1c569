/*
 * Shows one page of a ranking list. A page request goes to the server through UEC2SDlv, and each
 * grid cell is filled from the cached page data with its rank and an alternating background. The
 * cell type puts the entry's value and show1 fields into its own labels.
 */
using UnityEngine;
using GNET.Rpcdata;

public class DlgRankPretige : DlgRankingBase
{

    protected override void RequestPageData(int pageIndex)
    {
        base.RequestPageData(pageIndex);
        UEC2SDlv.RequestRankList(UEGlobal.GetHostPlayerID(), REQUEST_ID + 2000, pageIndex);
    }
    protected override void OnCreateScrollCell(DlgGridCell item, int index)
    {
        if (!_data.ContainsKey(curIndex) || _data[curIndex] == null)
        {
            return;
        }
        var dlgItem = item.GetComponent<DlgRankPretigeCell>();
        if (dlgItem != null)
        {
            // Rank is one-based across pages: pageid 0 with index 0 gives 1, and the first cell of
            // pageid 1 gives PAGE_CELL_COUNT + 1.
            dlgItem.Init(_data[curIndex].items[index] as TopItem, _data[curIndex].pageid * PAGE_CELL_COUNT + index + 1);
            if (index % 2 == 0)
            {
                if (dlgItem.Back1 != null)
                    dlgItem.Back1.SetActive(true);
                if (dlgItem.Back2 != null)
                    dlgItem.Back2.SetActive(false);
            }
            else
            {
                if (dlgItem.Back1 != null)
                    dlgItem.Back1.SetActive(false);
                if (dlgItem.Back2 != null)
                    dlgItem.Back2.SetActive(true);
            }
        }
    }
}

public class DlgRankPretigeCell : DlgRankCell
{
    public UILabel _value;
    
    public override void Init(TopItem data, int rank)
    {
        base.Init(data, rank);
        if (_value != null)
        {
            _value.text = data.value.ToString();
        }
        if (_lv != null)
        {
            _lv.text = data.show1.ToString();
        }
    }
}
