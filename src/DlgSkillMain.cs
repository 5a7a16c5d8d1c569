/// <summary>
/// The skill screens: active skills and runes, passive skills, bloodline skills (with their
/// perfusion) and guild skills, one tab each.
/// </summary>
public class DlgSkillMain : DlgPanel
{
    /// <summary>
    /// Tab order: each value is both the tab cell index and the mChilds slot for that tab's panel.
    /// BLOOD opens the perfusion tab panel and LEAGUE opens the guild skill panel.
    /// </summary>
    public enum TabType
    {
        ACTIVE = 0,
        PASSIVE,
        BLOOD,
        LEAGUE,
        TAB_COUNT,
    }

    public DlgTabView _gridViewTab;
    /// <summary>
    /// Holds at most one live child panel, under the index of the selected tab.
    /// </summary>
    private DlgPanel[] mChilds = new DlgPanel[(int)TabType.TAB_COUNT];

    public override void OnPostInit()
    {
        base.OnPostInit();
        string[] names = new string[(int)TabType.TAB_COUNT];
        for (int i = 0; i < names.Length; i++)
        {
            // Titles use keys numbered from 1, so tab 0 reads SKILL_TAB1 and the last tab reads
            // SKILL_TAB4.
            names[i] = UEGlobal.GetString("SKILL_TAB" + (i + 1));
        }
        _gridViewTab.Init(names, OnSelectTab);
        _gridViewTab.UpdateView(0);
    }

    public void OnSelectTab(DlgGridCell item, int index)
    {
        // Every other tab's panel closes before the chosen one opens; the chosen slot is not
        // closed and is overwritten with the new OpenDialog result.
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
            case TabType.ACTIVE:
                mChilds[index] = UEGlobal.GetUIMan().OpenDialog<DlgSkillActive>(false);
                break;
            case TabType.PASSIVE:
                mChilds[index] = UEGlobal.GetUIMan().OpenDialog<DlgSkillPassive>(false);
                break;
            case TabType.BLOOD:
                mChilds[index] = UEGlobal.GetUIMan().OpenDialog<DlgSkillPerfusionTab>(false);
                break;
            case TabType.LEAGUE:
                mChilds[index] = UEGlobal.GetUIMan().OpenDialog<DlgLeagueSkill>(false);
                break;
        }
    }

    public override void OnClose()
    {
        // Children close before the base close, so none of them stays open after the hub.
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

    public DlgGridCell GetActiveSkillTab()
    {
        return _gridViewTab.GetCell((int)TabType.ACTIVE);
    }

    public DlgGridCell GetPassiveSkillTab()
    {
        return _gridViewTab.GetCell((int)TabType.PASSIVE);
    }

    public DlgGridCell GetBloodSkillTab()
    {
        return _gridViewTab.GetCell((int)TabType.BLOOD);
    }
}
