/*
 * Hosts the maid screen's tab bar, money, help and back buttons, and opens one child dialog per
 * tab. OnPostInit fills the tab names and child array before initialising the tab view, so
 * selection callbacks can store children. Selecting a tab closes every other child and opens the
 * chosen one; SERVANT, which opens DlgMaid, is the only tab. OperateCall, ShowChild and OpenChild
 * all select through the tab view, and Close also closes the children.
 */
using UnityEngine;

public class DlgMaidMain : DlgPanel
{
    private int _curTabIndex {get; set;}
    public DlgTabView _gridViewTab;

    public UILabel LabelMoney;
    public DlgButton ButtonMoneyAdd;
    public DlgButton HelpBtn;
    public DlgButton BackBtn;

    /// <summary>
    /// Values are tab indices, and COUNT sizes the tab name and child arrays.
    /// </summary>
    public enum ChildPanelEnum
    {
        SERVANT = 0,
        COUNT = 1,
    }

    private DlgPanel[] _childDlgs = null;


	public override void OnPostInit()
	{
        base.OnPostInit();
        if (ButtonMoneyAdd != null)
        {
            ButtonMoneyAdd.SetOnClickCallback(MoneyAddOnClick);
        }

        string[] tabNames = new string[(int)ChildPanelEnum.COUNT];
        for (int i = 0; i < tabNames.Length; i++)
        {
            tabNames[i] = UEGlobal.GetString("MAIDMAIN_TAB_" + i);
        }

        // Allocated before the tab view is initialised, since OnSelectTab returns early while this
        // array is null.
        _childDlgs = new DlgPanel[(int)ChildPanelEnum.COUNT];
        _gridViewTab.Init(tabNames, OnSelectTab);
        _gridViewTab.UpdateView(0);

        if (HelpBtn != null)
        {
            HelpBtn.SetOnClickCallback(HelpBtnHandler);
        }

        if (BackBtn != null)
        {
            BackBtn.SetOnClickCallback(BackBtnOnClick);
        }
    }

    public override void OperateCall(string str)
    {
        base.OperateCall(str);

        // Takes a tab index as text, e.g. "0" selects SERVANT; indices outside 0 to COUNT-1 are
        // ignored.
        int index = int.Parse(str);

        if (index < (int)ChildPanelEnum.SERVANT
            || index >= (int)ChildPanelEnum.COUNT)
            return;

        if (_gridViewTab != null)
        {
            _gridViewTab.SelectCell(index, true);
        }
    }

    private void BackBtnOnClick()
    {
        this.Close();
    }

    private void MoneyAddOnClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgMidas>(false);
    }

    private void OnSelectTab(DlgGridCell item, int index)
    {
        if (_childDlgs == null)
            return;

        for (int i = 0; i < (int)ChildPanelEnum.COUNT; i++)
        {
            // The selected tab's child is left open, and only the others are closed.
            if (i != index && _childDlgs[i] != null)
            {
                _childDlgs[i].Close();
            }
        }

        switch ((ChildPanelEnum)index)
        {
            case ChildPanelEnum.SERVANT:
                _childDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgMaid>(false);
                break;

        }
    }

    public void ShowChild(ChildPanelEnum childType)
    {
        if (_gridViewTab != null)
        {
            _gridViewTab.SelectCell((int)childType, true);
        }
    }

    public DlgPanel OpenChild(ChildPanelEnum childType)
    {
        _gridViewTab.SelectCell((int)childType, true);
        // Returns what the tab selection stored for this slot.
        return _childDlgs[(int)childType];
    }

    public override void Close()
    {
        base.Close();
        for (int i = 0; i < (int)ChildPanelEnum.COUNT; i++)
        {
            if (_childDlgs[i] != null)
            {
                _childDlgs[i].Close();
            }
        }
    }

    public DlgGridCell GetTabCell(ChildPanelEnum type)
    {
         if (_gridViewTab != null)
         {
             return _gridViewTab.GetCell((int)type);
         }
        return null;
    }

    private void HelpBtnHandler()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgMaidExplain>(false);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // With the array cleared, any later OnSelectTab call returns early.
        _childDlgs = null;
    }

}
