/*
 * Hosts the guild panel's four tabs, each of which opens a separate child dialog, plus a
 * contribution value and its help button. OnShow closes the panel with an error when the host has
 * no guild. OnPostInit builds tab labels from the string keys LEAGUE_TAB1 to LEAGUE_TAB4, creates
 * the child array and hands OnSelectTab to the tab view. OnSelectTab then closes the other
 * children and opens the chosen one. Close and OnDestroy share the mChildDlgs array, and
 * OperateCall lets outside code switch tabs with a numeric string.
 */
using UnityEngine;

/// <summary>
/// 工会总体面板
/// </summary>
public class DlgLeagueMain : DlgPanel
{
    public const int TAB_COUNT = 4;
    public DlgTabView _gridViewTab = null; //标签页
    public UILabel KpLabel = null;
        public DlgButton KpBtn = null;
		public GameObject ReputaionObj;
	public GameObject KpObj;

    DlgPanel[] mChildDlgs;

    public override void OnShow()
    {
        base.OnShow();
        {
            UEHostPlayer host = UEGlobal.GetHostPlayer();
            if (host == null || host.GetLeague() == null)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_NO_LEAGUE"), DlgTipMan.MessageType.ERROR);
                Close();
                return;
            }
        }
    }

    public override void OnPostInit()
    {
        base.OnPostInit();

        // Without a host player the method returns before mChildDlgs is created; OnSelectTab and
        // Close then leave children alone.
        if (UEGlobal.GetHostPlayer() == null)
            return;

        string[] dialDataStrkz = new string[TAB_COUNT];
        for (int i = 0; i < dialDataStrkz.Length; ++i)
        {
            dialDataStrkz[i] = UEGlobal.GetString(string.Format("LEAGUE_TAB{0}", i + 1));
        }
        mChildDlgs = new DlgPanel[TAB_COUNT];

        _gridViewTab.Init(dialDataStrkz, OnSelectTab);
        _gridViewTab.UpdateView(0);

        //Kp 显示
        if (KpLabel != null)
        {
            UELeague league = UEGlobal.GetHostLeague();
            if (league != null && league.GetDetail() != null)
            {
                // Shows the detail's reputation value at index 3; the label keeps its text if the
                // guild or its detail is missing.
                KpLabel.text = league.GetDetail().GetReputation(3).ToString();
            }
        }

        //Kp Btn
        if (KpBtn != null)
        {
            KpBtn.SetOnClickCallback(KpBtnOnClick);
        }
    }

    /// <summary>
    /// Kp按钮回调函数
    /// </summary>
    private void KpBtnOnClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgLeagueKPHelp>(false);
    }

    /// <summary>
    /// 贡献度和声望的显示
    /// </summary>
    /// <param name="isShow"></param>
    private void ShowKp(bool isShow)
    {
        // The two objects are exclusive: isShow true shows KpObj and hides ReputaionObj. Only tab
        // 2 passes true.
        if (ReputaionObj != null)
        {
            ReputaionObj.SetActive(!isShow);
        }

        if (KpObj != null)
        {
            KpObj.SetActive(isShow);
        }
    }

    /// <summary>
    /// 标签页切换回调函数
    /// </summary>
    /// <param name="item"></param>
    /// <param name="index"></param>
    public void OnSelectTab(DlgGridCell item, int index)
    {
        if (mChildDlgs == null)
            return;

        // Every other stored child is closed first. An index outside 0 to 3 closes all children
        // and opens nothing.
        for (int i = 0; i < TAB_COUNT; ++i)
        {
            if (i != index && mChildDlgs[i] != null)
            {
                mChildDlgs[i].Close();
            }
        }

        if (index == 0)
        {
            mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgLeagueInfoMain>(false);
            ShowKp(false);
        }
        else if (index == 1)
        {
			// The member tab requests page 0 of the member list before opening its dialog.
			if(UEGlobal.GetLeagueMan() != null)
			{
				UEGlobal.GetLeagueMan().RequestLeagueMemberList(0);
			}
			mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgLeagueMemberMain>(false);
			ShowKp(false);
        }
        else if (index == 2)
        {
            mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgLeagueBoss>(false);
            ShowKp(true);
        }
        else if (index == 3)
        {
            mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgLeagueSacrifice>(false);
            ShowKp(false);
        }

    }

    public override void Close()
    {
        base.Close();

        // After the base close, every stored child is closed as well; a panel whose OnPostInit
        // returned early has no array and skips this.
        if (mChildDlgs == null)
            return;

        for (int i = 0; i < TAB_COUNT; ++i)
        {
            if (mChildDlgs[i] != null)
            {
                mChildDlgs[i].Close();
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mChildDlgs = null;
    }

    public override void OperateCall(string str)
    {
        base.OperateCall(str);

        if (string.IsNullOrEmpty(str) || _gridViewTab == null)
        {
            return;
        }

        int index = 0;
        // A string that fails to parse leaves index at 0, which selects the first tab; "2" selects
        // tab 2.
        int.TryParse(str, out index);

        _gridViewTab.SelectCell(index, true);
    }
    public DlgButton GetLeagueTab()
    {
        // Returns the first tab's cell, or null when no tab view is assigned.
        if (_gridViewTab != null)
            return _gridViewTab.GetCell(0);
        return null;
    }
}
