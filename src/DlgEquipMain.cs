/// <summary>
/// The equipment screens: strengthen, upgrade, recast, inherit, polish and forge (compose,
/// decompose), one tab each.
/// </summary>
public class DlgEquipMain : DlgPanel
{
    public enum ChildPanelEnum
    {
        strengthen = 0,
        upgrade,
        recast,
        inherit,
        polish,
        forge,
        COUNT,
    }

    public DlgTabView _gridViewTab;
    /// <summary>
    /// One open page per tab, indexed by ChildPanelEnum and sized by COUNT.
    /// </summary>
    private DlgPanel[] mChilds = new DlgPanel[(int)ChildPanelEnum.COUNT];

    public override void OnPostInit()
    {
        base.OnPostInit();
        string[] names = new string[(int)ChildPanelEnum.COUNT];
        for (int i = 0; i < names.Length; i++)
        {
            // Tab titles are EQUIP_TAB1 to EQUIP_TAB6, index plus one, in enum order.
            names[i] = UEGlobal.GetString("EQUIP_TAB" + (i + 1));
        }
        _gridViewTab.Init(names, OnSelectTab);
        // Starts on tab 0, the strengthen page.
        _gridViewTab.UpdateView(0);
    }

    public void OnSelectTab(DlgGridCell item, int index)
    {
        // Closes every other open page first, so only the chosen tab's page stays open. The chosen
        // page itself is not closed, and OpenDialog is called for it again.
        for (int i = 0; i < mChilds.Length; i++)
        {
            if (i != index && mChilds[i] != null)
            {
                mChilds[i].Close();
                mChilds[i] = null;
            }
        }
        // The enum order must match the tab order, because the tab index is cast straight to
        // ChildPanelEnum.
        mChilds[index] = OpenChildDialog((ChildPanelEnum)index);
    }

    private static DlgPanel OpenChildDialog(ChildPanelEnum child)
    {
        switch (child)
        {
            case ChildPanelEnum.strengthen: return UEGlobal.GetUIMan().OpenDialog<DlgEquipStrengthen>(false);
            case ChildPanelEnum.upgrade: return UEGlobal.GetUIMan().OpenDialog<DlgEquipUpgrade>(false);
            case ChildPanelEnum.recast: return UEGlobal.GetUIMan().OpenDialog<DlgEquipRecast>(false);
            case ChildPanelEnum.inherit: return UEGlobal.GetUIMan().OpenDialog<DlgEquipInherit>(false);
            case ChildPanelEnum.polish: return UEGlobal.GetUIMan().OpenDialog<DlgEquipPolish>(false);
            case ChildPanelEnum.forge: return UEGlobal.GetUIMan().OpenDialog<DlgEquipForge>(false);
        }
        return null;
    }

    // Selects a tab and gives its page
    public DlgPanel OpenChild(ChildPanelEnum child)
    {
        _gridViewTab.SelectCell((int)child, true);
        // Read after the select, so this returns whatever the tab's selection left in mChilds,
        // which may be null.
        return mChilds[(int)child];
    }

    public DlgGridCell GetTabCell(ChildPanelEnum child)
    {
        return _gridViewTab.GetCell((int)child);
    }

    public override void OnClose()
    {
        // Closes every page so that none outlives the tab screen.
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
