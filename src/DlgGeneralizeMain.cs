using UnityEngine;

/// <summary>
/// Inviting friends (spread): the host's own code and its rewards, and binding the code of the friend who invited the host, one tab each.
/// </summary>
public class DlgGeneralizeMain : DlgPanel
{
    public enum GeneralizeTab
    {
        GENERALIZE = 0,      // DlgGeneralize
        BIND = 1,      // DlgGeneralizeBind
    }

    public const int TAB_COUNT = 2;
    public DlgTabView _gridViewTab;

    private DlgPanel[] mChildDlgs = new DlgPanel[TAB_COUNT];
    private int mShowTabIndex = 0;

    public override void OnPostInit()
    {
        base.OnPostInit();
        string[] names = new string[TAB_COUNT];
        for (int i = 0; i < names.Length; i++)
        {
            // tab labels: GENERALIZE_TAB1 .. GENERALIZE_TAB2
            names[i] = UEGlobal.GetString("GENERALIZE_TAB" + (i + 1));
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
        switch ((GeneralizeTab)index)
        {
            case GeneralizeTab.GENERALIZE:
                mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgGeneralize>(false);
                break;
            case GeneralizeTab.BIND:
                mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgGeneralizeBind>(false);
                break;
        }
    }

    public void ClickTab(GeneralizeTab tab)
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
