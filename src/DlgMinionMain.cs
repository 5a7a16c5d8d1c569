/// <summary>
/// Hosts four tabbed child dialogs built from localized tab names, keeping a gold label refreshed
/// on every tick. Picking a tab closes the other open children and opens that tab's dialog. Tab
/// switching, back and close first ask any open DlgWingRefinement whether unsaved results block
/// leaving. The Force methods skip that check. Back also closes a fixed set of related dialogs.
/// </summary>
public class DlgMinionMain : DlgPanel
{
    /// <summary>
    /// Sizes the child array and the name array, and bounds OperateCall; the switch in OnSelectTab
    /// handles indexes 0 to 3.
    /// </summary>
    public const int TAB_COUNT = 4;
    public enum TabType { DLG_SERVANT_PROPERTY = 0 }    // the tab indexes of OnSelectTab
    /// <summary>
    /// One slot per tab index, holding the dialog last opened for that tab so a later selection can
    /// close it.
    /// </summary>
    private DlgPanel[] childs;
    public DlgTabView _gridViewTab;
    public UILabel GoldLabel;
    public DlgButton GoldButton;

    public DlgMinionMain()
    {
    }

    public override void OnPostInit()
    {
        base.OnPostInit();
        childs = new DlgPanel[TAB_COUNT];
        string[] gridNames = new string[TAB_COUNT];
        for (int i = 0; i < gridNames.Length; i++)
        {
            // Keys run MINION_TAB1 to MINION_TAB4, one-based while tab indexes are zero-based.
            gridNames[i] = UEGlobal.GetString("MINION_TAB" + (i + 1));
        }

        // childs is allocated above because OnSelectTab indexes it.
        _gridViewTab.Init(gridNames, OnSelectTab);
        _gridViewTab.UpdateView(0);
        GoldButton.SetOnClickCallback(MoneyAddOnClick);
        RefreshGold();
    }

    private void MoneyAddOnClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgMidas>(false);
    }

    public void OnSelectTab(DlgGridCell item, int index)
    {
        // 检测是否在翅膀强化保存时切换Tab或离开界面
        DlgWingRefinement Wingdlg = UIManager.Instance.GetDialog<DlgWingRefinement>();
        // If the refinement dialog must save first, the switch is dropped and cell 2, the tab
        // whose case opens DlgWingMain, is selected again.
        if (Wingdlg != null && Wingdlg.CheckNeedToSave(DlgWingRefinement.NextOperationAfterGiveUpSaveResult.MinionTab))
        {
            if (_gridViewTab != null)
            {
                _gridViewTab.SelectCell(2, false);
            }
            return;
        }
        // The chosen slot is not closed here; it is overwritten below with the dialog OpenDialog
        // returns.
        for (int i = 0; i < childs.Length; i++)
        {
            if (index != i && childs[i] != null)
            {
                childs[i].Close();
            }
        }
        switch (index)
        {
            case 0:
                childs[index] = UEGlobal.GetUIMan().OpenDialog<DlgServantPropertyMain>(false);
                break;
            case 1:
                childs[index] = UEGlobal.GetUIMan().OpenDialog<DlgMountSecondPage>(false);
                break;
            case 2:
                childs[index] = UEGlobal.GetUIMan().OpenDialog<DlgWingMain>(false);
                break;
            case 3:
                childs[index] = UEGlobal.GetUIMan().OpenDialog<DlgHorcrux>(false);
                // Opening the Horcrux tab also clears its new-item red point, when a red point
                // manager exists.
                if (UEGlobal.GetRedPointMan() != null)
                {
                    UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.Horcrux, false);
                }
                break;
        }
    }

    protected override void BackButtonOnClick()
    {
        // 检测是否在翅膀强化保存时离开界面
        DlgWingRefinement Wingdlg = UIManager.Instance.GetDialog<DlgWingRefinement>();
        // A pending save keeps the panel open.
        if (Wingdlg != null && Wingdlg.CheckNeedToSave(DlgWingRefinement.NextOperationAfterGiveUpSaveResult.MinionBack))
        {
            return;
        }
        // CloseOther also closes dialogs kept in no slot, such as DlgServantInfo, DlgServantSummon
        // and DlgWingRefinement.
        base.BackButtonOnClick();
        CloseOther();
    }

    /// <summary>
    /// Same back action with no wing refinement save check.
    /// </summary>
    public void ForceClickBakcButton()
    {
        base.BackButtonOnClick();
        CloseOther();
    }

    protected override void CloseButtonOnClick()
    {
        // 检测是否在翅膀强化保存时离开界面
        DlgWingRefinement Wingdlg = UIManager.Instance.GetDialog<DlgWingRefinement>();
        if (Wingdlg != null && Wingdlg.CheckNeedToSave(DlgWingRefinement.NextOperationAfterGiveUpSaveResult.MinionClose))
        {
            return;
        }
        base.CloseButtonOnClick();
    }

    public void ForceClickCloseButton()
    {
        // Unlike the back path, closing does not call CloseOther.
        base.CloseButtonOnClick();
    }

    private void CloseOther()
    {
        UEGlobal.GetUIMan().CloseDialog<DlgMountSecondPage>();
        UEGlobal.GetUIMan().CloseDialog<DlgServantMain>();
        UEGlobal.GetUIMan().CloseDialog<DlgMount>();
        UEGlobal.GetUIMan().CloseDialog<DlgServantInfo>();
        UEGlobal.GetUIMan().CloseDialog<DlgServantPropertyMain>();
        UEGlobal.GetUIMan().CloseDialog<DlgServantCollection>();
        UEGlobal.GetUIMan().CloseDialog<DlgServantSummon>();
        UEGlobal.GetUIMan().CloseDialog<DlgServantExpStone>();
        UEGlobal.GetUIMan().CloseDialog<DlgHorcrux>();
        // 翅膀相关界面
        UEGlobal.GetUIMan().CloseDialog<DlgWingMain>();
        UEGlobal.GetUIMan().CloseDialog<DlgWingRefinement>();
        UEGlobal.GetUIMan().CloseDialog<DlgWing>();
    }

    public override void OperateCall(string str)
    {
        base.OperateCall(str);
        int index;
        // str is read as a tab index: "3" shows the Horcrux tab, while "abc", "-1" or "4" are
        // ignored.
        if (!int.TryParse(str, out index))
        {
            return;
        }
        if (index < 0 || index >= TAB_COUNT) return;

        if (_gridViewTab != null)
        {
            _gridViewTab.UpdateView(index);
        }
    }


    protected override void Tick()
    {
        base.Tick();
        // Refreshing every tick lets gold bought through DlgMidas show without any explicit
        // notification.
        RefreshGold();
    }

    public void RefreshGold()
    {
        UEHostTreasure treasure = UEGlobal.GetHostTreasure();
        if (GoldLabel != null && treasure != null)
        {
            GoldLabel.text = treasure.GetMoneyStr();
        }
    }

    public DlgButton GetServantTab()
    {
        if (_gridViewTab != null)
        {
            // Cell 0 is the tab whose case opens DlgServantPropertyMain.
            return _gridViewTab.GetCell(0);
        }
        return null;
    }
}
