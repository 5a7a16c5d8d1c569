/*
 * OnShow finds the switchProf row whose prof matches the host's profession, fills both sides from
 * it and disables the button of the branch the host already has. Both buttons go through Choose,
 * which sends a switch-branch command on the session and closes the panel. Nothing is sent when
 * there is no session or host, or when the branch is already the host's.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Switching the profession branch: the two branches of the host's profession (the switchProf
/// table) with their names and descriptions; choosing one asks the server to switch.
/// </summary>
public class DlgSwitchProf : DlgPanel
{
    public UILabel _nameLeft;
    public UILabel _desLeft;
    public UILabel _nameRight;
    public UILabel _desRight;
    public DlgButton _chooseLeftBtn;
    public DlgButton _chooseRightBtn;
    public GameObject _tip;

    /// <summary>
    /// Row found by the last OnShow, or null when the host's profession has no row; both button
    /// handlers do nothing while it is null.
    /// </summary>
    private UIDataSwitchProf mRow;

    public override void OnInit()
    {
        base.OnInit();
        _chooseLeftBtn.SetOnClickCallback(OnChooseLeft);
        _chooseRightBtn.SetOnClickCallback(OnChooseRight);
    }

    public override void OnShow()
    {
        base.OnShow();
        mRow = null;
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        List<UIDataSwitchProf> rows = UIDataUtil.GetLstSwitchProf();
        for (int i = 0; host != null && rows != null && i < rows.Count; i++)
        {
            if (rows[i].prof == host.Profession)
            {
                mRow = rows[i];
                break;
            }
        }
        // With no matching row the labels and button states keep whatever they showed before.
        if (mRow == null)
        {
            return;
        }
        _nameLeft.text = mRow.branchNameLeft;
        _desLeft.text = mRow.branchDesLeft;
        _nameRight.text = mRow.branchNameRight;
        _desRight.text = mRow.branchDesRight;
        // The button for the branch the host is already on gets false, so only the other branch is
        // offered.
        _chooseLeftBtn.SetEnable(host.Branch != mRow.branchLeft, true);
        _chooseRightBtn.SetEnable(host.Branch != mRow.branchRight, true);
    }

    // The host just became able to switch
    public void ShowTip()
    {
        if (_tip != null)
        {
            _tip.SetActive(true);
        }
    }

    private void Choose(int branch)
    {
        UESession session = UEGlobal.GetSession();
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (session == null || host == null || host.Branch == branch)
        {
            return;
        }
        UEGSC2SSwitchBranch cmd = new UEGSC2SSwitchBranch();
        cmd.branch = branch;
        session.SendGameData(cmd);
        Close();
    }

    private void OnChooseLeft()
    {
        if (mRow != null)
            Choose(mRow.branchLeft);
    }

    private void OnChooseRight()
    {
        if (mRow != null)
            Choose(mRow.branchRight);
    }
}
