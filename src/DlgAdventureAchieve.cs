/*
 * Groups achievement rows into main categories and sub-categories and shows them in two grids.
 * BuildCategories walks the rows once, finding or creating each row's category and sub-category by
 * id and counting total and completed tasks on both levels. Selecting a category asks its cell to
 * build sub-category entries and shows the first sub-category; clicking one of those entries calls
 * OnClickSubCategory. ShowSubCategory turns each task id into an AchievementDetailParam in
 * mContents and rebuilds the content grid, and mShownSub remembers it so Refresh can show it
 * again. Claiming only sends the notify; the shown state changes only when Refresh runs.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Achievements: the categories and sub-categories of the achievement rows (UIDataAchievement)
/// with how many of each are done, and the achievements of the chosen sub-category with their
/// progress, awards and claim button. Claiming sends the task notify that takes the award.
/// </summary>
public class DlgAdventureAchieve : DlgPanel
{
    public enum AchievementCellState
    {
        NORMAL,         // not done yet
        GET_AWARD,      // done, award waits
        FINISHED,       // award taken
    }

    public class SubCategory
    {
        public int id;
        public string name;
        public string typeIcon;
        /// <summary>
        /// Task ids in row order; FocusOnTask and Refresh search this list.
        /// </summary>
        public List<int> achievementList = new List<int>();
        /// <summary>
        /// curFinishedCount counts the rows whose task is complete and maxCount counts all rows;
        /// both are rebuilt from zero by BuildCategories.
        /// </summary>
        public int curFinishedCount;
        public int maxCount;
    }

    public class MainCategory
    {
        public int id;
        public string name;
        public string typeIcon;
        public List<SubCategory> subCategoryList = new List<SubCategory>();
    }

    // A category cell's data.
    public class InnerData
    {
        public MainCategory _mainCategoryData;
        public int categoryFinishedAchievementCount;
        public int categoryAchievementMaxCount;
    }

    // An achievement cell's data.
    public class AchievementDetailParam
    {
        public uint _achievementID;
        public string _name;
        public string _des;
        public int _curScore;
        public int _maxScore;
        public AwardType _awardType1;
        public long _awardCount1;
        public int _awardID1;
        public AwardType _awardType2;
        public long _awardCount2;
        public int _awardID2;
        /// <summary>
        /// Holds the three-way state MakeDetail picks, not a yes/no flag.
        /// </summary>
        public AchievementCellState _needGetAward;
    }

    public DlgGridView CategoryView;
    public DlgGridView ContentView;

    private List<InnerData> mCategories = new List<InnerData>();
    private List<AchievementDetailParam> mContents = new List<AchievementDetailParam>();
    /// <summary>
    /// Points into the mCategories of the build that was current when it was shown; after a rebuild
    /// it is a stale object.
    /// </summary>
    private SubCategory mShownSub;

    public override void OnPostInit()
    {
        base.OnPostInit();
        BuildCategories();
        if (CategoryView != null)
        {
            CategoryView.Init(mCategories.Count, OnCreateCategory, OnSelectCategory);
            CategoryView.UpdateView(0);
        }
    }

    // Groups the achievement rows by category and sub-category and counts the done ones.
    void BuildCategories()
    {
        // Without this clear, Refresh would add every row again and double all counts.
        mCategories.Clear();
        List<UIDataAchievement> rows = UEGlobal.GetUIDataMan().GetDataList<UIDataAchievement>(UIDataType.Achievement);
        UEHostTask hostTask = UEGlobal.GetHostTaskMan();
        // A null row list leaves no categories and an empty grid.
        for (int i = 0; rows != null && i < rows.Count; i++)
        {
            UIDataAchievement row = rows[i];
            InnerData inner = null;
            // Linear search by id; categories keep first-appearance order, so rows with categories
            // 1, 2, 1 give mCategories [1, 2].
            for (int j = 0; j < mCategories.Count; j++)
            {
                if (mCategories[j]._mainCategoryData.id == row.category)
                {
                    inner = mCategories[j];
                }
            }
            if (inner == null)
            {
                inner = new InnerData();
                inner._mainCategoryData = new MainCategory();
                inner._mainCategoryData.id = row.category;
                inner._mainCategoryData.name = row.categoryName;
                inner._mainCategoryData.typeIcon = row.categoryIcon;
                mCategories.Add(inner);
            }
            SubCategory sub = null;
            for (int j = 0; j < inner._mainCategoryData.subCategoryList.Count; j++)
            {
                if (inner._mainCategoryData.subCategoryList[j].id == row.subCategory)
                {
                    sub = inner._mainCategoryData.subCategoryList[j];
                }
            }
            if (sub == null)
            {
                sub = new SubCategory();
                sub.id = row.subCategory;
                sub.name = row.subCategoryName;
                sub.typeIcon = row.subCategoryIcon;
                inner._mainCategoryData.subCategoryList.Add(sub);
            }
            sub.achievementList.Add(row.taskID);
            sub.maxCount++;
            inner.categoryAchievementMaxCount++;
            // Example: a sub-category with three rows, two of them complete, ends with
            // curFinishedCount 2 and maxCount 3, and its category gains the same amounts.
            if (hostTask != null && hostTask.IsTaskComplete((uint)row.taskID))
            {
                sub.curFinishedCount++;
                inner.categoryFinishedAchievementCount++;
            }
        }
    }

    void OnCreateCategory(DlgGridCell item, int index)
    {
        DlgAchievementCell cell = item.GetComponent<DlgAchievementCell>();
        // The index guard skips grid cells beyond the built categories.
        if (cell != null && index < mCategories.Count)
        {
            cell.Init(index, mCategories[index], OnClickSubCategory);
        }
    }

    void OnSelectCategory(DlgGridCell item, int index)
    {
        DlgAchievementCell cell = item.GetComponent<DlgAchievementCell>();
        if (cell != null)
        {
            cell.CreateSubCategories();
        }
        // A category with no sub-categories leaves the previously shown achievements in place.
        if (index < mCategories.Count && mCategories[index]._mainCategoryData.subCategoryList.Count > 0)
        {
            ShowSubCategory(mCategories[index]._mainCategoryData.subCategoryList[0]);
        }
    }

    void OnClickSubCategory(InnerData data, int index)
    {
        if (data != null && data._mainCategoryData != null && index < data._mainCategoryData.subCategoryList.Count)
        {
            ShowSubCategory(data._mainCategoryData.subCategoryList[index]);
        }
    }

    void ShowSubCategory(SubCategory sub)
    {
        mShownSub = sub;
        mContents.Clear();
        for (int i = 0; sub != null && i < sub.achievementList.Count; i++)
        {
            mContents.Add(MakeDetail((uint)sub.achievementList[i]));
        }
        if (ContentView != null)
        {
            ContentView.Init(mContents.Count, OnCreateContent, null);
            ContentView.UpdateView(-1);
        }
    }

    static AchievementDetailParam MakeDetail(uint taskID)
    {
        AchievementDetailParam param = new AchievementDetailParam();
        param._achievementID = taskID;
        UETaskMan taskMan = UEGlobal.GetTaskMan();
        UEHostTask hostTask = UEGlobal.GetHostTaskMan();
        // A missing manager or task template falls back to an empty name and description and zero
        // scores and awards.
        UETaskDef.UETask task = taskMan != null ? taskMan.GetTaskTempByID(taskID) : null;
        param._name = taskMan != null ? taskMan.GetTaskName(taskID) : string.Empty;
        param._des = taskMan != null ? taskMan.GetTaskDesc(taskID) : string.Empty;
        param._maxScore = task != null ? task.maxFinishCount : 0;
        UETaskDef.ActiveTask active = hostTask != null ? hostTask.GetActiveTaskByID(taskID) : null;
        param._curScore = active != null ? active.progress : 0;
        param._awardType1 = AwardType.AchievementPoint;
        param._awardCount1 = task != null ? task.GetAchievementAwardPoint() : 0;
        param._awardType2 = AwardType.Exp;
        param._awardCount2 = task != null ? task.GetExpAwardPoint() : 0;
        // The award check comes first, so a task for which both calls are true shows GET_AWARD;
        // FINISHED needs a complete task with no claimable award.
        if (hostTask != null && hostTask.CanGetTaskAward(taskID))
        {
            param._needGetAward = AchievementCellState.GET_AWARD;
        }
        else if (hostTask != null && hostTask.IsTaskComplete(taskID))
        {
            param._needGetAward = AchievementCellState.FINISHED;
        }
        else
        {
            param._needGetAward = AchievementCellState.NORMAL;
        }
        return param;
    }

    void OnCreateContent(DlgGridCell item, int index)
    {
        DlgAchievementContentCell cell = item.GetComponent<DlgAchievementContentCell>();
        if (cell != null && index < mContents.Count)
        {
            cell.Init(index, mContents[index], OnGetAward);
        }
    }

    void OnGetAward(uint taskID)
    {
        // Only sends the request; mContents and the counts stay as they are until Refresh.
        UEC2SCmd.UEGSC2STaskNotify(TaskNotifyType.GetReward, taskID);
    }

    // The host's tasks changed: the counts and the shown achievements again.
    public void Refresh()
    {
        // The rebuild makes new category objects, and the category grid is re-initialised over
        // them without an UpdateView call.
        BuildCategories();
        if (CategoryView != null)
        {
            CategoryView.Init(mCategories.Count, OnCreateCategory, OnSelectCategory);
        }
        // mShownSub belongs to the old build, so its first task id is used to find the matching
        // sub-category in the new data and show it with fresh progress.
        if (mShownSub != null && mShownSub.achievementList.Count > 0)
        {
            FocusOnTask((uint)mShownSub.achievementList[0]);
        }
    }

    // Shows the sub-category that holds the achievement.
    public void FocusOnTask(uint taskID)
    {
        if (!mIsInited)
        {
            Init();
        }
        for (int i = 0; i < mCategories.Count; i++)
        {
            List<SubCategory> subs = mCategories[i]._mainCategoryData.subCategoryList;
            for (int j = 0; j < subs.Count; j++)
            {
                // Task ids are stored as int, hence the cast; the first matching sub-category
                // wins, and an id found nowhere changes nothing.
                if (subs[j].achievementList.Contains((int)taskID))
                {
                    if (CategoryView != null)
                    {
                        CategoryView.SelectCell(i, false);
                    }
                    ShowSubCategory(subs[j]);
                    return;
                }
            }
        }
    }
}
