using UnityEngine;

/// <summary>
/// Engaged couple's window: the wedding kinds, the wedding dress, the invitations and opening the
/// wedding, one tab each, in that order (the invitation page's Pre and Next go to its neighbours).
/// </summary>
public class DlgMarriageInfoEngagedMain : DlgPanel
{
    public enum ENGAGED_MAIN_CHILD
    {
        EngagedWedding = 0,      // DlgMarriageInfoEngagedWedding
        EngagedDress = 1,      // DlgMarriageInfoEngagedDress
        EngagedSendInvite = 2,      // DlgMarriageInfoEngagedSendInvite
        EngagedOpen = 3,      // DlgMarriageInfoEngagedWeddingOpen
    }

    public const int TAB_COUNT = 4;
    public DlgTabView _gridViewTab;

    private DlgPanel[] mChildDlgs = new DlgPanel[TAB_COUNT];
    private int mShowTabIndex = 0;

    public override void OnPostInit()
    {
        base.OnPostInit();
        string[] names = new string[TAB_COUNT];
        for (int i = 0; i < names.Length; i++)
        {
            // tab labels: MARRY_ENGAGED_TAB1 .. MARRY_ENGAGED_TAB4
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
            case ENGAGED_MAIN_CHILD.EngagedSendInvite:
                mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgMarriageInfoEngagedSendInvite>(false);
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
