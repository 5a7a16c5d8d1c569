using UnityEngine;
using GNET.Rpcdata;

/// <summary>
/// One row of a ranking: rank, name and level (show1), on one of two alternating backgrounds;
/// the subclasses add their own figures.
/// </summary>
public class DlgRankCell : DlgGridCell
{
    public UILabel _rank;
    public UILabel _name;
    public UILabel _lv;
    public GameObject Back1;
    public GameObject Back2;

    protected TopItem mData;

    public virtual void Init(TopItem data, int rank)
    {
        ResetUI();
        mData = data;
        if (data == null)
        {
            return;
        }
        if (_rank != null)
        {
            _rank.text = rank.ToString();
        }
        if (_name != null)
        {
            _name.text = data.name != null ? data.name.getString("UNICODE") : string.Empty;
        }
        if (_lv != null)
        {
            _lv.text = data.show1.ToString();
        }
    }

    protected virtual void ResetUI()
    {
        if (_rank != null)
        {
            _rank.text = string.Empty;
        }
        if (_name != null)
        {
            _name.text = string.Empty;
        }
        if (_lv != null)
        {
            _lv.text = string.Empty;
        }
    }
}
