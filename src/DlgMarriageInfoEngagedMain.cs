using UnityEngine;

/// <summary>
/// Engaged couple's window: opening the wedding, the wedding dress and the wedding kind, one tab each.
/// </summary>
public class DlgMarriageInfoEngagedMain : DlgPanel
{
    public enum ENGAGED_MAIN_CHILD
    {
        EngagedOpen = 0,      // DlgMarriageInfoEngagedWeddingOpen
        EngagedDress = 1,      // DlgMarriageInfoEngagedDress
        EngagedWedding = 2,      // DlgMarriageInfoEngagedWedding
    }

    public const int TAB_COUNT = 3;
    public DlgTabView _gridViewTab;

    private DlgPanel[] mChildDlgs = new DlgPanel[TAB_COUNT];
    private int mShowTabIndex = 0;

    public override void OnPostInit()
    {
        base.OnPostInit();
        string[] names = new string[TAB_COUNT];
        for (int i = 0; i < names.Length; i++)
        {
            // tab labels: MARRY_ENGAGED_TAB1 .. MARRY_ENGAGED_TAB3
            names[i] = UEGlobal.GetString("MARRY_ENGAGED_TAB" + (i + 1));
        }
        _gridViewTab.Init(names, OnSelectTab);
        _gridViewTab.UpdateView(mShowTabIndex);
    }

    private void OnSelectTab(DlgGridCell item, int index)
    {
        mShowTabIndex = index;
        // only the chosen tab's dialog stays open
        for (int i = 0; i < TAB_COUNT; i++)
        {
            if (i != index && mChildDlgs[i] != null)
            {
                mChildDlgs[i].Close();
                mChildDlgs[i] = null;
            }
        }
        switch ((ENGAGED_MAIN_CHILD)index)
        {
            case ENGAGED_MAIN_CHILD.EngagedOpen:
                mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgMarriageInfoEngagedWeddingOpen>(false);
                break;
            case ENGAGED_MAIN_CHILD.EngagedDress:
                mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgMarriageInfoEngagedDress>(false);
                break;
            case ENGAGED_MAIN_CHILD.EngagedWedding:
                mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgMarriageInfoEngagedWedding>(false);
                break;
        }
    }

    public void TabSelect(ENGAGED_MAIN_CHILD tab)
    {
        if (!mIsInited)
        {
            Init();
        }
        mShowTabIndex = (int)tab;
        _gridViewTab.SelectCell((int)tab, true);
    }

    public override void Close()
    {
        base.Close();
        // the tabs' dialogs are panels of their own
        for (int i = 0; i < TAB_COUNT; i++)
        {
            if (mChildDlgs[i] != null)
            {
                mChildDlgs[i].Close();
                mChildDlgs[i] = null;
            }
        }
    }
}
