/*
 * Shows a stack of task-complete notifications, with one grid cell added per call to
 * ShowTaskComplte. Each Tick asks every cell whether it can be deleted, collects those task IDs,
 * and then removes them through OnClickCallBack with isClick false. The panel closes itself once
 * the grid has no cells left. Cells call the same handler with isClick true when clicked; that
 * removes every cell with the task ID and opens the daily, weekly or achievement dialog focused on
 * that task.
 */
using UnityEngine;
using System.Collections.Generic;

public class DlgTaskComplete : DlgPanel
{

	public DlgGridView _gridView;

	/// <summary>
	/// Holds the task IDs to drop, so RemoveCell is not called while the scan loop is still walking
	/// the grid's cell list.
	/// </summary>
	private List<uint> _deleteList = new List<uint>();


    public override void OnInit()
    {
        base.OnInit();
		_gridView.Init(0, null, null);
		_gridView.UpdateView(-1);
    }

	public void ShowTaskComplte(uint taskID)
	{
		// A new cell is appended even if one for this task ID is already showing; OnClickCallBack
		// matches on task ID, so duplicates are removed together.
		DlgGridCell cell = _gridView.AddCell();
		if (cell == null) return ;
		DlgTaskCompleteCell taskCell = cell.GetComponent<DlgTaskCompleteCell>();
		if (taskCell == null) return ;
		taskCell.Init(taskID, OnClickCallBack);
	}

	protected override void Tick()
	{
		base.Tick();
		_deleteList.Clear();
		List<DlgGridCell> cells = _gridView.GetCellList();
		// An empty or missing list means every notification has gone, so the panel closes.
		if (cells == null || cells.Count <= 0)
		{
			Close();
			return ;
		}

		for (int i=0; i<cells.Count; ++i)
		{
			DlgGridCell cell = cells[i];
			if (cell == null) continue;
			DlgTaskCompleteCell taskCell = cell as DlgTaskCompleteCell;
			if (taskCell == null) continue;
			if (taskCell.CanBeDeleted())
			{
				_deleteList.Add(taskCell.GetTaskID());
			}
		}

		for (int i=0; i<_deleteList.Count; ++i)
		{
			// Passing false removes the cells without opening any task dialog.
			OnClickCallBack(_deleteList[i], false);
		}
		_deleteList.Clear();
	}

	public override void OnShow()
	{
		base.OnShow();
		// Lays out the cells again each time the panel is shown.
		_gridView.Reposition();
	}

	// isClick 表示是响应点击操作的
	private void OnClickCallBack(uint taskID, bool isClick)
	{
		List<DlgGridCell> cells = _gridView.GetCellList();
		// If there is nothing left to remove, the panel closes without handling navigation.
		if (cells.Count <= 0)
		{
			Close();
			return ;
		}

		for (int i=0; i<cells.Count; ++i)
		{
			DlgGridCell cell = cells[i];
			if (cell == null) continue;
			DlgTaskCompleteCell taskCell = cell as DlgTaskCompleteCell;
			if (taskCell == null) continue;
			if (taskCell.GetTaskID() == taskID)
			{
				_gridView.RemoveCell(cell);
			}
		}

		// Only a real click navigates; timed and polled removals stop after removing the cells.
		if (isClick)
		{
			UETaskMan taskMan = UEGlobal.GetTaskMan();
			if (taskMan == null) return ;
			UETaskDef.UETask taskTempl = taskMan.GetTaskTempByID(taskID);
			if (taskTempl == null) return ;

			if (taskTempl.IsDaily())
			{
				// 到具体的 Daily Panel 界面里面
				UETaskUIMan taskUIMan = UEGlobal.GetTaskUIMan();
				if (taskUIMan == null) return ;
				UETaskUIMan.TASK_DATELY_TYPE type = taskUIMan.GetTypeByTaskId(taskID);
				// NormalTask goes to the daily tab; every other daily type goes to the weekly tab.
				if (type == UETaskUIMan.TASK_DATELY_TYPE.NormalTask)
				{
					// The main dialog is opened and switched to the tab first; the child panel is
					// then fetched so it can be focused on the task.
					DlgTaskMain mainPanel = UEGlobal.GetUIMan().OpenDialog<DlgTaskMain>();
					if (mainPanel != null)
					{
						mainPanel.ClickTab(DlgTaskMain.TaskTab.DailyTask);
					}

					DlgDailyTask dailyPanel = UEGlobal.GetUIMan().OpenDialog<DlgDailyTask>();
					if (dailyPanel != null)
					{
						dailyPanel.FocusOnTask(taskID);
					}
				}
				else 
				{
					DlgTaskMain mainPanel = UEGlobal.GetUIMan().OpenDialog<DlgTaskMain>();
					if (mainPanel != null)
					{
						mainPanel.ClickTab(DlgTaskMain.TaskTab.WeeklyTask);
					}

					DlgWeeklyTask weeklyPanel = UEGlobal.GetUIMan().OpenDialog<DlgWeeklyTask>();
					if (weeklyPanel != null)
					{
						weeklyPanel.FocusOnTask(taskID);
					}
				}
			}
			else if (taskTempl.IsAchievement())
			{
				// 到成就界面里面
				DlgAdventureMain adventurePanel = UEGlobal.GetUIMan().OpenDialog<DlgAdventureMain>();
				if (adventurePanel != null)
				{
					adventurePanel.OpenSubPanel(DlgAdventureMain.TabType.ACHIEVEMENT);
					// GetDialog is used instead of OpenDialog because OpenSubPanel is expected to
					// have opened the achievement panel; if it did not, focusing is skipped.
					DlgAdventureAchieve achievePanel = UEGlobal.GetUIMan().GetDialog<DlgAdventureAchieve>();
					if (achievePanel != null)
					{
						achievePanel.FocusOnTask(taskID);
					}
				}
			}
		}
	}

    protected override void OnDestroy()
    {
		base.OnDestroy();
		// Dropping the list after destroy means a later Tick would fail instead of working on
		// stale data.
		_deleteList = null;
    }
}
