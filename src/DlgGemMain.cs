/// <summary>
/// The gem screens: inlay and compose, one tab each.
/// </summary>
public class DlgGemMain : DlgPanel
{
    public const int TAB_INLAY = 0;
    public const int TAB_COMPOSE = 1;
    public const int TAB_COUNT = 2;

    public DlgTabView _gridViewTab;
    /// <summary>
    /// Holds the open child panel for each tab index; an entry is null when that tab's dialog is
    /// not open from here.
    /// </summary>
    private DlgPanel[] mChilds = new DlgPanel[TAB_COUNT];

    public override void OnPostInit()
    {
        base.OnPostInit();
        string[] names = new string[TAB_COUNT];
        for (int i = 0; i < names.Length; i++)
        {
            // Tab labels come from the keys GEM_TAB1 and GEM_TAB2, numbered from one.
            names[i] = UEGlobal.GetString("GEM_TAB" + (i + 1));
        }
        _gridViewTab.Init(names, OnSelectTab);
        _gridViewTab.UpdateView(0);
    }

    public void OnSelectTab(DlgGridCell item, int index)
    {
        // Closes every other tab's panel first so that only the chosen tab's dialog stays open;
        // the chosen entry is then reopened and overwritten.
        for (int i = 0; i < mChilds.Length; i++)
        {
            if (i != index && mChilds[i] != null)
            {
                mChilds[i].Close();
                mChilds[i] = null;
            }
        }
        // Tab indexes other than the two constants open nothing.
        if (index == TAB_INLAY)
        {
            mChilds[index] = UEGlobal.GetUIMan().OpenDialog<DlgGemInlay>(false);
        }
        else if (index == TAB_COMPOSE)
        {
            mChilds[index] = UEGlobal.GetUIMan().OpenDialog<DlgGemCompose>(false);
        }
    }

    public override void OnClose()
    {
        // Child dialogs are closed along with the main panel so that no tab outlives it.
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
}
