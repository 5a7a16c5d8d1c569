/*
 * Lists the adventure rows from UIDataUtil.GetLstAdventure in a grid, and the rank tab decides
 * which task id of each row GetTaskID returns: simple_id for Normal, hard_id for Gold. Choosing a
 * tab sets mRank and rebuilds the grid through Refresh; choosing a row stores mSelected and shows
 * the award and help buttons according to that task's state. Both buttons act on the task of
 * mSelected under the current rank, and FocusOnTask picks the tab and row that hold a given task
 * id.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Adventure levels: the levels of the adventure rows (UIDataAdventure), each raised by its
/// normal task (white star) or its gold task (gold star), on two tabs; each row shows whether its
/// task is done, waits for its award or is still open.
/// </summary>
public class DlgAdventureLevel : DlgPanel
{
    public enum AdventureStarRank
    {
        Normal = 0,
        Gold = 1,
    }

    public DlgTabView RankTab;
    public DlgGridView LevelView;
    public DlgButton GetAwardBtn;
    public DlgButton GoBtn;

    private AdventureStarRank mRank = AdventureStarRank.Normal;
    /// <summary>
    /// -1 means no row is chosen; GetTaskID then returns 0, so both buttons do nothing.
    /// </summary>
    private int mSelected = -1;

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (GetAwardBtn != null)
        {
            GetAwardBtn.SetOnClickCallback(OnGetAwardClick);
        }
        if (GoBtn != null)
        {
            GoBtn.SetOnClickCallback(OnGoClick);
        }
        if (RankTab != null)
        {
            RankTab.Init(new string[] { UEGlobal.GetString("ADVENTURE_STAR_NORMAL"), UEGlobal.GetString("ADVENTURE_STAR_GOLD") }, OnSelectRank);
            RankTab.UpdateView((int)mRank);
        }
    }

    public DlgGridCell GetTab(AdventureStarRank rank)
    {
        return RankTab != null ? RankTab.GetCell((int)rank) : null;
    }

    void OnSelectRank(DlgGridCell cell, int index)
    {
        mRank = (AdventureStarRank)index;
        Refresh();
    }

    uint GetTaskID(int index)
    {
        // Returns 0 when the list is missing or the index is out of range, and callers treat 0 as
        // no task; for example, index 2 on the Gold tab gives lst[2].hard_id.
        List<UIDataAdventure> lst = UIDataUtil.GetLstAdventure();
        if (lst == null || index < 0 || index >= lst.Count)
        {
            return 0;
        }
        return (uint)(mRank == AdventureStarRank.Gold ? lst[index].hard_id : lst[index].simple_id);
    }

    public void Refresh()
    {
        List<UIDataAdventure> lst = UIDataUtil.GetLstAdventure();
        if (LevelView != null)
        {
            LevelView.Init(lst != null ? lst.Count : 0, OnCreateLevel, OnSelectLevel);
            // Passes the remembered row, so switching rank keeps the same level in view under the
            // other task.
            LevelView.UpdateView(mSelected);
        }
    }

    // A level row: the level's name and its task's state.
    void OnCreateLevel(DlgGridCell cell, int index)
    {
        List<UIDataAdventure> lst = UIDataUtil.GetLstAdventure();
        UILabel label = cell.GetComponentInChildren<UILabel>();
        UEHostTask hostTask = UEGlobal.GetHostTaskMan();
        if (label == null || lst == null || index >= lst.Count || hostTask == null)
        {
            return;
        }
        uint taskID = GetTaskID(index);
        // The award check comes first, so a task that is both claimable and complete reads
        // ADVENTURE_CAN_GET.
        string state = hostTask.CanGetTaskAward(taskID) ? "ADVENTURE_CAN_GET" : (hostTask.IsTaskComplete(taskID) ? "ADVENTURE_DONE" : "ADVENTURE_DOING");
        label.text = lst[index].name + " " + UEGlobal.GetString(state);
    }

    void OnSelectLevel(DlgGridCell cell, int index)
    {
        mSelected = index;
        UEHostTask hostTask = UEGlobal.GetHostTaskMan();
        uint taskID = GetTaskID(index);
        if (GetAwardBtn != null)
        {
            GetAwardBtn.Show(hostTask != null && hostTask.CanGetTaskAward(taskID));
        }
        if (GoBtn != null)
        {
            GoBtn.Show(UETaskUtil.IsTaskHaveHelpOperation(taskID));
        }
    }

    // Shows the tab and the row of the task.
    public void FocusOnTask(uint taskID)
    {
        if (!mIsInited)
        {
            Init();
        }
        List<UIDataAdventure> lst = UIDataUtil.GetLstAdventure();
        for (int i = 0; lst != null && i < lst.Count; i++)
        {
            // A row matches on either id; when its simple_id and hard_id are equal, the check
            // below picks the Gold tab.
            if ((uint)lst[i].simple_id == taskID || (uint)lst[i].hard_id == taskID)
            {
                // mSelected is set before the tab changes, because the tab's callback calls
                // Refresh, which updates the grid with mSelected.
                mSelected = i;
                if (RankTab != null)
                {
                    RankTab.SelectCell((uint)lst[i].hard_id == taskID ? (int)AdventureStarRank.Gold : (int)AdventureStarRank.Normal, true);
                }
                if (LevelView != null)
                {
                    LevelView.SelectCell(i, true);
                }
                return;
            }
        }
    }

    void OnGetAwardClick()
    {
        // Uses the rank current at click time, so the same row yields the Normal or Gold task
        // depending on the tab.
        uint taskID = GetTaskID(mSelected);
        if (taskID != 0)
        {
            UEC2SCmd.UEGSC2STaskNotify(TaskNotifyType.GetReward, taskID);
        }
    }

    void OnGoClick()
    {
        uint taskID = GetTaskID(mSelected);
        if (taskID != 0)
        {
            UETaskUtil.HandleTaskHelpOperation(taskID);
        }
    }
}
