/*
 * Shopping cart main window with a tab strip, one child panel per tab, and two balance labels.
 * Selecting a tab closes the other children and opens the chosen one, storing its handle; closing
 * the window closes every stored child. Balances are read at init, then again each time a 1000 ms
 * counter, advanced from frame time in Tick, fills.
 */
using UnityEngine;

public class DlgShoppingCartMain : DlgPanel
{

    public enum ChildPanelEnum
    {
        /// <summary>
        /// COUNT sizes the tab names and the child array, so a new tab value must go before it.
        /// </summary>
        SHOPPINGCART = 0,
        COUNT,
    }

    private const int FRESH_PERIOD = 1000;
    public DlgTabView _gridViewTab;

    public UILabel LabelMoney;//用点
    public DlgButton ButtonMoneyAdd;//加号 

    public DlgButton HelpBtn;
    public DlgButton BackBtn;

    public UILabel homeCash_Label;//家园币
    public DlgButton homeCash_Button;   //增加家园币金额

    /// <summary>
    /// One slot per ChildPanelEnum value, filled by OnSelectTab.
    /// </summary>
    private DlgPanel[] _childDlgs;

    private UECounter mCounter;
    
    /// <summary>
    /// Link operation id run by the home cash add button.
    /// </summary>
    public int linkId = 187;

    public DlgShoppingCartMain()
        : base()
    {
    }

    private int _curTabIndex { get; set; }

    public override void OnPostInit()
    {
        base.OnPostInit();

        mCounter = new UECounter();
        mCounter.period = (uint)FRESH_PERIOD;
        // The counter must exist before Tick can count; Tick skips counting while it is null.
        mCounter.Reset(false);

        if (null != ButtonMoneyAdd)
        {
            ButtonMoneyAdd.SetOnClickCallback(MoneyAddOnClick);
        }

        if (null != homeCash_Button)
        {
            homeCash_Button.SetOnClickCallback(OnHomeCashButtionClick);
        }

        string[] tabList = new string[(int)ChildPanelEnum.COUNT];
        for (int i = 0; i < tabList.Length; ++i)
        {
            // Tab names come from keys such as "SHOPPINGCART_MAIN_TAB_0".
            tabList[i] = UEGlobal.GetString("SHOPPINGCART_MAIN_TAB_" + i);
        }
        // The child array is created before the tab view is initialised, because OnSelectTab, the
        // tab callback, writes into it.
        _childDlgs = new DlgPanel[(int)ChildPanelEnum.COUNT];

        //初始化TabView
        if (null != _gridViewTab)
        {
            _gridViewTab.Init(tabList, OnSelectTab);
            _gridViewTab.UpdateView(0);
        }

        if (null != HelpBtn)
        {
            HelpBtn.SetOnClickCallback(HelpBtnHandler);
        }

        if (null != BackBtn)
        {
            BackBtn.SetOnClickCallback(BackBtnOnClick);
        }

        UpdateHomeCashInfo();
    }

    public override void OperateCall(string str)
    {
        base.OperateCall(str);

        // int.Parse throws on text that is not a number; a number outside the tab range is
        // ignored.
        int panelIndex = int.Parse(str);
        if (panelIndex < 0 || panelIndex >= (int)ChildPanelEnum.COUNT)
        {
            return;
        }
        if (null != _gridViewTab)
        {
            _gridViewTab.SelectCell(panelIndex, true);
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

    private void OnHomeCashButtionClick()
    {
        if (UEGlobal.GetLinkOperateMan() != null)
        {
            UEGlobal.GetLinkOperateMan().LinkOperate(linkId, string.Empty);
        }
    }

    private void UpdateHomeCashInfo()
    {
        if (null != LabelMoney && null != UEGlobal.GetHostTreasure())
        {
            LabelMoney.text = UEGlobal.GetHostTreasure().Cash.ToString();
        }

        if (null != homeCash_Label && null != UEGlobal.GetHostPackSet())
        {
            // Home cash is the host's count of item 2523 in the pack set.
            int homeCashNum = UEGlobal.GetHostPackSet().GetItemNum(2523, true);
            homeCash_Label.text = homeCashNum.ToString();
        }
    }

    protected override void Tick()
    {
        base.Tick();
        if (null != mCounter)
        {
            // Frame time is in whole milliseconds, truncated. A 0.0167 s frame adds 16, so about
            // 63 such frames fill the 1000 ms period before the balances refresh.
            int elapsedTime = (int)(UnityEngine.Time.deltaTime * 1000.0f);
            if (mCounter.IncCounter((uint)elapsedTime))
            {
                UpdateHomeCashInfo();
                mCounter.Reset(false);
            }
        }
    }

    private void OnSelectTab(DlgGridCell item, int index)
    {
        if (null == _childDlgs)
        {
            return;
        }
        // Every other child is closed before the chosen one opens, so at most one child stays open
        // through this path.
        for (int i = 0; i < (int)ChildPanelEnum.COUNT; ++i)
        {
            if (i != index && null != _childDlgs[i])
            {
                _childDlgs[i].Close();
            }
        }
        switch ((ChildPanelEnum)index)
        {
            case ChildPanelEnum.SHOPPINGCART:
                {
                    _childDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgHomeShoppingCart>(false);
                }
                break;
        }
    }

    public void ShowChild(ChildPanelEnum childType)
    {
        if (null != _gridViewTab)
        {
            _gridViewTab.SelectCell((int)childType, true);
        }
    }

    public DlgPanel OpenChild(ChildPanelEnum childType)
    {
        _gridViewTab.SelectCell((int)childType, true);
        // Returns the handle stored for that slot, or null if none was stored.
        return _childDlgs[(int)childType];
    }

    public override void Close()
    {
        // The window closes first, then each stored child; empty slots are skipped.
        base.Close();
        for (int i = 0; i < (int)ChildPanelEnum.COUNT; ++i)
        {
            if (null != _childDlgs[i])
            {
                _childDlgs[i].Close();
            }
        }
    }

    public DlgGridCell GetTabCell(ChildPanelEnum type)
    {
        if (null != _gridViewTab)
        {
            return  _gridViewTab.GetCell((int)type);
        }
        return null;
    }

    void HelpBtnHandler()
    {
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        //destroy child
        _childDlgs = null;
    }

}
