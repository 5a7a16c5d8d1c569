/// <summary>
/// The servant pages of the companion hub: servants, summon slots, shapes and the collection, one
/// tab each.
/// </summary>
public class DlgServantPropertyMain : DlgPanel
{
    /// <summary>
    /// Tab order: each value is both the index of its tab cell and the slot in mChilds for the
    /// panel that tab opens, and TAB_COUNT sizes both arrays, so a new tab belongs before
    /// TAB_COUNT.
    /// </summary>
    public enum TabType
    {
        DLG_SERVANT_MAIN = 0,
        DLG_SERVANT_SUMMON,
        DLG_SERVANT_SHAPE,
        DLG_SERVANT_COLLECTION,
        TAB_COUNT,
    }

    public DlgTabView _gridViewTab;
    /// <summary>
    /// Holds at most one open child panel, stored under the index of the selected tab; every other
    /// slot stays null.
    /// </summary>
    private DlgPanel[] mChilds = new DlgPanel[(int)TabType.TAB_COUNT];

    public override void OnPostInit()
    {
        base.OnPostInit();
        string[] names = new string[(int)TabType.TAB_COUNT];
        for (int i = 0; i < names.Length; i++)
        {
            // Tab titles come from keys numbered from 1, so tab 0 reads SERVANT_TAB1 and the last
            // tab reads SERVANT_TAB4.
            names[i] = UEGlobal.GetString("SERVANT_TAB" + (i + 1));
        }
        _gridViewTab.Init(names, OnSelectTab);
        _gridViewTab.UpdateView(0);
    }

    public void OnSelectTab(DlgGridCell item, int index)
    {
        // Every other tab's panel is closed before the chosen one opens, so switching never leaves
        // two pages open; the chosen slot is not closed here and is overwritten by the new
        // OpenDialog result.
        for (int i = 0; i < mChilds.Length; i++)
        {
            if (i != index && mChilds[i] != null)
            {
                mChilds[i].Close();
                mChilds[i] = null;
            }
        }
        switch ((TabType)index)
        {
            case TabType.DLG_SERVANT_MAIN:
                mChilds[index] = UEGlobal.GetUIMan().OpenDialog<DlgServantMain>(false);
                break;
            case TabType.DLG_SERVANT_SUMMON:
                mChilds[index] = UEGlobal.GetUIMan().OpenDialog<DlgServantSummon>(false);
                break;
            case TabType.DLG_SERVANT_SHAPE:
                mChilds[index] = UEGlobal.GetUIMan().OpenDialog<DlgServantShape>(false);
                break;
            case TabType.DLG_SERVANT_COLLECTION:
                mChilds[index] = UEGlobal.GetUIMan().OpenDialog<DlgServantCollection>(false);
                break;
        }
    }

    public override void OnClose()
    {
        // Child panels close before the hub's own close, so none of them stays open after the hub.
        for (int i = 0; i < mChilds.Length; i++)
        {
            if (mChilds[i] != null)
            {
                mChilds[i].Close();
                mChilds[i] = null;
            }
        }
        base.OnClose();
    }

    public void ShowSummon()
    {
        _gridViewTab.SelectCell((int)TabType.DLG_SERVANT_SUMMON, true);
    }

    public DlgGridCell GetFirstTab()
    {
        return _gridViewTab.GetCell((int)TabType.DLG_SERVANT_MAIN);
    }

    public DlgGridCell GetSummonTab()
    {
        return _gridViewTab.GetCell((int)TabType.DLG_SERVANT_SUMMON);
    }

    public DlgGridCell GetShapeTab()
    {
        return _gridViewTab.GetCell((int)TabType.DLG_SERVANT_SHAPE);
    }

    public DlgGridCell GetCollectTab()
    {
        return _gridViewTab.GetCell((int)TabType.DLG_SERVANT_COLLECTION);
    }
}
