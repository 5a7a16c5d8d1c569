/*
 * Holds every activity built from the activity info table and serves the activity screens:
 * per-parent-type lists that are filtered and sorted, lookups by index, ID or open type, the task
 * to trace, dialog opening, and "new activity" red-point state. Init rebuilds the list from
 * UIDataUtil and runs once from the constructor. The two red-point dictionaries map activity IDs
 * to a "new" flag: GetNewOpen computes candidate dictionaries, the Set methods install them, and
 * UEActivity.CheckShowRedPointNew clears single entries. Task-ID lookups scan every slot of every
 * activity; GetTraceID keeps the last match it finds, while OpenLinkDialog stops at the first.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 活动管理器
/// </summary>
public class UEActivityMan
{
    /// <summary>
    /// 所有的活动
    /// </summary>
    private List<UEActivity> mActivitys = new List<UEActivity>();
    /// <summary>
    /// Activity ID to "new" flag for NORMAL-parent activities; any true value keeps the activity
    /// red point lit. SetNewActivityRedPoint swaps in a new dictionary.
    /// </summary>
    public Dictionary<int, bool> RedPointActivity = new Dictionary<int, bool>();
    /// <summary>
    /// Same mapping for PVP-parent activities, swapped by SetNewPVPActivityRedPoint.
    /// </summary>
    public Dictionary<int, bool> RedPointPVPActivity = new Dictionary<int, bool>();

    /// <summary>
    /// 构造函数
    /// </summary>
    public UEActivityMan()
    {
        RedPointActivity.Clear();
        RedPointPVPActivity.Clear();
        Init();
    }
    /// <summary>
    /// 初始化
    /// </summary>
    /// <returns></returns>
    public bool Init()
    {
        // Null rows are skipped; calling Init again discards the earlier UEActivity objects and
        // builds new ones. The result is always true.
        mActivitys.Clear();
        List<UIDataActivityInfo> lstDatas = UIDataUtil.GetLstActivityInfo();
        for (int i = 0; i < lstDatas.Count; i++)
        {
            UIDataActivityInfo data = lstDatas[i];
            if (data == null)
                continue;
            UEActivity activity = new UEActivity(data);
            mActivitys.Add(activity);
        }
        return true;
    }
    /// <summary>
    /// 获取所有的活动
    /// </summary>
    /// <returns></returns>
    public List<UEActivity> GetActivitys()
    {
        return mActivitys;
    }
    /// <summary>
    /// 根据父类型获取活动
    /// </summary>
    /// <param name="parentType">活动父类型</param>
    /// <returns></returns>
    public List<UEActivity> GetActivitysByParentType(ACTIVITY_PARENT_TYPE parentType)
    {
        // Activities of other parent types are dropped, as are LOCK ones whose IsAlwaysShow is
        // false; the remaining ones are ordered by ActivitySort.
        List<UEActivity> lstActivity = new List<UEActivity>();
        for (int i = 0; i < mActivitys.Count; i++)
        {
            if (mActivitys[i].GetParentType() == parentType)
            {
                //不显示的活动
                if (!mActivitys[i].IsAlwaysShow()
                    && mActivitys[i].GetActivityOpenState() == ACTIVITY_OPEN_STATE.LOCK)
                {
                    continue;
                }
                lstActivity.Add(mActivitys[i]);
            }
        }
        lstActivity.Sort(ActivitySort);
        return lstActivity;
    }

    #region sort
    /// <summary>
    /// Orders by the integer value of the open state first, then by show priority, both ascending,
    /// so smaller values come first. Both states are recomputed on every comparison, which queries
    /// task state each time.
    /// </summary>
    private int ActivitySort(UEActivity First, UEActivity Second)
    {
        int state1 = (int)First.GetActivityOpenState();
        int state2 = (int)Second.GetActivityOpenState();
        if (state1 != state2)
        {
            if (state1 > state2)
            {
                return 1;
            }
            return -1;
        }
        if (First.GetShowPriorty() > Second.GetShowPriorty())
        {
            return 1;
        }
        if (First.GetShowPriorty() < Second.GetShowPriorty())
        {
            return -1;
        }
        return 0;
    }
    #endregion

    /// <summary>
    /// 根据索引获取活动
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public UEActivity GetActivityByIndex(int index)
    {
        // Indices outside the list give null rather than throwing.
        if (this.mActivitys != null)
        {
            if (index >= 0 && index < this.mActivitys.Count)
            {
                return this.mActivitys[index];
            }
        }
        return null;
    }
    /// <summary>
    /// 根据ID获取活动
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public UEActivity GetActivity(int id)
    {
        // Linear scan in table order; with duplicate IDs the first activity is returned, and null
        // is returned when none matches.
        if (this.mActivitys != null)
        {
            for (int i = 0; i < this.mActivitys.Count; i++)
            {
                if (this.mActivitys[i] != null
                    && this.mActivitys[i].ActivityID == id)
                {
                    return this.mActivitys[i];
                }
            }
        }
        return null;
    }
    /// <summary>
    /// 根据打开活动类型
    /// </summary>
    /// <param name="activeType"></param>
    /// <returns></returns>
    public UEActivity GetActivityByType(ACTIVITY_TYPE activeType)
    {
        // First activity in table order with this open type, or null.
        if (this.mActivitys != null)
        {
            for (int i = 0; i < this.mActivitys.Count; i++)
            {
                if (this.mActivitys[i] != null
                    && this.mActivitys[i].GetOpenType() == activeType)
                {
                    return this.mActivitys[i];
                }
            }
        }
        return null;
    }
    /// <summary>
    /// 获取追踪的ID
    /// </summary>
    /// <param name="taskID"></param>
    /// <returns></returns>
    public uint GetTraceID(uint taskID = 0)
    {
        // Both managers are needed: hostTask for task state and taskMan for the templates whose
        // canBeShown flag filters candidates. With taskID 0 the best task across all activities is
        // chosen directly.
        UEHostTask hostTask = UEGlobal.GetHostTaskMan();
        UETaskMan taskMan = UEGlobal.GetTaskMan();
        if (hostTask == null || taskMan == null)
        {
            return 0;
        }
        if (taskID == 0)
        {
            return GetTraceIDFromAll();
        }
        else
        {
            //根据taskID查找
            UEActivity activity = null;
            int curIndex = 0;
            // The break leaves only the innermost loop, so scanning continues and the last
            // activity and slot listing taskID are the ones kept.
            for (int i = 0; i < this.mActivitys.Count; i++)
            {
                for (int j = 0; j < UEActivity.TOTAL_TASK_COUNT; j++)
                {
                    List<uint> taskIDs = this.mActivitys[i].ArrRelateTasks[j];
                    for (int k = 0; k < taskIDs.Count; k++)
                    {
                        if (taskID == taskIDs[k])
                        {
                            activity = this.mActivitys[i];
                            curIndex = j;
                            break;
                        }
                    }
                }
            }
            // Preference order: another accepted, unfinished, showable task in the same slot; then
            // any such task in any slot of that activity, which may be taskID itself; then the
            // global choice. A taskID that no activity lists gives 0.
            if (activity != null)
            {
				//遍历查找是否有未完成的
				List<uint> lstTasks = activity.ArrRelateTasks[curIndex];
				for (int i = 0; i < lstTasks.Count; i++)
				{
                    UETaskDef.UETask taskTemp = taskMan.GetTaskTempByID(lstTasks[i]);
					if ((lstTasks[i] != taskID) &&
						hostTask.GetActiveTaskByID(lstTasks[i]) != null &&
						!hostTask.IsTaskComplete(lstTasks[i]) && taskTemp.canBeShown)
					{
						return lstTasks[i];
					}
				}

                for (int i = 0; i < UEActivity.TOTAL_TASK_COUNT; i++)
                {
                    List<uint> taskIDs = activity.ArrRelateTasks[i];
                    for (int j = 0; j < taskIDs.Count; j++)
                    {
                        UETaskDef.UETask taskTemp = taskMan.GetTaskTempByID(taskIDs[j]);
                        if (hostTask.GetActiveTaskByID(taskIDs[j]) != null &&
                        !hostTask.IsTaskComplete(taskIDs[j]) && taskTemp.canBeShown)
                        {
                            return taskIDs[j];
                        }
                    }
                }
                // Nothing suitable in the activity, so the choice falls back to all activities.
                return GetTraceIDFromAll();
            }     
        }
        return 0;
    }
    /// <summary>
    /// 从所有的任务列表里获取TaskID
    /// </summary>
    /// <returns></returns>
    private uint GetTraceIDFromAll()
    {
        UEHostTask hostTask = UEGlobal.GetHostTaskMan();
        if (hostTask == null)
        {
            return 0;
        }
        UETaskMan taskMan = UEGlobal.GetTaskMan();
        if (taskMan == null)
        {
            return 0;
        }
        //循环所有的任务列表
        List<PriotyTask> lstPt = new List<PriotyTask>();
        // Collects every accepted task that is neither complete nor awaiting award collection,
        // tagged with its owning activity's priority; a task listed in several slots or activities
        // is added once per listing.
        for (int i = 0; i < this.mActivitys.Count; i++)
        {
            for (int j = 0; j < UEActivity.TOTAL_TASK_COUNT; j++)
            {
                List<uint> taskIDs = this.mActivitys[i].ArrRelateTasks[j];
                for (int k = 0; k < taskIDs.Count; k++)
                {
                    PriotyTask pt = new PriotyTask();
                    if (hostTask.GetActiveTaskByID(taskIDs[k]) != null
                        && !hostTask.IsTaskComplete(taskIDs[k])
                        && !hostTask.CanGetTaskAward(taskIDs[k]))
                    {
                        pt.id = taskIDs[k];
                        pt.priority = this.mActivitys[i].GetPriority();
                        lstPt.Add(pt);
                    }
                }
            }
        }
        //排序返回
        lstPt.Sort(SortByPriority);
        // After sorting highest priority first, the first candidate whose template exists and can
        // be shown wins; with candidates of priority 1 and 5, the priority-5 task is returned if
        // showable, otherwise the priority-1 one.
        for (int i = 0; i < lstPt.Count; i++)
        {
            UETaskDef.UETask taskTemp = taskMan.GetTaskTempByID(lstPt[i].id);
            if (taskTemp != null 
                && taskTemp.canBeShown)
            {
                return lstPt[i].id;
            }
        }
        return 0;
    }
    /// <summary>
    /// 根据优先级排序
    /// </summary>
    /// <param name="item1"></param>
    /// <param name="item2"></param>
    /// <returns></returns>
    public int SortByPriority(PriotyTask item1, PriotyTask item2)
    {
        // Higher priority sorts first.
        return item1.priority > item2.priority ? -1 : 1;
    }
    /// <summary>
    /// 根据taskID打开界面
    /// </summary>
    /// <param name="taskID"></param>
    /// <returns></returns>
    public void OpenLinkDialog(int taskID)
    {
        // Finds the first activity in list order that lists taskID in any slot; the int is
        // promoted for comparison with the uint IDs, so a negative taskID never matches. Nothing
        // opens when no activity lists it or its open type is NONE.
        int index = -1;
        if (this.mActivitys == null)
        {
            return;
        }
        for (int i = 0; i < this.mActivitys.Count; ++i)
        {
            UEActivity activity = this.mActivitys[i];
            for (int j = 0; j < activity.ArrRelateTasks.Length; ++j)
            {
                List<uint> relateTaskList = activity.ArrRelateTasks[j];
                for (int k = 0; k < relateTaskList.Count; ++k)
                {
                    if (relateTaskList[k] == taskID)
                    {
                        index = i;
                        break;
                    }
                }
                if (index >= 0)
                {
                    break;
                }
            }
            if (index >= 0)
            {
                break;
            }
        }
        if (index < 0 || index >= this.mActivitys.Count)
        {
            return;
        }
        if (this.mActivitys[index].GetOpenType() == ACTIVITY_TYPE.NONE)
        {
            return;
        }
        this.OpenByActivity(this.mActivitys[index]);
    }
    /// <summary>
    /// 打开活动界面
    /// </summary>
    /// <param name="activity"></param>
    /// <returns></returns>
    public void OpenByActivity(UEActivity activity)
    {
        // Dispatches on open type to the matching dialog; only the NORMAL_ACTIVITY and
        // LIMIT_ACTIVITY dialogs receive the activity itself, and types with no case open nothing.
        UEDungeon dungeon = UEGlobal.GetDungeon();
        switch (activity.GetOpenType())
        {
            case ACTIVITY_TYPE.BOUNTY:
                DlgPanel panel = UEGlobal.GetUIMan().OpenDialog<DlgBountyTask>(false);
                break;
            case ACTIVITY_TYPE.NORMAL_ACTIVITY:
                DlgActivityInfo activityInfo = UEGlobal.GetUIMan().OpenDialog<DlgActivityInfo>(false);
		        if (activityInfo != null)
		        {
			        activityInfo.SetCurTaskData(activity);
		        }
		        break;
            case ACTIVITY_TYPE.LIMIT_ACTIVITY:
                DlgActivityTimeLimit dlgActivityTimeLimit = UEGlobal.GetUIMan().OpenDialog<DlgActivityTimeLimit>(false);
		        if (dlgActivityTimeLimit != null)
		        {
			        dlgActivityTimeLimit.SetCurTaskData(activity);
		        }
		        break;
            case ACTIVITY_TYPE.LEAGUE_ACTIVITY:
                DlgLeagueMain dlgLeagueMain = UEGlobal.GetUIMan().OpenDialog<DlgLeagueMain>(false);
		        break;
            case ACTIVITY_TYPE.FESTIVAL:
                DlgActivityFestivalBattle dlgActivityFestivalBattle = UEGlobal.GetUIMan().OpenDialog<DlgActivityFestivalBattle>(false);
                break;
            case ACTIVITY_TYPE.Vision3V3:
                DlgVision3V3 dlgVision3v3 = UEGlobal.GetUIMan().OpenDialog<DlgVision3V3>(false);
                break;
            case ACTIVITY_TYPE.BATTLE:
                DlgBattle battle = UEGlobal.GetUIMan().OpenDialog<DlgBattle>(false);
		        break;
            case ACTIVITY_TYPE.ARENA_OFFLINE:
                DlgArenaOffLine arena = UEGlobal.GetUIMan().OpenDialog<DlgArenaOffLine>(false);
                break;
            case ACTIVITY_TYPE.ARENA_3V3:
                DlgArena3V3 dlgArena3v3 = UEGlobal.GetUIMan().OpenDialog<DlgArena3V3>(false);
                break;
            case ACTIVITY_TYPE.CHAOS_BATTLE:
                DlgChaosBattle chaosBattle = UEGlobal.GetUIMan().OpenDialog<DlgChaosBattle>(false);
                break;
            case ACTIVITY_TYPE.LEAGUE_WAR:
                UEGlobal.GetUIMan().OpenDialog<DlgLeagueWarInfo>(false);
                break;
            case ACTIVITY_TYPE.CAMP_BATTLE:
                {
                    // Players without a camp get the join dialog and the rest get the camp dialog;
                    // nothing opens when the host player or camp manager is missing.
                    UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
                    UECampBattleMan campBattleMan = UEGlobal.GetCampBattleMan();
                    if (hostPlayer == null || campBattleMan == null)
                        break;
                    UECampBattleMan.CAMP_ENUM camp = UECampBattleMan.GetHostPlayerCamp();
                    if (camp == UECampBattleMan.CAMP_ENUM.CAMP_NONE)
                    {
                        UEGlobal.GetUIMan().OpenDialog<DlgJoinTheCamp>(false);
                    }
                    else
                    {
                        UEGlobal.GetUIMan().OpenDialog<DlgTheCamp>(false);
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// 新增红点, 按父类型查找等级升级后重新开放的活动
    /// </summary>
    /// <param name="oldLv">旧等级</param>
    /// <param name="newLv">新等级</param>
    /// <param name="parentType">活动父类型</param>
    public Dictionary<int, bool> GetNewOpen(int oldLv, int newLv, ACTIVITY_PARENT_TYPE parentType)
    {
        // Collects activities of the given parent type whose open level lies in (oldLv, newLv] and
        // whose state is OPEN, mapping each ID to true; with oldLv 19 and newLv 21, activities
        // opening at 20 or 21 qualify but not 19. The state itself is evaluated at the player's
        // current level.
        Dictionary<int, bool> resultDict = new Dictionary<int, bool>();
        if (this.mActivitys != null)
        {
            int Level = 0;
            for (int i = 0; i < this.mActivitys.Count; i++)
            {
                if (this.mActivitys[i].GetParentType() != parentType)
                    continue;

                if (this.mActivitys[i].GetActivityOpenState() == ACTIVITY_OPEN_STATE.LOCK)
                    continue;
                
                Level = this.mActivitys[i].GetOpenLevel();
                if (Level > oldLv && Level <= newLv &&
                    this.mActivitys[i].GetActivityOpenState() == ACTIVITY_OPEN_STATE.OPEN)
                {
                    resultDict[this.mActivitys[i].ActivityID] = true;
                }
            }
        }

        return resultDict;
    }

    public void SetNewActivityRedPoint (Dictionary<int, bool> dict)
    {
        // The old dictionary is emptied before the field is pointed at the caller's dictionary, so
        // the manager then shares that instance and any other holder of the old one sees it empty.
        RedPointActivity.Clear();
        RedPointActivity = dict;
    }

    public void SetNewPVPActivityRedPoint(Dictionary<int, bool> dict)
    {
        // Same replacement for the PVP dictionary.
        RedPointPVPActivity.Clear();
        RedPointPVPActivity = dict;
    }

    /// <summary>
    /// Returns false as soon as any flag for the parent type is true, and also when that dictionary
    /// is null; an empty dictionary or any other parent type gives true.
    /// </summary>
    public bool IsAllNewFalse(ACTIVITY_PARENT_TYPE parentType)
    {
        if (parentType == ACTIVITY_PARENT_TYPE.NORMAL)
        {
            if (RedPointActivity == null)
                return false;
            foreach (KeyValuePair<int, bool> keyValue in RedPointActivity)
            {
                if (keyValue.Value)
                    return false;
            }
        }
        else if (parentType == ACTIVITY_PARENT_TYPE.PVP)
        {
            if (RedPointPVPActivity == null)
                return false;
            foreach (KeyValuePair<int, bool> keyValue in RedPointPVPActivity)
            {
                if (keyValue.Value)
                    return false;
            }
        }

        return true;
    }

    public List<DlgButton> GetActiveRedPoint(ACTIVITY_TYPE activityType)
    {
        // Gathers the buttons that display this activity type's red point (the main-menu entry,
        // the tab and the activity cell) for whichever of those dialogs are open now; the activity
        // is looked up through UEGlobal's manager.
        List<DlgButton> dict = new List<DlgButton>();
        UEActivityMan activityMan = UEGlobal.GetActivityMan();
        if (activityMan == null)
            return dict;

        UEActivity tempActivity = activityMan.GetActivityByType(activityType);
        if (tempActivity == null)
            return dict;

        //根据父类型不同
        if (tempActivity.GetParentType() == ACTIVITY_PARENT_TYPE.NORMAL)
        {
            //主页活动按钮
            DlgMainMenu dlgMainMenu = UEGlobal.GetUIMan().GetDialog<DlgMainMenu>();
            if (dlgMainMenu != null)
                dict.Add(dlgMainMenu._activeButton);

            //活动Fenye
            DlgActivityMain dlgMain = UEGlobal.GetUIMan().GetDialog<DlgActivityMain>();
            if (dlgMain != null)
                dict.Add(dlgMain.GetCell(DlgActivityMain.ActivityTab.ACTIVITY_NORMAL));

            //活动页面
            DlgActivity dlgActivity = UEGlobal.GetUIMan().GetDialog<DlgActivity>();
            if (dlgActivity != null)
            {
                DlgActivityCell dlgActiveCell = dlgActivity.GetActivityCellByOpenType(activityType);
                if (dlgActiveCell != null)
                    dict.Add(dlgActiveCell);
            }
        }
        //竞技活动父类型
        else if (tempActivity.GetParentType() == ACTIVITY_PARENT_TYPE.PVP)
        {
            //主页活动按钮
            DlgMainMenu dlgMainMenu = UEGlobal.GetUIMan().GetDialog<DlgMainMenu>();
            if (dlgMainMenu != null)
                dict.Add(dlgMainMenu.ButtonPVP);

            //竞技场Tab
            DlgArenaMain dlgArenaMain = UEGlobal.GetUIMan().GetDialog<DlgArenaMain>();
            if (dlgArenaMain != null)
                dict.Add(dlgArenaMain.GetTab(DlgArenaMain.TabType.COMPETITIVE));

            //竞技活动页面
            DlgArenaChoice dlgArenaChoice = UEGlobal.GetUIMan().GetDialog<DlgArenaChoice>();
            if (dlgArenaChoice != null)
            {
                DlgActivityCell dlgActiveCell = dlgArenaChoice.GetActivityCellByOpenType(activityType);
                if (dlgActiveCell != null)
                    dict.Add(dlgActiveCell);
            }
        }
        // Empty when no activity has this open type or its parent type is neither NORMAL nor PVP.
        return dict;
    }
}
