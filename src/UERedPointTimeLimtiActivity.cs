/*
 * Drives the time-limited activity dot. CanShow is true when any child task of the limited-time
 * activity is active for the host, and SetRedPointBtns chooses its button chain from the
 * activity's parent type. NORMAL activities mark the activity menu button, the normal activity tab
 * and the activity's own cell. PVP activities mark the PVP button, the competitive arena tab and
 * the matching arena choice cell. The dot uses the TimeLimit style.
 */
using UnityEngine;
using System.Collections.Generic;

public class UERedPointTimeLimtiActivity : UERedPointBase
{
	public override bool CanShow()
	{
        List<UIDataRedPointLevel> _lst = UIDataUtil.GetLstRedPointLevel();
        int _curLvl = UEGlobal.GetHostPlayerLevel();
        // Unlike most sibling rules, this limit check does not require a host player.
        if (_lst != null && _lst.Count > 0 && UEGlobal.IsLimited(_lst[0].activity_limit))
        {
            return false;
        }
		UEHostTask _taskMan = UEGlobal.GetHostTaskMan();/*! 获取任务管理类 */
		if (_taskMan == null)
		{
			return false;
		}
		if (UEGlobal.GetActivityMan() == null)
		{
			return false;
		}
		List<uint> _lst_child = UEGlobal.GetActivityMan().GetActivity(UEActivity.GetLimitTimeActivityID()).GetRelateChildTasks();
		for(int i = 0; i < _lst_child.Count; ++i)
		{
			// Child ids of 0 are skipped; finding the first child among the host's active tasks is
			// enough to show the dot.
			if (_lst_child[i] > 0 && _taskMan.GetActiveTaskByID(_lst_child[i]) != null)
			{
				return true;
			}
		}
		return false;
	}

	protected override void SetRedPointBtns()
	{
		DlgMain _dlgMain = UEGlobal.GetUIMan().GetDialog<DlgMain>();
		if (_dlgMain != null)
		{
			// The main toggle is marked whatever the parent type; a parent type that is neither
			// NORMAL nor PVP gets nothing else.
			this.AddBtn(_dlgMain._openMainButtons);
		}
		UEActivityMan _activityMan = UEGlobal.GetActivityMan();
		int _limitActivity = UEActivity.GetLimitTimeActivityID();
		UEActivity _activity = _activityMan.GetActivity(_limitActivity);
		if(_activity.GetParentType() == ACTIVITY_PARENT_TYPE.NORMAL)
		{
			DlgMainMenu _dlgMainMenu = UEGlobal.GetUIMan().GetDialog<DlgMainMenu>();
			if (_dlgMainMenu != null)
			{
				this.AddBtn(_dlgMainMenu._activeButton);
			}
			DlgActivityMain _dlgActivityMain = UEGlobal.GetUIMan().GetDialog<DlgActivityMain>();
			if (_dlgActivityMain != null)
			{
				this.AddBtn(_dlgActivityMain.GetCell(DlgActivityMain.ActivityTab.ACTIVITY_NORMAL));
			}
			DlgActivity _dlgActivity = UEGlobal.GetUIMan().GetDialog<DlgActivity>();
			if (_dlgActivity != null)
			{
				// The cell is looked up by activity id, so it is marked only if the list currently
				// holds that activity.
				DlgActivityCell _dlgActivityCell = _dlgActivity.GetActivityCellByID(_limitActivity);
				if (_dlgActivityCell != null)
				{
					this.AddBtn(_dlgActivityCell);
				}
			}
		}
		else if(_activity.GetParentType() == ACTIVITY_PARENT_TYPE.PVP)
		{
			DlgMainMenu _dlgMainMenu = UEGlobal.GetUIMan().GetDialog<DlgMainMenu>();
			if (_dlgMainMenu != null)
			{
				this.AddBtn(_dlgMainMenu.ButtonPVP);
			}
			DlgArenaMain _dlgArenaMain = UEGlobal.GetUIMan().GetDialog<DlgArenaMain>();
			if (_dlgArenaMain != null)
			{
				this.AddBtn(_dlgArenaMain.GetTab(DlgArenaMain.TabType.COMPETITIVE));
			}
			DlgArenaChoice _dlgArenaChoice = UEGlobal.GetUIMan().GetDialog<DlgArenaChoice>();
			if (_dlgArenaChoice != null)
			{
				// Same lookup by id as in the NORMAL branch, but in the arena choice dialog.
				DlgActivityCell _dlgActivityCell = _dlgArenaChoice.GetActivityCellByID(_limitActivity);
				if (_dlgActivityCell != null)
				{
					this.AddBtn(_dlgActivityCell);
				}
			}
		}
	}
	public override DlgButton.RedPointType GetRedPointType()
	{
		return DlgButton.RedPointType.TimeLimit;
	}
}
