/*
 * OnPostInit builds the tab names and shows the stored tab. The tab view calls OnSelectTab, which
 * closes every other tab's dialog and opens the chosen one, keeping it in mChildDlgs so Close can
 * shut it as well. ClickTab lets outside code jump to a tab, initialising the panel first when
 * needed.
 */
using UnityEngine;

/// <summary>
/// Appearance window: skins and weapon flash effects, one tab each.
/// </summary>
public class DlgSkinMain : DlgPanel
{
    public enum SkinTab
    {
        SKIN = 0,      // DlgSkin
        FLASH = 1,      // DlgFlash
    }

    public const int TAB_COUNT = 2;
    public DlgTabView _gridViewTab;

    /// <summary>
    /// One slot per SkinTab value, holding the dialog opened for that tab or null.
    /// </summary>
    private DlgPanel[] mChildDlgs = new DlgPanel[TAB_COUNT];
    private int mShowTabIndex = 0;

    public override void OnPostInit()
    {
        base.OnPostInit();
        string[] names = new string[TAB_COUNT];
        for (int i = 0; i < names.Length; i++)
        {
            // tab labels: SKIN_TAB1 .. SKIN_TAB2
            names[i] = UEGlobal.GetString("SKIN_TAB" + (i + 1));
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
        // The index is cast straight to SkinTab, so an index past FLASH opens nothing and leaves
        // its slot null.
        switch ((SkinTab)index)
        {
            case SkinTab.SKIN:
                mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgSkin>(false);
                break;
            case SkinTab.FLASH:
                mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgFlash>(false);
                break;
        }
    }

    public void ClickTab(SkinTab tab)
    {
        if (!mIsInited)
        {
            Init();
        }
        // Kept in step with the selection, since OnPostInit passes this index to UpdateView.
        mShowTabIndex = (int)tab;
        _gridViewTab.SelectCell((int)tab, true);
    }

    public DlgGridCell GetSkinTab()
    {
        return _gridViewTab != null ? _gridViewTab.GetCell((int)SkinTab.SKIN) : null;
    }

    public DlgGridCell GetFlashTab()
    {
        return _gridViewTab != null ? _gridViewTab.GetCell((int)SkinTab.FLASH) : null;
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
