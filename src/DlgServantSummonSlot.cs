/*
 * Child panel that shows five fight slots in a grid and serves both DlgServantSummon and
 * DlgServantMain as parent. Its tap handling depends on which parent it has. Slots below
 * SummonLocationNum show the summoned servant at that index, and higher slots are built with no
 * item and the second Init flag set. Tapping a locked slot offers a paid unlock after a level
 * check. Tapping an empty slot opens the summon view of DlgServantPropertyMain. Tapping a filled
 * slot recalls the servant under the summon parent or opens its info dialog under the main parent.
 */
using UnityEngine;

public class DlgServantSummonSlot : DlgChild
{
    public DlgGridView ServantFightView;

    public override void OnInit()
    {
        base.OnInit();
        // Fixed at five cells, matching the loop bound in SelectFirstServant; ServantFightView
        // must be assigned before OnInit runs.
        ServantFightView.Init(5, OnCreateServantCell,OnSelectServantCell);
    }

    public void UpdateView()
    {
        if (UEGlobal.GetHostServant() != null)
            ServantFightView.UpdateView(-1);
    }

    void OnCreateServantCell(DlgGridCell cell, int index)
    {
        DlgServantCell servantCell = cell as DlgServantCell;
        if (servantCell != null && UEGlobal.GetHostServant() != null)
        {
            if (index < UEGlobal.GetHostServant().SummonLocationNum)
            {
                UEHostServant.ServantItem servantItem = UEGlobal.GetHostServant().GetSummonServant(index);
                servantCell.Init(servantItem);
            }
            else {
                servantCell.Init(null, true);
            }
            // Only under the summon parent does cell component 0 follow the summoned state, shown
            // for summoned slots and hidden otherwise.
            if( ParentPanel is DlgServantSummon )
            {
                Transform trans = servantCell.GetCellComponent<Transform>(0);
                if (trans != null)
                    trans.gameObject.SetActive(servantCell.IsSummoned());
            }
        }
    }

    void OnSelectServantCell(DlgGridCell cell, int index)
    {
        DlgServantCell servantCell = cell as DlgServantCell;
        if (UEGlobal.GetHostServant() != null)
        {
            // With 2 locations opened, a tap on index 3 or 4 gets the in-order notice naming slot
            // 3, while a tap on index 2 falls through to the locked-slot unlock prompt.
            if (index > UEGlobal.GetHostServant().SummonLocationNum)
            {
                UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("SERVANT_UMLOCK_IN_ORDER"), UEGlobal.GetHostServant().SummonLocationNum + 1), DlgTipMan.MessageType.ERROR, false);
                return;
            }
        }
        if (servantCell != null)
        {
            if (servantCell.IsLocked && UEGlobal.GetHostServant() != null)
            {
                // Checks the level needed for this slot's unlock; if it passes, a yes/no box shows
                // the unlock cost, and UnlockSlotCallback sends the request only on OK.
                if (UIUtility.CheckPlayerLevel(UEGlobal.GetHostServant().GetUnlockSummonLocationRequireLevel(index), true))
                {
                    string str = string.Format(UEGlobal.GetString("SERVANT_SUMMON_SLOT_UMLOCK"), UEGlobal.GetHostServant().GetUnlockSummonLocationCost());
                    UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, str, string.Empty, UnlockSlotCallback);
                }
            }
            else if (servantCell.IsEmptySlot())
            {
                DlgServantPropertyMain dlg = UEGlobal.GetUIMan().GetDialog<DlgServantPropertyMain>() as DlgServantPropertyMain;
                if (dlg != null)
                    dlg.ShowSummon();
            }
            else
            {
                if (ParentPanel is DlgServantSummon)
                {
                    if (servantCell.Item != null && servantCell.Item.BaseConf != null)
                    {
                        UEHostCoolTime coolTimeMan = UEGlobal.GetCoolTimeMan();
                        if (coolTimeMan == null)
                            return;
                        // The same cool time, id 8, gates summoning in DlgServantSummon; while it
                        // is running the tap is ignored.
                        UEHostCoolTime.CoolTime coolTime = coolTimeMan.GetCoolTime(8);
                        if (coolTime == null || coolTime.CurTime > 0)
                            return;
                        if (UEGlobal.GetHostServant() != null)
                            UEGlobal.GetHostServant().RequestRecallServant(servantCell.Item.BaseConf.id);
                        DlgServantSummon dlg = ParentPanel as DlgServantSummon;
                        if (dlg != null && UEGlobal.GetHostServant() != null)
                            dlg.PlayTweenCell(index, UEGlobal.GetHostServant().GetActivedServantIndex(servantCell.Item.GetID()), false);
                    }
                }
                else if (ParentPanel is DlgServantMain)
                {
                    DlgServantInfo servantInfoDlg = UEGlobal.GetUIMan().OpenDialog<DlgServantInfo>(false);
                    if (servantInfoDlg != null)
                        servantInfoDlg.UpdateView(servantCell.Item);
                }
            }
        }
    }

    void UnlockSlotCallback(DlgMsgBox.MB_BUTTON whickBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (whickBtn == DlgMsgBox.MB_BUTTON.OK)
        {            
            UEC2SCmd.CmdSummonLocationUnlock();
        }
    }

    /// <summary>
    /// Scans slots 0 to 4 and selects the first one holding a summoned servant; does nothing if
    /// there is none or no grid view.
    /// </summary>
    public void SelectFirstServant()
    {
        UEHostServant.ServantItem servantItem = null;
        int index = -1;
        for (int i = 0; i < 5; ++i)
        {
            servantItem = UEGlobal.GetHostServant() != null ? UEGlobal.GetHostServant().GetSummonServant(i) : null;
            if(servantItem != null)
            {
                index = i;
                break;
            }
        }
        if(index >= 0 && ServantFightView != null)
        {
            ServantFightView.SelectCell(index, true);
        }
    }
}
