/*
 * Shows one page of a ranking list, requesting pages from the server through UEC2SDlv and filling
 * each grid cell from the cached page data. Each cell shows its one-based rank, the entry's value
 * as fight power, show2 as stage, and an alternating background. ResetUI blanks both extra labels.
 */
using UnityEngine;
using GNET.Rpcdata;

class DlgRankWingFightPoint : DlgRankingBase
{

    protected override void RequestPageData(int pageIndex)
    {
        base.RequestPageData(pageIndex);
        UEC2SDlv.RequestRankList(UEGlobal.GetHostPlayerID(), REQUEST_ID + 2000, pageIndex);
    }

    protected override void OnCreateScrollCell(DlgGridCell item, int index)
    {
        // Nothing is filled while the entry for curIndex is missing or null.
        if (!_data.ContainsKey(curIndex) || _data[curIndex] == null)
        {
            return;
        }
        var dlgItem = item.GetComponent<DlgRankWingFightPointCell>();
        if (dlgItem != null)
        {
            // Rank continues across pages: pageid times PAGE_CELL_COUNT plus the cell index plus
            // one, so pageid 0 with index 0 is rank 1.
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

public class DlgRankWingFightPointCell : DlgRankCell
{
    public UILabel _fightPower;
    public UILabel _stage;

    public override void Init(TopItem data, int rank)
    {
        base.Init(data, rank);
        if(_fightPower != null)
        {
            _fightPower.text = data.value.ToString();
        }
        if (_stage != null)
        {
            _stage.text = data.show2.ToString();
        }
    }

    protected override void ResetUI()
    {
        // The base reset runs before the fight power and stage labels are cleared.
        base.ResetUI();
        if (_fightPower != null)
        {
            _fightPower.text = string.Empty;
        }
        if (_stage != null)
        {
            _stage.text = string.Empty;
        }
    }
}
