using UnityEngine;

/// <summary>
/// A servant of the collection: a servant cell with a mark when it can be summoned.
/// </summary>
public class DlgServantCollectionCell : DlgServantCell
{
    public GameObject _canSummonObj;

    // Owned, not out, and a summon slot free
    public bool CanSummon()
    {
        UEHostServant hostServant = UEGlobal.GetHostServant();
        return Item != null && Item.IsActive && !IsSummoned() && hostServant != null && hostServant.GetFreeSummonSlot() >= 0;
    }

    public void ShowCanSummon(bool show)
    {
        if (_canSummonObj != null)
            _canSummonObj.SetActive(show && CanSummon());
    }
}
