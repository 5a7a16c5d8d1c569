/*
 * Activity cell for the league main dialog. It adds a help button that opens the help dialog at
 * this cell's Index, a task icon, and a time-limit red point on the first two cells.
 */
using System;
using UnityEngine;
using BelraVex;
using GNET.Common;
using GNET.Rpcdata;
using GNET.GameLeagueCS2;

public class DlgLeagueActivityCell : DlgActivityInfoCell
{
	public DlgButton HelpBtn;
	public UISprite Icon;

	public override void OnInit()
	{
		base.OnInit();
		if (HelpBtn != null)
		{
			HelpBtn.SetOnClickCallback(HelpBtnOnClick);
		}
	}

	void HelpBtnOnClick()
	{
		DlgLeagueActivityHelp dlg = UEGlobal.GetUIMan().OpenDialog<DlgLeagueActivityHelp>();
		if (dlg != null)
		{
			dlg.ShowHelp(Index);
		}
	}

	protected override void UpdateTask()
	{
		base.UpdateTask();

		// set img
		if (Icon != null)
		{
            // The sprite name is the file name taken from the task's icon path.
            UEUITools.SetSpriteName(Icon, CommonUtility.GetFileName(mActivity.GetTaskIcon(Index), false), UEUITools.SpriteSetType.None);
		}
	}

    // 关闭父窗口
    protected override void CloseParentDlg()
    {
        UEGlobal.GetUIMan().CloseDialog<DlgLeagueMain>();
    }

    protected override void ShowDoing(bool isShow)
    {
        base.ShowDoing(isShow);
        // Only indices 0 and 1 mirror the doing state with a time-limit red point.
        if (Index < 2)
        {
            ShowRedPoint(isShow, DlgButton.RedPointType.TimeLimit);
        }
    }
}
