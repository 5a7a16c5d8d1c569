/*
 * Drives the horcrux panel: a scroll list of horcrux cells built from the UI config list, and
 * three child panels (lock, upgrade, break), of which RefreshUI shows one based on the stage the
 * host horcrux manager reports for the selected id. Selecting a cell stores its id and UI data,
 * updates the name label and weapon preview, then refreshes. The public result handlers refresh
 * the matching cell and, when the result concerns the current selection, the visible child.
 * Entering or leaving the break stage plays a tween and shows or hides the looping effect node.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DlgHorcrux : DlgPanel
{
    public DlgScrollView HorScrollView;

    public UILabel HorcruxNameLabel;

    public DlgWeaponPreivew WeaponPreivew;

    public DlgHorcruxLockChild LockChild;

    public DlgHorcruxUpgradeChild UpgradeChild;

    public DlgHorcruxBreakChild BreakChild;

    public GameObject BreakEffectNode;

    public DlgButton HelpBtn;

    /// <summary>
    /// Host horcrux manager; when it is null, RefreshUI and the selected-item part of
    /// HorcruxUpgradeRe do nothing.
    /// </summary>
    private UEHostHorcrux mHorMan;

    /// <summary>
    /// Indexed by cell index in HorCellCreate and HorCellSelect, so cell i shows entry i.
    /// </summary>
    private List<UIDataHorcrux> mHorConfigLst;

    private uint mCurSelectHorId;

    private UIDataHorcrux mCurUIData;

    /// <summary>
    /// Last stage RefreshUI acted on; it starts at the enum's default value and is used only to
    /// detect stage transitions.
    /// </summary>
    private UEHostHorcrux.HorcruxStageType mCurstageType;

    public string BreakLoopEffectPath = "Effect&UI&Prefabs&UI_RenWuJiaoXiao";

    public string BreakEffectPath = "Effect&UI&Prefabs&UI_ZuoQiJinJie";

    /// <summary>
    /// Tween group played on a failed break; stage transitions use group 9 in PlayerBreakEffect.
    /// </summary>
    private int mBreakFailTweenGroup = 11;

    public DlgHorcrux()
        : base()
    {
    }

    public override void OnPostInit()
    {
        base.OnPostInit();

        // Each child is optional; a missing one is skipped here and in every later call that
        // touches it.
        if (null != LockChild)
        {
            LockChild.Init();
        }
        if (null != UpgradeChild)
        {
            UpgradeChild.Init();
        }
        if (null != BreakChild)
        {
            BreakChild.Init();
        }

        mHorMan = UEGlobal.GetHostHorcruxMan();
        // The list must be loaded before the scroll view is initialised, because the create and
        // select callbacks index into it.
        mHorConfigLst = UIDataUtil.GetLstHorcrux();

        // With no config list the scroll view is not initialised, so no cell is created or
        // selected.
        if (null != HorScrollView && mHorConfigLst != null)
        {
            HorScrollView.Init(mHorConfigLst.Count, HorCellCreate, HorCellSelect);
            HorScrollView.UpdateView(0);
        }

        if (null != BreakEffectNode)
        {
            // The looping break effect is attached once here; PlayerBreakEffect later shows or
            // hides it by activating or deactivating the node.
            UEGlobal.GetUIMan().AddEffect(BreakLoopEffectPath, BreakEffectNode.transform, null, null);
        }

        if (null != HelpBtn)
        {
            HelpBtn.SetOnClickCallback(HelpBtnOnclick);
        }
    }

    void HorCellCreate(DlgGridCell cell, int index)
    {
        DlgHorcruxCell horcruxCell = cell as DlgHorcruxCell;

        if (null != horcruxCell)
        {
            horcruxCell.Init(mHorConfigLst[index]);
        }
    }

    void  HorCellSelect(DlgGridCell cell, int index)
    {
        DlgHorcruxCell horcruxCell = cell as DlgHorcruxCell;
        if (null != horcruxCell)
        {
            mCurSelectHorId = horcruxCell.GetHorId();
            mCurUIData = horcruxCell.GetUIData();

            if (null != HorcruxNameLabel)
            {
                // The name comes from the config list by index, while the id and data come from
                // the cell itself.
                HorcruxNameLabel.text = mHorConfigLst[index].name;
            }

            if (null != WeaponPreivew)
            {
                WeaponPreivew.RefreshUIByHorcrux(mCurSelectHorId, 0);
            }

            RefreshUI();
        }
    }

    void RefreshUI()
    {
        if (mHorMan == null)
        {
            return;
        }

        // Lock shows the lock child, Break shows the break child, and any other stage shows the
        // upgrade child; the shown child is then reset with the selected UI data.
        UEHostHorcrux.HorcruxStageType stageType = mHorMan.GetHorStage(mCurSelectHorId);

        if (stageType == UEHostHorcrux.HorcruxStageType.Lock)
        {
            if (null != LockChild)
            {
                LockChild.Show();

                LockChild.ResetHorcruxInfo(mCurUIData);
            }

            if (null != UpgradeChild)
            {
                UpgradeChild.Hide();
            }

            if (null != BreakChild)
            {
                BreakChild.Hide();
            }
        }
        else if (stageType == UEHostHorcrux.HorcruxStageType.Break)
        {
            if (null != LockChild)
            {
                LockChild.Hide();
            }

            if (null != UpgradeChild)
            {
                UpgradeChild.Hide();
            }

            if (null != BreakChild)
            {
                BreakChild.Show();

                BreakChild.ResetHorcruxInfo(mCurUIData);
            }
        }
        else
        {
            if (null != LockChild)
            {
                LockChild.Hide();
            }

            if (null != UpgradeChild)
            {
                UpgradeChild.Show();

                UpgradeChild.ResetHorcruxInfo(mCurUIData);
            }

            if (null != BreakChild)
            {
                BreakChild.Hide();
            }

        }

        //阶段变化
        if (mCurstageType != stageType)
        {
            // For example, going from Break to an upgrade stage plays group 9 with forward false
            // and deactivates the effect node. Going into Break plays it forward and activates the
            // node. A change between two non-break stages only updates the stored stage.
            if (mCurstageType == UEHostHorcrux.HorcruxStageType.Break)
            {
                PlayerBreakEffect(false);
            }

            if (stageType == UEHostHorcrux.HorcruxStageType.Break)
            {
                PlayerBreakEffect(true);
            }

            mCurstageType = stageType;
        }
    }

    public void UnlockHorcrux(uint horcruxId)
    {
        // The cell is refreshed whatever is selected; the panels are refreshed only when the
        // unlocked horcrux is the one on screen.
        RefreshCellInfo(horcruxId);

        if (horcruxId == mCurSelectHorId)
        {
            RefreshUI();
        }
    }

    public void HorcruxBreakRe(uint horcruxId, bool success)
    {
        // On success the panels are refreshed for the current selection, which is not necessarily
        // horcruxId, and then that horcrux's cell is refreshed; the break child gets no direct
        // call.
        if (success == true)
        {
            RefreshUI();

            RefreshCellInfo(horcruxId);
        }
        else
        {
            //突破失败 播放特效动画
            UEUITools.PlayTween(this, mBreakFailTweenGroup, true, null, false);
            if (null != BreakEffectNode)
            {
                UEGlobal.GetUIMan().AddEffect(BreakEffectPath, BreakEffectNode.transform, null, null);
            }
            // Only on failure is the break child told the result, with the id and false.
            if (null != BreakChild)
            {
                BreakChild.BreakRe(horcruxId, success);
            }
        }
    }

    public void HorcruxUpgradeRe(uint horcruxId, int attrIndex)
    {
        RefreshCellInfo(horcruxId);

        if (horcruxId == mCurSelectHorId && mHorMan != null)
        {
            //判断当前是突破还是升级状态
            UEHostHorcrux.HorcruxStageType stageType = mHorMan.GetHorStage(mCurSelectHorId);

            // If an upgrade carries the selected horcrux into the break stage, the whole UI is
            // refreshed so the break child replaces the upgrade child. Otherwise the upgrade child
            // updates just the attribute at attrIndex.
            if (UEHostHorcrux.HorcruxStageType.Break == stageType)
            {
                //更新为突破状态
                RefreshUI();
            }
            else
            {
                if (null != UpgradeChild)
                {
                    UpgradeChild.HorcruxUpgradeRe(horcruxId, attrIndex);
                }
            }
        }
    }

    public void ActiveWeaponRe(uint oldHorcurxId, uint newHorcruxId)
    {
        // Both the horcrux that lost the active weapon and the one that gained it are refreshed,
        // so both cells show the new state.
        RefreshCellInfo(oldHorcurxId);
        RefreshCellInfo(newHorcruxId);

        // These refresh whether or not either id is the current selection.
        if (null != UpgradeChild)
        {
            UpgradeChild.RefreshActive();
        }

        if (null != BreakChild)
        {
            BreakChild.RefreshActive();
        }
    }

    /// <summary>
    /// 刷新Horcrux状态
    /// </summary>
    public void RefreshCellInfo(uint horcruxId)
    {
        if (null != HorScrollView)
        {
            // Linear scan over the created cells: the first cell whose id matches is refreshed and
            // the loop stops. If nothing matches, nothing changes.
            for (int i = 0; i < HorScrollView.GetCellCount(); ++i)
            {
                DlgHorcruxCell cell = HorScrollView.GetCell(i) as DlgHorcruxCell;

                if (null != cell && cell.GetHorId() == horcruxId)
                {
                    cell.RefreshHorState();
                    break;
                }
            }
        }
    }

    void PlayerBreakEffect(bool forward)
    {
        // With forward true this plays tween group 9 forward and activates the effect node; with
        // false it plays it the other way and hides the node.
        UEUITools.PlayTween(this, 9, forward, null, false);

        if (null != BreakEffectNode)
        {
            BreakEffectNode.SetActive(forward);
        }
    }

    void HelpBtnOnclick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgHorcruxHelp>(false);
    }
}
