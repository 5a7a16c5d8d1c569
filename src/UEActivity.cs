/*
 * Wraps one activity's configuration row and answers questions about it against the host player's
 * current task state. The constructor splits the row's comma-separated ID strings into StateTasks
 * and into ArrRelateTasks/ArrRelateTasksPrize, one list per slot: slot 0 is the main task and
 * slots 1 to 10 are related-task chains. It also copies ten icon paths, ten error tips and nine
 * prizes into lists indexed by slot. Simple getters read the row and return zero, empty or NONE
 * when no row is held. The task-selection methods fetch the task manager from UEGlobal on every
 * call, so their answers change as tasks are accepted and completed; GetNowUseID chains the
 * active, receivable and last-finished lookups in that order, and GetActivityOpenState derives
 * LOCK, OPEN or FINISH from player level and StateTasks.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 活动信息
/// </summary>
public class UEActivity
{
    /// <summary>
    /// 活动ID
    /// </summary>
    public int ActivityID;
    /// <summary>
    /// 赏金任务的ActivityIndex
    /// </summary>
    public const int BOUNTY_TASK_ACTIVITY_INDEX = 0;
    /// <summary>
    ///血色竞技场的ActivityIndex
    /// </summary>
    public const int BLOOD_ARENA_ACTIVTIY_INDEX = 4;

    /// <summary>
    /// 主任务的任务Index
    /// </summary>
    public const int MAIN_TASK_INDEX = 0;
    /// <summary>
    /// 关联任务的最大数目
    /// </summary>
    public const int RELATE_TASK_MAX_COUNT = 10;
    /// <summary>
    /// 总得任务数
    /// </summary>
    public const int TOTAL_TASK_COUNT = 11;

    /// <summary>
    /// 控制活动界面刷新的任务ID
    /// </summary>
    public List<uint> StateTasks = new List<uint>();
    /// <summary>
    /// 关联任务
    /// </summary>
    public List<uint>[] ArrRelateTasks = new List<uint>[TOTAL_TASK_COUNT];
    /// <summary>
    /// 关联任务的奖励列表
    /// </summary>
    public List<uint>[] ArrRelateTasksPrize = new List<uint>[TOTAL_TASK_COUNT];

    /// <summary>
    /// 任务名称图片列表
    /// </summary>
    private List<string> mPathList;
    /// <summary>
    /// 奖励列表
    /// </summary>
    private List<uint> mPrizes;
    /// <summary>
    /// 错误提示Tips列表
    /// </summary>
    private List<string> mErrorTips;

    /// <summary>
    /// 相关子任务列表
    /// </summary>
    private List<uint> mRelateChildTasks = new List<uint>();

    /// <summary>
    /// 活动界面数据
    /// </summary>
    private UIDataActivityInfo mData = null;

    /// <summary>
    /// 活动图片的路径Base
    /// </summary>
    private string mBasePath = "Interface&Atlas&Textures&Texture_Activity&";

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="data">数据</param>
    public UEActivity(UIDataActivityInfo data)
    {
        // The row is kept and read on demand by the getters below; data.id is read right away, so
        // a null row throws here.
        mData = data;
        ActivityID = data.id;
		StateTasks.Clear();
		// stateTaskID is a comma-separated list and pieces that fail uint parsing are skipped, so
		// "101,,abc,102" gives [101, 102]; a null or empty string leaves StateTasks empty, which
		// GetActivityOpenState then treats as OPEN once the level check passes.
		if(!string.IsNullOrEmpty(data.stateTaskID)){
			string[] arrStr=data.stateTaskID.Split(new char[]{','});
			uint outID=0;
			for(int i=0;i<arrStr.Length;++i){
				if(uint.TryParse (arrStr[i],out outID)){
					StateTasks.Add(outID);
				}	
			}
		}
        // Icons and tips are kept in slot order and read by GetTaskIcon and GetErrorTip, which
        // accept indices 0 to 9.
        mPathList = new List<string>();
        mPathList.Add(data.path1);
        mPathList.Add(data.path2);
        mPathList.Add(data.path3);
        mPathList.Add(data.path4);
        mPathList.Add(data.path5);
        mPathList.Add(data.path6);
        mPathList.Add(data.path7);
        mPathList.Add(data.path8);
        mPathList.Add(data.path9);
        mPathList.Add(data.path10);
        mErrorTips = new List<string>();
        mErrorTips.Add(data.tips1);
        mErrorTips.Add(data.tips2);
        mErrorTips.Add(data.tips3);
        mErrorTips.Add(data.tips4);
        mErrorTips.Add(data.tips5);
        mErrorTips.Add(data.tips6);
        mErrorTips.Add(data.tips7);
        mErrorTips.Add(data.tips8);
        mErrorTips.Add(data.tips9);
        mErrorTips.Add(data.tips10);
        // Only nine prizes are added, so GetTaskPrize accepts indices 0 to 8.
        mPrizes = new List<uint>();
        mPrizes.Add(data.prize1);
        mPrizes.Add(data.prize2);
        mPrizes.Add(data.prize3);
        mPrizes.Add(data.prize4);
        mPrizes.Add(data.prize5);
        mPrizes.Add(data.prize6);
        mPrizes.Add(data.prize7);
        mPrizes.Add(data.prize8);
        mPrizes.Add(data.prize9);
        
        string strIDs = string.Empty;
        string strPrize = string.Empty;
        // Fills all eleven slots in order: slot MAIN_TASK_INDEX (0) from mainTaskID with no prize
        // string, and slots 1 to 10 from the numbered relateTaskID and relateTaskPrizes fields;
        // the lookups below index ArrRelateTasks directly and expect a list in every slot.
        for (int i = 0; i < TOTAL_TASK_COUNT; i++)
        {
            switch (i)
            {
                case 0:
                    strIDs = data.mainTaskID;
                    // Splitting an empty string gives a single empty piece that fails TryParse, so
                    // slot 0 ends up with an empty prize list rather than a null one.
                    strPrize = string.Empty;
                    break;
                case 1:
                    strIDs = data.relateTaskID1;
                    strPrize = data.relateTaskPrizes1;
                    break;
                case 2:
                    strIDs = data.relateTaskID2;
                    strPrize = data.relateTaskPrizes2;
                    break;
                case 3:
                    strIDs = data.relateTaskID3;
                    strPrize = data.relateTaskPrizes3;
                    break;
                case 4:
                    strIDs = data.relateTaskID4;
                    strPrize = data.relateTaskPrizes4;
                    break;
                case 5:
                    strIDs = data.relateTaskID5;
                    strPrize = data.relateTaskPrizes5;
                    break;
                case 6:
                    strIDs = data.relateTaskID6;
                    strPrize = data.relateTaskPrizes6;
                    break;
                case 7:
                    strIDs = data.relateTaskID7;
                    strPrize = data.relateTaskPrizes7;
                    break;
                case 8:
                    strIDs = data.relateTaskID8;
                    strPrize = data.relateTaskPrizes8;
                    break;
                case 9:
                    strIDs = data.relateTaskID9;
                    strPrize = data.relateTaskPrizes9;
                    break;
                case 10:
                    strIDs = data.relateTaskID10;
                    strPrize = data.relateTaskPrizes10;
                    break;
                default:
                    break;
            }
            string[] IDStrs = strIDs.Split(',');
            if(IDStrs == null)
            {
                continue;
            }
            // A fresh list is created for the slot before parsing, so a slot string with no valid
            // numbers still yields an empty list; for example "2001,x,2002" becomes [2001, 2002]
            // and "0" becomes [0].
            this.ArrRelateTasks[i] = new List<uint>();
            for (int j = 0; j < IDStrs.Length; ++j)
            {
                uint outID = 0;
                if (uint.TryParse(IDStrs[j], out outID))
                {
                    this.ArrRelateTasks[i].Add(outID);
                }
            }
            // Prize IDs are parsed the same way into ArrRelateTasksPrize[i], the list
            // GetRelateTasksPrize hands back for that slot.
            string[] PrizeStrs = strPrize.Split(',');
            if (PrizeStrs == null)
            {
                continue;
            }
            this.ArrRelateTasksPrize[i] = new List<uint>();
            for (int j = 0; j < PrizeStrs.Length; ++j)
            {
                uint outID = 0;
                if (uint.TryParse(PrizeStrs[j], out outID))
                {
                    this.ArrRelateTasksPrize[i].Add(outID);
                }
            }
        }
    }

    /// <summary>
    /// 获取活动名称
    /// </summary>
    /// <returns></returns>
    public string GetActivityName()
    {
        // As with the other getters below, an empty value comes back when no row is held.
        if (mData != null)
        {
            return mData.name;
        }
        return string.Empty;
    }
    /// <summary>
    /// 获取开放玩家等级
    /// </summary>
    /// <returns></returns>
    public int GetOpenLevel()
    {
        if (mData != null)
        {
            return mData.level;
        }
        return 0;
    }
    /// <summary>
    /// 获取活动介绍
    /// </summary>
    /// <returns></returns>
    public string GetMainTaskDes()
    {
        if (mData != null)
        {
            return mData.mainTaskDes;
        }
        return string.Empty;
    }
    /// <summary>
    /// 获取副本1.
    /// </summary>
    /// <returns></returns>
    public string GetMainTaskDes1()
    {
        if (mData != null)
        {
            return mData.mainTaskDes1;
        }
        return string.Empty;
    }
    /// <summary>
    /// 获取单人副本的等级
    /// </summary>
    /// <returns></returns>
    public uint GetDungeonSingleLevel()
    {
        if (mData != null)
        {
            return mData.dungeonSingleLevel;
        }
        return 0;
    }
    /// <summary>
    /// 获取多人副本的等级
    /// </summary>
    /// <returns></returns>
    public uint GetDungeonTeamLevel()
    {
        if (mData != null)
        {
            return mData.dungeonTeamLevel;
        }
        return 0;
    }
    /// <summary>
    /// 获取单人副本ID
    /// 传给服务器 时，用这个ID
    /// </summary>
    /// <returns></returns>
    public uint GetSingleDungeonID()
    {
        if (mData != null)
        {
            return mData.dungeonSingleID;
        }
        return 0;
    }
    /// <summary>
    /// 获取多人副本ID
    /// </summary>
    /// <returns></returns>
    public uint GetTeamDungeonID()
    {
        if (mData != null)
        {
            return mData.dungeonTeamID;
        }
        return 0;
    }
    /// <summary>
    /// 获取优先级字段
    /// </summary>
    /// <returns></returns>
    public uint GetPriority()
    {
        if (mData != null)
        {
            return mData.priority;
        }
        return 0;
    }
    /// <summary>
    /// 获取显示优先级
    /// </summary>
    /// 用于活动界面显示的先后顺序
    /// <returns></returns>
    public float GetShowPriorty()
    {
        if (mData != null)
        {
            // Feeds ActivitySort in UEActivityMan, where a smaller value sorts earlier within the
            // same open state.
            return mData.showPriority;
        }
        return 0f;
    }
    /// <summary>
    /// 获取活动父类型
    /// </summary>
    /// <returns></returns>
    public ACTIVITY_PARENT_TYPE GetParentType()
    {
        if (mData != null)
        {
            // The stored integer is cast straight to the enum, so a value matching no member is
            // returned unchanged.
            return (ACTIVITY_PARENT_TYPE)mData.parentType;
        }
        return ACTIVITY_PARENT_TYPE.NONE;
    }
    /// <summary>
    /// 是否总要显示
    /// </summary>
    /// 竞技场活动控制
    /// <returns></returns>
    public bool IsAlwaysShow()
    {
        if (mData != null)
        {
            // Lets UEActivityMan.GetActivitysByParentType keep the activity in its list even while
            // its open state is LOCK.
            return mData.alwaysShow;
        }
        return false;
    }
    /// <summary>
    /// 获取任务名字
    /// </summary>
    /// <param name="taskIndex"></param>
    /// <returns></returns>
    public string GetTaskIcon(int taskIndex)
    {
        // taskIndex is not checked; a value outside 0 to 9 makes the list throw
        // ArgumentOutOfRangeException.
        return mPathList[taskIndex];
    }
    /// <summary>
    /// 获取错误提示Tips
    /// </summary>
    /// <param name="taskIndex"></param>
    /// <returns></returns>
    public string GetErrorTip(int taskIndex)
    {
        return mErrorTips[taskIndex];
    }
    /// <summary>
    /// 获取任务的奖励
    /// </summary>
    /// <param name="taskIndex"></param>
    /// <returns></returns>
    public uint GetTaskPrize(int taskIndex)
    {
        return mPrizes[taskIndex];
    }
    /// <summary>
    /// 判断任务是否完成
    /// </summary>
    /// <param name="activityIndex"></param>
    /// <returns></returns>
    public bool IsTaskComplete(int activityIndex)
    {
        // Returns false as soon as one ID in the slot is not complete for the host player; an
        // empty slot, a missing task manager, or an exception during the scan (such as an index
        // outside 0 to 10) all give true, the exception being logged first.
        UEHostTask hostTask = UEGlobal.GetHostTaskMan();
        if (hostTask != null)
        {
            try
            {
                List<uint> taskIDList = ArrRelateTasks[activityIndex];
                for (int i = 0; i < taskIDList.Count; i++)
                {
                    if (!hostTask.IsTaskComplete(taskIDList[i]))
                    {
                        return false;
                    }
                }
            }
            catch(Exception e)
            {
                BelraVex.UELogMan.LogError("IsTaskComplete error:" + e.ToString());
                return true;
            }
        }
        return true;
    }
    /// <summary>
    /// 获取相关子任务列表
    /// </summary>
    /// <returns></returns>
    public List<uint> GetRelateChildTasks()
    {
        // The same cached list is cleared and refilled on every call and then returned, so a list
        // a caller kept from an earlier call changes too. Slot 0 is skipped and slots whose chosen
        // ID is 0 are left out.
        this.mRelateChildTasks.Clear();
        for (int i = 1; i < UEActivity.TOTAL_TASK_COUNT; ++i)
        {
            uint useID = this.GetNowUseID(i);
            if (useID > 0)
            {
                this.mRelateChildTasks.Add(useID);
            }
        }
        return this.mRelateChildTasks;
    }
    /// <summary>
    /// 活动主界面Cell需要展示的任务
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public uint GetNowUseID(int index)
    {
        // Picks the ID a slot's cell shows, in priority order: an accepted task, then one the
        // player can accept manually, then the last completed by list position, then the slot's
        // first ID. For slot [301, 302, 303] with only 301 complete and nothing active or
        // receivable, 301 is returned.
        uint taskID = GetActiveTaskID(index);
        if (taskID > 0)
        {
            return taskID;
        }
        UEHostTask hostTask = UEGlobal.GetHostTaskMan();
        if (hostTask == null)
        {
            return 0;
        }
        taskID = GetReceiveMannuallyTaskID(index);
        if (taskID > 0)
        {
            return taskID;
        }
        taskID = GetLastFinishedTaskID(index);
        if (taskID > 0)
        {
            return taskID;
        }
        // Only reached when the task manager exists; index is not range-checked here, so it must
        // be 0 to 10.
        if (ArrRelateTasks[index].Count > 0)
        {
            taskID = ArrRelateTasks[index][0];            
        }
        return taskID;
    }
    /// <summary>
    /// 获得指定序列关联任务的奖励
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public List<uint> GetRelateTasksPrize(int index)
    {
        // An index outside 0 to 10 gives null instead of throwing.
        if (index >= 0 && index < this.ArrRelateTasksPrize.Length)
        {
            return this.ArrRelateTasksPrize[index];
        }
        return null;
    }
    /// <summary>
    /// 获取当前可手动接收的任务ID
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public uint GetReceiveMannuallyTaskID(int index)
    {
        UEHostTask hostTask = UEGlobal.GetHostTaskMan();
        if (hostTask == null)
        {
            return 0;
        }
        // The upper bound RELATE_TASK_MAX_COUNT (10) is inclusive, covering all eleven slots 0 to
        // 10; the first ID in list order that passes the manual-receive check is returned.
        if (index < 0 || index > RELATE_TASK_MAX_COUNT)
        {
            return 0;
        }
        for (int i = 0; i < this.ArrRelateTasks[index].Count; ++i)
        {
            uint taskID = this.ArrRelateTasks[index][i];

            if (hostTask.CheckCanReceiveTaskMannually(taskID, false, true))
            {
                return taskID;
            }
        }
        return 0;
    }
    /// <summary>
    /// 根据索引获取当前人物已接受的任务列表
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public uint GetActiveTaskID(int index)
    {
        UEHostTask hostTask = UEGlobal.GetHostTaskMan();
        if (hostTask == null)
        {
            return 0;
        }
        if (index < 0 || index > RELATE_TASK_MAX_COUNT)
        {
            return 0;
        }
        // The first ID in list order that the host player currently has accepted wins.
        for (int i = 0; i < this.ArrRelateTasks[index].Count; ++i)
        {
            uint taskID = this.ArrRelateTasks[index][i];
            if (hostTask.GetActiveTaskByID(taskID) != null)
            {
                return taskID;
            }
        }
        return 0;
    }
    /// <summary>
    /// 获取指定控制刷新的StateTask
    /// </summary>
    /// <returns></returns>
    public uint GetUseStateTaskID()
    {
        // Scans StateTasks in three passes of falling priority: accepted, then manually
        // receivable, then complete; a later pass runs only when no entry matched an earlier one.
        // With [10, 11] where 10 is complete and 11 accepted, 11 is returned. Falls back to the
        // first entry, or 0 when the list is empty.
        UEHostTask hostTask = UEGlobal.GetHostTaskMan();
        if (hostTask == null)
        {
            return 0;
        }
        for (int i = 0; i < this.StateTasks.Count; ++i)
        {
            if (hostTask.GetActiveTaskByID(this.StateTasks[i]) != null)
            {
                return this.StateTasks[i];
            }
        }
        for (int i = 0; i < this.StateTasks.Count; ++i)
        {
            if (hostTask.CheckCanReceiveTaskMannually(this.StateTasks[i], false, true))
            {
                return this.StateTasks[i];
            }
        }
        for (int i = 0; i < this.StateTasks.Count; ++i)
        {
            if (hostTask.IsTaskComplete(this.StateTasks[i]))
            {
                return this.StateTasks[i];
            }
        }
        if (this.StateTasks.Count > 0)
        {
            return this.StateTasks[0];
        }
        return 0;
    }
    /// <summary>
    /// 获取最近一个已完成的任务
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public uint GetLastFinishedTaskID(int index)
    {
        UEHostTask hostTask = UEGlobal.GetHostTaskMan();
        if (hostTask == null)
        {
            return 0;
        }
        if (index < 0 || index > RELATE_TASK_MAX_COUNT)
        {
            return 0;
        }
        // lastIndex is overwritten on each completed hit, so the result is the completed ID
        // furthest along the list; for [5, 6, 7] with 5 and 7 complete, 7 is returned.
        int lastIndex = 0;
        bool bExistFinished = false;
        for (int i = 0; i < this.ArrRelateTasks[index].Count; i++)
        {
            uint taskID = this.ArrRelateTasks[index][i];
            if (hostTask.IsTaskComplete(taskID))
            {
                lastIndex = i;
                bExistFinished = true;
            }
        }
        if (bExistFinished)
        {
            return this.ArrRelateTasks[index][lastIndex];
        }
        return 0;
    }
    /// <summary>
    /// 获取主线任务的关联列表
    /// </summary>
    /// <returns></returns>
    public List<uint> GetMainList()
    {
        // Same list as slot MAIN_TASK_INDEX.
        return ArrRelateTasks[0];
    }
    /// <summary>
    /// 获取相关任务的列的数目
    /// </summary>
    /// <returns></returns>
    public int GetRelatedColNum()
    {
        // Counts the related slots 1 to 10 that are empty or hold only the ID 0 and subtracts that
        // from ten; if only slots 1 to 3 hold real IDs, colNum is 7 and the result is 3.
        int colNum = 0;
        for (int i = 0; i < RELATE_TASK_MAX_COUNT; i++)
        {
            if (ArrRelateTasks[i + 1].Count == 0 ||
                (ArrRelateTasks[i + 1].Count == 1 && ArrRelateTasks[i + 1][0] == 0))
            {
                colNum += 1;
            }
        }
        return RELATE_TASK_MAX_COUNT - colNum;
    }
    /// <summary>
    /// 获取开启活动类型
    /// </summary>
    /// <returns></returns>
    public ACTIVITY_TYPE GetOpenType()
    {
        if (mData != null)
        {
            return (ACTIVITY_TYPE)mData.openType;
        }
        return ACTIVITY_TYPE.NONE;
    }
    /// <summary>
    /// 血战竞技场扫荡VIP等级
    /// </summary>
    /// <returns></returns>
    public uint GetWipeOutVipLevel()
    {
        if (mData != null)
        {
            return mData.wipeoutVipLevel;
        }
        return 0;
    }
    /// <summary>
    /// 检查是否是新活动,决定是否显示红点
    /// </summary>
    public void CheckShowRedPointNew ()
    {
        // Clears this activity's "new" flag in whichever dictionary holds it, normal list first,
        // then PVP, and then re-evaluates that menu red point so it stays lit only while another
        // activity of the same parent type is still flagged.
        if (UEGlobal.GetActivityMan() != null && UEGlobal.GetRedPointMan() != null)
        {
            //如果在开启活动列表中
            if (UEGlobal.GetActivityMan().RedPointActivity.ContainsKey(this.ActivityID))
            {
                UEGlobal.GetActivityMan().RedPointActivity[this.ActivityID] = false;
                UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.Activity, !UEGlobal.GetActivityMan().IsAllNewFalse(ACTIVITY_PARENT_TYPE.NORMAL));
            }
            //如果在开启竞技活动列表中
            else if (UEGlobal.GetActivityMan().RedPointPVPActivity.ContainsKey(this.ActivityID))
            {
                UEGlobal.GetActivityMan().RedPointPVPActivity[this.ActivityID] = false;
                UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.PVPActivity, !UEGlobal.GetActivityMan().IsAllNewFalse(ACTIVITY_PARENT_TYPE.PVP));
            }
        }
    }
    /// <summary>
    /// 获取背景图
    /// </summary>
    /// <returns></returns>
    public string GetBgSpriteName()
    {
        if (mData != null)
        {
            // The result is the fixed texture base path followed directly by bgPath, with no
            // separator added.
            return mBasePath + mData.bgPath;
        }
        return string.Empty;
    }
    /// <summary>
    /// 获取开放时间描述
    /// </summary>
    /// <returns></returns>
    public string GetOpenDes()
    {
        if (mData != null)
        {
            return mData.openDes;
        }
        return string.Empty;
    }
    /// <summary>
    /// 获取奖励描述
    /// </summary>
    /// <returns></returns>
    public string GetPrizeDes()
    {
        if (mData != null)
        {
            return mData.prizeDes;
        }
        return string.Empty;
    }
    /// <summary>
    /// 获取活动是否开启
    /// </summary>
    /// <returns>-1,活动未开启，0，可显活动界面（参加，领取） 1，活动已结束</returns>
    public ACTIVITY_OPEN_STATE GetActivityOpenState(bool showTaskErro = false)
    {
        //等级不够
        int level = UEGlobal.GetHostPlayerLevel();
        // Level gate first: below the open level the state is LOCK, and the ACTIVITY_NOTOPEN
        // notice appears only when showTaskErro is set.
        if (level < this.GetOpenLevel())
        {
            if (showTaskErro)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("ACTIVITY_NOTOPEN"), DlgTipMan.MessageType.ERROR, false);
            }
            return ACTIVITY_OPEN_STATE.LOCK;
        }
        UEHostTask hostTask = UEGlobal.GetHostTaskMan();
        if (hostTask == null)
        {
            return ACTIVITY_OPEN_STATE.LOCK;
        }
        //有任务未完成，返回开放状态
        bool allFinished = true;
        // hasNotUsedTask stays true when every entry is 0 or the list is empty, meaning no task
        // gates the activity.
        bool hasNotUsedTask = true;
        for (int i = 0; i < this.StateTasks.Count; ++i)
        {
            // Entries of 0 are placeholders and are skipped entirely.
            if (this.StateTasks[i] <= 0)
            {
                continue;
            }
            hasNotUsedTask = false;
            // Any state task that is accepted, or that passes the manual-receive check, makes the
            // activity OPEN at once; showTaskErro is passed on to that check as well.
            if (hostTask.GetActiveTaskByID(this.StateTasks[i]) != null
                || hostTask.CheckCanReceiveTaskMannually(this.StateTasks[i], showTaskErro, false))
            {
                return ACTIVITY_OPEN_STATE.OPEN;
            }
            // Once one entry is found incomplete the completion query is not made for the rest.
            if (allFinished)
            {
                if (!hostTask.IsTaskComplete(this.StateTasks[i]))
                {
                    allFinished = false;
                }
            }
        }
        // No non-zero state task at all means the activity is not gated by tasks and is OPEN.
        if (hasNotUsedTask)
        {
            return ACTIVITY_OPEN_STATE.OPEN;
        }
        // All non-zero state tasks complete gives FINISH; otherwise LOCK. For [100, 0, 101] with
        // 100 complete and 101 neither accepted, receivable nor complete, the loop ends with
        // allFinished false and LOCK is returned.
        if (allFinished)
        {
            return ACTIVITY_OPEN_STATE.FINISH;
        }
        return ACTIVITY_OPEN_STATE.LOCK;

    }
    /// <summary>
    /// 获取公会战的ID
    /// </summary>
    /// <returns></returns>
    public static int GetLeagueActivityID()
    {
        // Reads the ID from the client special configuration, returning -1 when
        // GetClientSpecialConf gives null.
        if (UEGlobal.GetClientSpecialConf() != null)
        {
            return UEGlobal.GetClientSpecialConf().LeagueActivityID;
        }
        return -1;
    }
    /// <summary>
    /// 获取限时活动的ID
    /// </summary>
    /// <returns></returns>
    public static int GetLimitTimeActivityID()
    {
        if (UEGlobal.GetClientSpecialConf() != null)
        {
            return UEGlobal.GetClientSpecialConf().LimitTimeActivityID;
        }
        return -1;
    }
}
