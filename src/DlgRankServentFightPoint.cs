/*
 * Shows one page of a ranking list, requesting pages from the server through UEC2SDlv and filling
 * each grid cell from the cached page data. Each cell gets its one-based rank, the entry's value
 * as fight power, show2 as star and an alternating background. ResetUI blanks both extra labels.
 */
using UnityEngine;
using GNET.Rpcdata;

class DlgRankServentFightPoint : DlgRankingBase
{

    protected override void RequestPageData(int pageIndex)
    {
        base.RequestPageData(pageIndex);
        UEC2SDlv.RequestRankList(UEGlobal.GetHostPlayerID(), REQUEST_ID + 2000, pageIndex);
    }

    protected override void OnCreateScrollCell(DlgGridCell item, int index)
    {
        // Cells created before the entry for curIndex has arrived are left unchanged.
        if (!_data.ContainsKey(curIndex) || _data[curIndex] == null)
        {
            return;
        }
        var dlgItem = item.GetComponent<DlgRankServentFightPointCell>();
        if (dlgItem != null)
        {
            dlgItem.Init(_data[curIndex].items[index] as TopItem, _data[curIndex].pageid * PAGE_CELL_COUNT + index + 1);
            // Even indexes show Back1 and odd ones Back2, so index 0 uses Back1 and the rows
            // alternate.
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

class DlgRankServentFightPointCell : DlgRankCell
{
    public UILabel _fightPower;
    public UILabel _star;

    public override void Init(TopItem data, int rank)
    {
        base.Init(data, rank);
        if(_fightPower != null)
        {
            _fightPower.text = data.value.ToString();
        }
        if (_star != null)
        {
            _star.text = data.show2.ToString();
        }
    }

    protected override void ResetUI()
    {
        // The base reset runs first, then the two labels this cell adds are cleared.
        base.ResetUI();
        if (_fightPower != null)
        {
            _fightPower.text = string.Empty;
        }
        if (_star != null)
        {
            _star.text = string.Empty;
        }
    }
}
