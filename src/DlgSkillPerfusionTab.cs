/*
 * Hosts two tabs, each backed by its own child dialog, which the UI manager opens when that tab is
 * selected. mChildDlgs holds the opened children by tab index, so showing, hiding and closing this
 * panel is passed on to them.
 */
using UnityEngine;

public class DlgSkillPerfusionTab : DlgPanel
{
    #region Member variables

    public DlgTabView tabView;
    public const int TAB_COUNT = 2;

    private DlgPanel[] mChildDlgs;

    #endregion

    #region Public methods

    /// <summary>
    /// mChildDlgs is allocated before tabView.Init so that OnSelectTab, which returns while the
    /// array is null, can store a child once a tab is chosen. Tab titles come from the localized
    /// keys BLOOD_TAB1 and BLOOD_TAB2.
    /// </summary>
    public override void OnPostInit()
    {
        base.OnInit();

        string[] tabNames = new string[TAB_COUNT];
        for (int i = 0; i < tabNames.Length; i++)
        {
            tabNames[i] = UEGlobal.GetString("BLOOD_TAB" + (i + 1));
        }

        mChildDlgs = new DlgPanel[TAB_COUNT];

        if (tabView != null)
        {
            tabView.Init(tabNames, OnSelectTab);
            tabView.UpdateView(0);
        }
    }


    public override void OnShow()
    {
        base.OnShow();

        if (mChildDlgs == null)
            return;

        for (int i = 0; i < TAB_COUNT; i++)
        {
            if (mChildDlgs[i] != null)
            {
                mChildDlgs[i].Show();
            }
        }
    }


    /// <summary>
    /// Index 0 opens DlgSkillBlood and index 1 opens DlgSkillPerfusion, storing the result in that
    /// slot; any other index closes every child and opens nothing.
    /// </summary>
    private void OnSelectTab(DlgGridCell item, int index)
    {
        if (mChildDlgs == null)
            return;

        //设定最多有一个子界面的时候显示
        for (int i = 0; i < TAB_COUNT; i++)
        {
            if (i != index)
            {
                if (mChildDlgs[i] != null)
                {
                    mChildDlgs[i].Close();
                }
            }
        }

        if (index == 0)
        {

            mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgSkillBlood>(false);

        }
        else if (index == 1)
        {
            mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgSkillPerfusion>(false);
        }
       

       
    }

    /// <summary>
    /// Besides closing the stored children, both child dialog types are closed through the UI
    /// manager, whether or not this panel stored them.
    /// </summary>
    public override void Close()
    {
        base.Close();
        if (mChildDlgs == null)
            return;
        for (int i = 0; i < TAB_COUNT; i++)
        {
            if (mChildDlgs[i] != null)
            {
                mChildDlgs[i].Close();
            }
        }
        UEGlobal.GetUIMan().CloseDialog<DlgSkillBlood>();
        UEGlobal.GetUIMan().CloseDialog<DlgSkillPerfusion>();
    }

    public override void Hide()
    {
        base.Hide();
        if (mChildDlgs == null)
            return;
        for (int i = 0; i < TAB_COUNT; i++)
        {
            if (mChildDlgs[i] != null)
            {
                mChildDlgs[i].Hide();
            }
        }
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        mChildDlgs = null;
    }

    public DlgGridCell GetBloodSkillTab()
    {
        if (tabView != null)
            return tabView.GetCell(0);

        return null;
    }

    public DlgGridCell GetSkillPerfusionTab()
    {
        if (tabView != null)
            return tabView.GetCell(1);

        return null;
    }

    #endregion

    #region DlgBase implementation

    /// <summary>
    /// str must be a decimal tab index; int.Parse throws on anything else, and values outside 0 to
    /// 1 are ignored.
    /// </summary>
    public override void OperateCall(string str)
    {
        base.OperateCall(str);

        int index = int.Parse(str);
        if (index < 0 || index >= TAB_COUNT)
        {
            return;
        }

        if (tabView != null)
        {
            tabView.UpdateView(index);
        }
    }

    #endregion
}
