/*
 * Hosts a two-tab wing window in which tab 0 opens DlgWing and tab 1 opens DlgWingRefinement,
 * keeping each opened child in mChildDlgs so that a switch or Close can shut the others. Tab 1 is
 * grayed and refused unless the host wing reports at least one quenchable wing, a flag set by
 * ReFreshQuenchingTab. OnSelectTab answers tab clicks and first lets the refinement page block
 * leaving it. SelectTab is a caller-driven switch that also moves the tab highlight and passes the
 * wing chosen in DlgWing to the refinement dialog. Both return early until OnPostInit has created
 * mChildDlgs.
 */
using Games.LogicObj;
using UnityEngine;

public  class DlgWingMain : DlgPanel
{
  /// <summary>
  /// Sizes both the tab-name array and mChildDlgs; index 1 is the quenching tab.
  /// </summary>
  public const int TAB_COUNT  = 2;
  const int QuenchingTabIndex = 1;
  const int refreshPeroid = 2000;
  public DlgTabView wing_Tab;
  public DlgPanel[] mChildDlgs;

  public DlgButton HelpBtn;

  public override void OnPostInit()
  {
    base.OnPostInit();
    var tabNames = new string[TAB_COUNT];
    for (int i = 0; i < tabNames.Length; i++)
    {
      // Keys are 1-based, so the tabs read WINGQUENCHING_TAB1 and WINGQUENCHING_TAB2.
      tabNames[i] = UEGlobal.GetString("WINGQUENCHING_TAB" + (i + 1));
    }
    mChildDlgs = new DlgPanel[TAB_COUNT];
    if (wing_Tab != null)
    {
      wing_Tab.NotSelectIfIndexSame = true;
      wing_Tab.Init(tabNames, OnSelectTab);
      wing_Tab.UpdateView(0);
    }

    refreshCounter.period = refreshPeroid;
    refreshCounter.pause = false;

    // Runs after wing_Tab.Init so that the quenching cell exists when it is grayed or enabled.
    ReFreshQuenchingTab();

    if (HelpBtn != null)
    {
      HelpBtn.SetOnClickCallback(HelpBtnOnClick);
    }
  }

  public void ReFreshQuenchingTab()
  {
    DlgGridCell quenchingCell = null;
    if (wing_Tab != null)
    {
      quenchingCell = wing_Tab.GetCell(QuenchingTabIndex);
    }
    if (quenchingCell == null)
    {
      return;
    }
    var hostWing = UEGlobal.GetHostUser().HostWing;
    if (hostWing != null)
    {
      // For example, GetCanQuenchingNum returning 0 grays the tab and makes both tab switches
      // refuse index 1.
      isCanOpenQuenchingPage = hostWing.GetCanQuenchingNum() > 0;
      quenchingCell.SetGray(!isCanOpenQuenchingPage);
    }
    else
    {
      isCanOpenQuenchingPage = false;
      quenchingCell.SetGray(true);
    }

  }

  private void HelpBtnOnClick()
  {

  }

  public void OnSelectTab(DlgGridCell item, int index)
  {
    if (mChildDlgs == null)
      return;

    if (index == 0)
    {
      var refinementPage = UIManager.Instance.GetDialog<DlgWingRefinement>();
      if (refinementPage != null)
      {
        // When the refinement page needs its result saved, the switch is cancelled: the highlight
        // goes back to the quenching tab and no dialog is closed or opened.
        if (refinementPage.CheckNeedToSave(DlgWingRefinement.NextOperationAfterGiveUpSaveResult.SwitchTab))
        {
          if (wing_Tab != null)
          {
            wing_Tab.SelectCell(QuenchingTabIndex, false);
          }
          return;
        }
      }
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
      // Stored so that later tab switches and Close can close this dialog.
      mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgWing>(false);
    }
    else if (index == QuenchingTabIndex)
    {
      if (isCanOpenQuenchingPage)
      {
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
        var dlgrefinement = UEGlobal.GetUIMan().OpenDialog<DlgWingRefinement>(false);
        mChildDlgs[index] = dlgrefinement;
      }
      else
      {
        // On refusal, an error notice is shown and the highlight falls back to tab 0.
        UEGlobal.ShowNotify(UEGlobal.GetString("WINGQUENCHING_NOTOPEN"), DlgTipMan.MessageType.ERROR, false);
        if (wing_Tab != null)
        {
          wing_Tab.SelectCell(0, false);
        }
      }

    }
  }

  /// <summary>
  /// Unlike OnSelectTab, this skips the unsaved-result check and selects the tab cell itself.
  /// </summary>
  public void SelectTab(int index)
  {
    if (mChildDlgs == null)
      return;

    if (index == 0)
    {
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
      if (wing_Tab != null)
      {
        wing_Tab.SelectCell(0, false);
      }
      mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgWing>(false);
    }
    else if (index == QuenchingTabIndex)
    {
      if (isCanOpenQuenchingPage)
      {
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
        if (wing_Tab != null)
        {
          wing_Tab.SelectCell(QuenchingTabIndex, false);
        }
        // Stays 0 when DlgWing is not open.
        int seletID = 0;
        var dlgWing = UEGlobal.GetUIMan().GetDialog<DlgWing>();
        if (dlgWing != null)
        {
            seletID = dlgWing.mCurSelWingID;
        }
        var dlgrefinement = UEGlobal.GetUIMan().OpenDialog<DlgWingRefinement>(false);
        mChildDlgs[index] = dlgrefinement;
        if (dlgrefinement != null)
        {
            // Called after OpenDialog so the selection goes to the instance that was just shown.
            dlgrefinement.SelectWing(seletID);
        }

      }
      else
      {
        UEGlobal.ShowNotify(UEGlobal.GetString("WINGQUENCHING_NOTOPEN"), DlgTipMan.MessageType.ERROR, false);
        if (wing_Tab != null)
        {
          wing_Tab.SelectCell(0, false);
        }
      }

    }
  }

  public override void Close()
  {
    base.Close();
    for (int i = 0; i < TAB_COUNT; i++)
    {
      if (mChildDlgs[i] != null)
      {
        mChildDlgs[i].Close();
      }
    }
    // Also closes both dialog types through the UI manager, whether or not they are held in
    // mChildDlgs.
    UEGlobal.GetUIMan().CloseDialog<DlgWing>();
    UEGlobal.GetUIMan().CloseDialog<DlgWingRefinement>();
  }

  protected override void OnDestroy()
  {
    base.OnDestroy();
    // After this, both tab-switch methods return immediately.
    mChildDlgs = null;
  }


  public override void OperateCall(string str)
  {
    base.OperateCall(str);
    // Treats the string as a tab index; out-of-range values are ignored, and a non-numeric string
    // makes int.Parse throw FormatException.
    int idx = int.Parse(str);
    if (idx < 0 || idx >= TAB_COUNT)
    {
      return;
    }

    if (wing_Tab != null)
    {
      wing_Tab.UpdateView(idx);
    }


  }
        UECounter refreshCounter = new UECounter();
  bool isCanOpenQuenchingPage;
}
