/*
 * Tracks the single league activity (war, dinner or boss) the client is showing and decides from
 * configured weekday times when each activity window is open. UELeagueActivityBase holds
 * per-activity time and task experience, and subclasses supply dialog names, task IDs and time
 * limits. Server messages, task experience and region events all go through CreateLeagueActivity,
 * which keeps or replaces the one current instance. The manager's Tick ages that instance, ends it
 * at zero seconds left, opens or ends the war by the host's war state and region, and periodically
 * requests countdown data and closes push dialogs outside their windows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UELeagueActivityBase
{
	protected UELeagueActivityMan.LeagueActivityType mType;										// 活动类型
	protected long mTaskExp = 0;																// 当前活动距目标经验
	protected uint mAddedTickTime = 0;															// 已经Tick的时间，用于驱动UI

	protected int mTotalSeconds = 0;															// 总时间
	/// <summary>
	/// Compared against seconds passed today, so GetLeftSecond turns negative once today's clock
	/// passes it.
	/// </summary>
	protected int mEndTimeSeconds = 0;															// 本次活动结束时间，当天累计秒数

	// 接收结构化数据/取inst信息
	abstract public void SetCmd(UEGSCmd gsCmd);
	
	// 关于时间
	abstract protected int InitTotalSeconds();													// 初始化总时间
	abstract protected int InitEndTimeSeconds();												// 初始化活动结束的时间点

	// GetTaskID
	abstract public uint GetRelateTaskID();

	// 自己活动ID
	abstract public long GetSelfID();

	// 页面名字
	abstract public string GetDlgName();

	abstract public string GetPushDlgName();
	
	/// <summary>
	/// The Init methods are virtual calls from the base constructor, so subclass overrides run
	/// before the subclass constructor body and cannot depend on values it sets.
	/// </summary>
	public UELeagueActivityBase(UELeagueActivityMan.LeagueActivityType type)
	{
		mType = type;
		mTotalSeconds = InitTotalSeconds();
		mEndTimeSeconds = InitEndTimeSeconds();
	}

	protected List<ActivityInfoBase> mInfos = new List<ActivityInfoBase>();// 用于显示的数据列表

	// 取最近要显示的数据
	virtual public List<ActivityInfoBase> GetActivityInfos()
	{
		return mInfos;
	}

	// 活动类型
	public UELeagueActivityMan.LeagueActivityType GetActivityType()
	{
		return mType;
	}

	// 相关任务经验
	public long GetRalateTaskExp()
	{
		return mTaskExp;
	}

	// 相关任务完成度
	public float GetRalateTaskProgress()
	{
		// Completion count over the task template's maximum; for example 3 completions of a
		// maximum of 5 give 0.6. A missing manager, a missing template or a zero maximum gives 0
		// instead of a division by zero.
		if( UEGlobal.GetHostTaskMan()!=null && UEGlobal.GetTaskMan()!=null )
		{
			UETaskDef.UETask tempTask = UEGlobal.GetTaskMan().GetTaskTempByID( GetRelateTaskID() );
			if( tempTask != null && tempTask.maxFinishCount != 0 )
			{
				return UEGlobal.GetHostTaskMan().GetTaskCompleteCount( GetRelateTaskID() )/(float)tempTask.maxFinishCount;
			}
		}

		return 0;
	}

	// 剩余时间（单位：秒）
	virtual public int GetLeftSecond()
	{
		// The manager ends the activity once this is zero or below; subclasses with no fixed end
		// time override it.
		return mEndTimeSeconds-UETimeUtil.GetTodayPassSeconds();
	}

	// 总时长
	virtual public int GetTotalSeconds()
	{
		return mTotalSeconds;
	}

	// 当前任务经验
	public void AddTaskExp(long exp,bool reset)
	{
		// With reset the value is replaced rather than accumulated, which is how the server-pushed
		// total in OnReceiveTaskExp(long, type) is applied.
		if(reset)
		{
			mTaskExp = 0;
		}
		mTaskExp += exp;
	}

	// 更新
	virtual public void Tick(uint deltime)
	{
		// The counter wraps to 0 only after exceeding 1000, so with millisecond ticks it cycles
		// about once a second.
		mAddedTickTime += deltime;
		if( mAddedTickTime>1000 )
		{							
			mAddedTickTime = 0;
		}
	}

	// 可显示的最大列表数
	virtual protected int GetShowMaxCount()
	{
		// No cap by default; subclasses override to limit how many entries are shown.
		return int.MaxValue;
	}

	/// <summary>
	/// One display row of an activity; each row keeps a reference back to the activity that
	/// produced it.
	/// </summary>
	public abstract class ActivityInfoBase
	{
		protected UELeagueActivityBase mLeagueActivity;
		public abstract string GetName();
		public abstract long GetID();
		public abstract int GetValue();
		public UELeagueActivityBase GetActivity()
		{
			return mLeagueActivity;
		}
	}

}
public class UELeagueActivityMan
{

	/// <summary>
	/// Only one activity exists at a time; a message for a different type drops the current one,
	/// including its task experience.
	/// </summary>
	private UELeagueActivityBase mCurLeagueActivity;// 当前正在进行的活动

	/// <summary>
	/// Gates the push checks in Tick; Init sets its period to 10000, the same unit as the tick
	/// deltas.
	/// </summary>
	private UECounter mCheckCounter = new UECounter();// 请求新的活动信息的的检查counter
	/// <summary>
	/// Delays the post-war refresh requests; Init picks a random period between 30000 and 40000.
	/// </summary>
	private UECounter mRefreshCounter = new UECounter();
	private bool mIsLastCheckInWarTime = false;// 上一次检查是否是在攻城战时间段
	private bool mIsLastCheckInDinnerTime = false;// 上一次检查是否是在宴会时间段
	/// <summary>
	/// Starts true and is only cleared here, so LeagueWarEndRefresh arms the refresh at most once
	/// per manager instance.
	/// </summary>
	private bool mIsRefreshAllLeagueOnce = true;
	private bool mIsPrepareRefresh = false;

	// 联盟战结束通知中心的process
	private const int LEAGUE_WAR_END_STILL = 120;//s
	
	//联盟活动类型
	public enum LeagueActivityType
	{
		None = -1,//无
		War = 0,///< 各国城战
		Dinner = 1, ///< 联盟宴会
		Boss = 2,
	}

	
	public bool Init()
	{
		mCheckCounter.period = 10000;
		// Random.Range with int arguments excludes the upper bound, so the period falls in 30000
		// to 39999.
		mRefreshCounter.period = (uint)UnityEngine.Random.Range(30000,40000);
		mIsLastCheckInWarTime = false;
		mIsLastCheckInDinnerTime = false;
		return true;
	}

	// 进入联盟活动区域，自动开启联盟活动
	public void OnEnterLeagueRegion(LeagueActivityType type)
	{
		UEHostPlayer host = UEGlobal.GetHostPlayer();
		// Entering the region only starts the activity while the host is in the league-war state;
		// otherwise nothing opens.
		if( host!=null && host.IsInLeagueWarState() )
		{			
			OnLeagueActivityBegin( type );
		}		
	}

	// 离开联盟活动区域，自动关闭联盟活动页面
	public void OnLeaveLeagueRegion(LeagueActivityType type)
	{
		if(mCurLeagueActivity!=null)
		{			
			// Only hides the dialog; the activity object stays current so re-entering can show it
			// with its data intact.
			UEGlobal.GetUIMan().HideDialog(mCurLeagueActivity.GetDlgName());
		}
		
	}

	// 活动开始
	public void OnLeagueActivityBegin(LeagueActivityType type)
	{
		CreateLeagueActivity(type);
		
		// CreateLeagueActivity has just set the current activity for War, Dinner or Boss; the
		// dialog is refreshed so it reads that instance.
		DlgLeagueActivityBase activity = UEGlobal.GetUIMan().OpenDialog( mCurLeagueActivity.GetDlgName(), false ) as DlgLeagueActivityBase;
		if( activity!=null )
		{
			activity.Refresh();		
		}
		
		if( type==LeagueActivityType.War )
		{
			//请求联盟战参战列表
			UEC2SDlv.GetLeagueWarMapList();

			//联盟召开战争事件
			UELeague guild = UEGlobal.GetHostLeague();
			if( guild!=null )
			{
				UEGrowthyMan.SendGrowthyGuildEvent( GROWTHY_GUILD_TAG.GUILD_ACTIVITY,guild.GetId(),guild.GetLevel() );
			}
		}
		else if( type==LeagueActivityType.Dinner )
		{
			//联盟召开晚会事件
			UELeague guild = UEGlobal.GetHostLeague();
			if( guild!=null )
			{
				UEGrowthyMan.SendGrowthyGuildEvent( GROWTHY_GUILD_TAG.MEMORIAL_SERVICE,guild.GetId(),guild.GetLevel() );
			}
		}
		UEHostPlayer host = UEGlobal.GetHostPlayer();
		if (host != null) {
			host.RecordPlayerLevel ();
		}
	}

	private void CreateLeagueActivity(LeagueActivityType type)
	{
		// A same-type call keeps the existing instance and its accumulated state; a different type
		// drops it. For None no new instance is created, leaving the field null.
		if( mCurLeagueActivity!=null && mCurLeagueActivity.GetActivityType()!=type )
		{
			mCurLeagueActivity = null;
		}
		
		if( mCurLeagueActivity==null )
		{
			if( type==LeagueActivityType.War )
			{
				mCurLeagueActivity = new UELeagueWar( type);
			}
			else if( type==LeagueActivityType.Dinner )
			{
				mCurLeagueActivity = new UELeagueDinner( type );				
			}else if(type == LeagueActivityType.Boss)
			{
				mCurLeagueActivity = new UELeagueBossActivity(type);
			}
		}
	}

	// 活动结束
	public void OnLeagueActivityEnd(LeagueActivityType activityType) 
	{
		// An end for a type other than the current one is ignored, so stale end notices cannot
		// close another activity's dialogs.
		if( mCurLeagueActivity!=null && mCurLeagueActivity.GetActivityType()==activityType )
		{
			UEPlayEndParam param;
			param = new UEPlayEndParam ();
			param.ULV = UEGlobal.GetHostPlayerLevel ().ToString ();
			param.ULVS = UEGlobal.GetHostPlayer ().PlayerLevelBeginDungeon.ToString ();
			param.LTG = GROWTHY_PLAYEND_TAG.PLAYEND.ToString ();
			
			UELeague guild = UEGlobal.GetHostLeague();
			if( guild!=null ) {
				param.PlayedStage = guild.GetName ();
				param.PGID = guild.GetLevel ().ToString ();
				param.PID = guild.GetId ().ToString ();
			}
			// War reports as guild-versus-guild PvP; dinner and boss both report as guild play.
			if( mCurLeagueActivity.GetActivityType()==LeagueActivityType.War ){
				param.Mod = GROWTHY_PLAYEND_GMOD.PVP_GUILD_VS_GUILD;
			}
			else {
				param.Mod = GROWTHY_PLAYEND_GMOD.GUILD_PLAY;
			}
			UEGrowthyMan.SendGrowthyPlayEndEvent( param );
			// 联盟活动结束事件有两种：用户离开活动区域，或者活动时间已到			
			UEGlobal.GetUIMan().CloseDialog( mCurLeagueActivity.GetDlgName(), false );
			UEGlobal.GetUIMan().CloseDialog( mCurLeagueActivity.GetPushDlgName(), false );//面板closePush页面

			// Cleared last, after both dialogs are closed through the instance's names.
			mCurLeagueActivity = null;
		}
	}

	// 取当前活动
	public UELeagueActivityBase GetCurActivity()
	{
		return mCurLeagueActivity;
	}

	// 取联盟战
	public UELeagueWar GetLeagueWar()
	{
		if( mCurLeagueActivity!=null )
		{
			// The as-cast yields null when the current activity is of another type.
			return mCurLeagueActivity as UELeagueWar;
		}
		return null;
	}

	// 取联盟宴会
	public UELeagueDinner GetLeagueDinner()
	{
		if( mCurLeagueActivity!=null )
		{
			return mCurLeagueActivity as UELeagueDinner;
		}
		return null;
	}

	// 服务器发过来的数据结构
	public void On_GSCmd_LEAGUE_ACTIVITY_INFO(LeagueActivityType type,UEGSCmd gsCmd)
	{
		// The server message creates the activity if needed, so the dialog can open without a
		// prior begin event.
		CreateLeagueActivity( type );
		if( mCurLeagueActivity!=null )
		{
			mCurLeagueActivity.SetCmd( gsCmd );

			DlgLeagueActivityBase activity = UEGlobal.GetUIMan().OpenDialog( mCurLeagueActivity.GetDlgName(), false ) as DlgLeagueActivityBase;
			if( activity!=null )
			{
				activity.Refresh();		
			}
		}
	}

	// 接收联盟战/宴会的任务经验（有可能两场活动同时进行，通过活动ID来区分给谁）
	public void OnReceiveTaskExp(long exp,LeagueActivityType activityType)
	{
		CreateLeagueActivity(activityType);
		if( mCurLeagueActivity!=null )
		{
			// Server-pushed totals replace the stored experience rather than adding to it.
			mCurLeagueActivity.AddTaskExp(exp,true);			
		}
	}

	// 接收联盟战，联盟宴会事件任务杀怪产生的经验
	public void OnReceiveTaskExp( long exp,int taskID)
	{
		// The task ID picks which activity to create; an ID matching neither leaves the current
		// activity unchanged and the experience still goes to it. Without config both IDs are 0,
		// so only taskID 0 matches War.
		if ((long)GetLeagueRelateTaskID(LeagueActivityType.War) == taskID) 
		{
			CreateLeagueActivity(LeagueActivityType.War);
		}
		else if ((long)GetLeagueRelateTaskID(LeagueActivityType.Dinner) == taskID) 
		{
			CreateLeagueActivity(LeagueActivityType.Dinner);
		}

		// Kill experience accumulates, unlike the server total which replaces.
		if (mCurLeagueActivity != null) {
			mCurLeagueActivity.AddTaskExp (exp, false);
		}
	}

	// 心跳
	public void Tick(uint deltime)
	{
		// Runs before the league check, so the post-war refresh still fires for hosts without a
		// league.
		LeagueWarEndRefresh(deltime);

		if( UEGlobal.GetHostPlayer()==null ||  UEGlobal.GetHostPlayer().GetLeague()==null)
			return;

		// 1.更新当前活动的时间
		if( mCurLeagueActivity!=null )
		{
			mCurLeagueActivity.Tick(deltime);
			// The manager, not the activity, ends a timed-out activity, closing its dialogs and
			// clearing the field.
			if( mCurLeagueActivity.GetLeftSecond()<=0 )
			{
				OnLeagueActivityEnd( mCurLeagueActivity.GetActivityType());
			}
		}	

		UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer ();
		if(hostPlayer != null)
		{
			// 2.checkActivity(人进入活动区域之后，活动开始时，页面没有自动打开？用户手动离开再进入活动区域之后，页面可以自动打开)
			{
				// Re-opens the war when the host is in war state and region but no war activity
				// exists, for example after leaving and re-entering; leaving war state ends it.
				if (hostPlayer.IsInLeagueWarState ()) {
					if (UEPlayerUtil.IsHostInLeagueWarRegion () && GetLeagueWar () == null) {
						OnLeagueActivityBegin (LeagueActivityType.War);
					}
				} else {
					if (GetLeagueWar () != null) {
						OnLeagueActivityEnd (LeagueActivityType.War);
					}
				}
			}
		}

		if( UEGlobal.GetHostPlayer()==null ||  UEGlobal.GetHostPlayer().GetLeague()==null)
			return;

		// 3.检查活动推送
		if (mCheckCounter != null)
		{
			// The push checks run once per counter period rather than every tick.
			mCheckCounter.IncCounter (deltime);
			if(mCheckCounter.IsFull())
			{
				mCheckCounter.Reset(false);
				CheckActivityStartPush();
				CheckActivityStopPush();
			}
		}		
	}
	
	// 取得活动任务ID
	public static uint GetLeagueRelateTaskID(LeagueActivityType type)
	{
		// War and Dinner read task IDs from config; Boss, None or missing config give 0.
		LEAGUE_ACTIVITY_CONFIG leagueConfig = UEDataUtil.GetLeagueActivityConfig ();
		if (leagueConfig != null) {
			if( type==LeagueActivityType.War ) {
				return (uint)leagueConfig.freewar_exp_task_id;
			}
			else if( type==LeagueActivityType.Dinner ) {
				return (uint)leagueConfig.banquet_task_id;
			}
		}
		return 0;
	}

	// 检查是否应该推送活动
	private void CheckActivityStartPush()
	{	
		// The flag keeps the request to once an activity time; it is cleared by the first check
		// out of that time.
		if (HasJoinWarQualification() && !mIsLastCheckInWarTime && IsInActivityTime(LeagueActivityType.War)) { 
			//请求联盟活动倒计时信息
			//请求数据后，调用UELeagueActivityMan中函数时会去打开对应的推送页面
			UEC2SDlv.GetLeagueActivity( LeagueActivityType.War);
			//请求联盟战参战列表
			UEC2SDlv.GetLeagueWarMapList();
			// Set only after a request; the else branch below clears it once outside the window.
			// In the window without qualification, neither branch runs and the flag keeps its
			// value.
			mIsLastCheckInWarTime = true;
		}
		else if (!IsInActivityTime(LeagueActivityType.War))
		{
			mIsLastCheckInWarTime = false;
		}
		// Dinner needs no qualification; the first check inside a dinner window requests the
		// countdown and sends the guild event once.
		if(!mIsLastCheckInDinnerTime && IsInActivityTime(LeagueActivityType.Dinner) )
		{
			//请求联盟活动倒计时信息
			//请求数据后，调用UELeagueActivityMan中函数时会去打开对应的推送页面
			UEC2SDlv.GetLeagueActivity( LeagueActivityType.Dinner);
			mIsLastCheckInDinnerTime = true;

			// 联盟宴会排程，宴会开始前触发					
			UELeague guild = UEGlobal.GetHostLeague();
			if( guild!=null ) {
				UEGrowthyMan.SendGrowthyGuildEvent( GROWTHY_GUILD_TAG.MEMORIAL_SERVICE,guild.GetId(),guild.GetLevel() );
			}
		}
		else if (!IsInActivityTime(LeagueActivityType.Dinner))
		{
			mIsLastCheckInDinnerTime = false;
		}
	}

	// 检查是否应该关闭推送活动
	private void CheckActivityStopPush()
	{
		// Push dialogs that stay open past their window are closed on the next periodic check.
		DlgLeagueDinnerPush leagueDinnerDlg = UEGlobal.GetUIMan().GetDialog<DlgLeagueDinnerPush>();
		if(leagueDinnerDlg!=null)
		{
			if(leagueDinnerDlg.IsShow() && !IsInActivityTime(LeagueActivityType.Dinner) )
			{
				leagueDinnerDlg.Close();
			}
		}

		DlgLeagueWarPush leagueWarDlg = UEGlobal.GetUIMan().GetDialog<DlgLeagueWarPush>();
		if( leagueWarDlg!=null )
		{
			if( leagueWarDlg.IsShow() && !IsInActivityTime(LeagueActivityType.War) )
			{
				leagueWarDlg.Close();
			}
		}

	}

	#region 联盟战活动结束过场

	private void LeagueWarEndRefresh(uint time)
	{
		// Arms the refresh on the first tick inside the 120-second window after war end.
		if (mIsRefreshAllLeagueOnce && IsLeagueWarTimeEnd ()) {
			mIsRefreshAllLeagueOnce = false;
			mIsPrepareRefresh = true;
		}

		// Once armed, the counter accumulates ticks; when full it requests map owners and activity
		// config once and disarms.
		if (mIsPrepareRefresh && mRefreshCounter != null)
		{
			mRefreshCounter.IncCounter (time);
			if(mRefreshCounter.IsFull())
			{
				mRefreshCounter.Reset(false);
				mIsPrepareRefresh = false;
				UEC2SDlv.GetAllMapOwnerLeagueID ();
				UEC2SDlv.GetLeagueActivityConfig (1);
			}
		}
	}

	public bool IsLeagueWarTimeEnd()
	{
		if (IsInRightWeek (LeagueActivityType.War)) {
			float todayPathSeconds = UETimeUtil.GetTodayPassSeconds ();
			float weekdaySeconds = UETimeUtil.GetWeekdayTotalSeconds (GetLeagueWarEndTime ());
			// True from the configured war end time for 120 seconds; for an end time converting to
			// 72000, seconds 72000 to 72119 qualify.
			return todayPathSeconds >= weekdaySeconds && todayPathSeconds < weekdaySeconds + LEAGUE_WAR_END_STILL;
		}
		return false;
	}

	#endregion

	#region 活动开始时间

	// 是否在联盟共同活动开启时间 type:活动类型 war:联盟总动员时间段 dinner:联盟宴会
	public bool IsInActivityTime(LeagueActivityType type)
	{	
		return IsInActivityTime(type, UETimeUtil.GetTodayPassSeconds());
	}

	public bool IsInCallBossTime(float bossWarTime)
	{
		if(UEGlobal.GetLeagueActivityMan() != null)
		{
			// Also tests the moment bossWarTime seconds from now, so a boss is allowed only if
			// neither the present nor that later point falls inside a war or dinner window. Both
			// bounds of the window test are strict.
			float totalTime = bossWarTime + UETimeUtil.GetTodayPassSeconds();
			if(UEGlobal.GetLeagueActivityMan().IsInActivityTime(LeagueActivityType.War)
			   || UEGlobal.GetLeagueActivityMan().IsInActivityTime(LeagueActivityType.Dinner)
			   || UEGlobal.GetLeagueActivityMan().IsInActivityTime(LeagueActivityType.War, totalTime)
			   || UEGlobal.GetLeagueActivityMan().IsInActivityTime(LeagueActivityType.Dinner, totalTime))
			   return false;
		}
		return true;
	}

	// 是否在联盟共同活动开启时间 type:活动类型 war:联盟总动员时间段 dinner:联盟宴会 passSeconds:今日经过的时间
	public bool IsInActivityTime(LeagueActivityType type, float passSeconds)
	{
		if(IsInRightWeek(type))
		{
			if( type==LeagueActivityType.War )
			{
				float weekdayEndSeconds = UETimeUtil.GetWeekdayTotalSeconds( GetLeagueWarEndTime () );
				float weekdayStartSeconds = UETimeUtil.GetWeekdayTotalSeconds( GetLeagueWarStartTime() );
				// Both bounds are exclusive, so the exact start and end seconds count as outside.
				return passSeconds>weekdayStartSeconds && passSeconds<weekdayEndSeconds;
			}
			else if( type==LeagueActivityType.Dinner )
			{
				return IsInActivityDinnerTime(passSeconds);
			}
			else
			{
				return true;
			}
		}
		return false;
	}

	public bool IsInActivityDinnerTime(float passSeconds)
	{
		List< WEEKDAY_TIME > listEnd = GetLeagueDinnerEndTime();
		List<WEEKDAY_TIME> listStart = GetLeagueDinnerStartTime();
		// Start and end lists are paired by index; when config is missing both are empty and the
		// result is false.
		int count = System.Math.Min(listEnd.Count, listStart.Count);
		float endTime = 0;
		float startTime = 0;
		int currentWeekDay = UETimeUtil.GetServWeekDay();
		// 宴会在一天中不会有交集且按时间顺序存放
		for(int index = 0; index < count; index++)
		{
			// A slot of another weekday is passed over; a later one may be today's.
			if(currentWeekDay != listStart[index].weekday)
			{
				continue;
			}
			endTime = UETimeUtil.GetWeekdayTotalSeconds(listEnd[index]);
			startTime = UETimeUtil.GetWeekdayTotalSeconds(listStart[index]);
			// Exclusive on both ends, matching the war test.
			if(passSeconds > startTime && passSeconds < endTime)
			{
				return true;
			}
		}
		return false;
	}

	private bool IsInRightWeek(LeagueActivityType type)
	{
		int dayOfWeek = UETimeUtil.GetServWeekDay ();
		if( type==LeagueActivityType.War )
		{
			// War runs on configured normal weekdays or on a purgatory day; Dinner on every day;
			// any other type is never in its week.
			if (IsNormalLeagueWarWeekday (dayOfWeek)) {
				return true;
			} else if (IsPurgatoryDay ()) {
				return true;
			}
		}
		else if(type==LeagueActivityType.Dinner)
		{
			// 宴会期间每天都进行
			return true;
		}

		return false;
	}

	// 是否是正常的联盟战活动周几
	private bool IsNormalLeagueWarWeekday(int dayOfWeek)
	{
		LEAGUE_ACTIVITY_CONFIG leagueConfig = UEDataUtil.GetLeagueActivityConfig ();
		if (leagueConfig != null) {
			// Linear search of the configured start weekdays for the given day number.
			for (int i = 0; i < leagueConfig.freewar_start_week.Length; i++) {		
				if (dayOfWeek == leagueConfig.freewar_start_week [i]) {
					return true;
				}
			}
		}
		return false;
	}

	// 本周联盟战结束时间
	public static WEEKDAY_TIME GetLeagueWarEndTime()
	{
		LEAGUE_ACTIVITY_CONFIG leagueConfig = UEDataUtil.GetLeagueActivityConfig ();
		if (leagueConfig != null) {
			return leagueConfig.freewar_end_time;
		}
		// Without config a default-constructed value is returned, so callers still get a time to
		// convert.
		return new WEEKDAY_TIME();
	}
	
	// 本周联盟战开始时间
	public static WEEKDAY_TIME GetLeagueWarStartTime()
	{
		LEAGUE_ACTIVITY_CONFIG leagueConfig = UEDataUtil.GetLeagueActivityConfig ();
		if (leagueConfig != null) {
			return leagueConfig.freewar_start_time;
		}
		return new WEEKDAY_TIME();
	}

	// 本周联盟宴会结束时间
	public static List<WEEKDAY_TIME> GetLeagueDinnerEndTime()
	{
		List< WEEKDAY_TIME > list = new List<WEEKDAY_TIME>();
		LEAGUE_ACTIVITY_CONFIG leagueConfig = UEDataUtil.GetLeagueActivityConfig ();
		if (leagueConfig != null) {
			// Two dinner slots per config, kept in the same order as the start list so indexes
			// pair up.
			list.Add(leagueConfig.banquet_end_time);
			list.Add(leagueConfig.banquet_end_time1);
		}
		return list;
	}
	
	// 本周联盟宴会开始时间
	public static List<WEEKDAY_TIME> GetLeagueDinnerStartTime()
	{
		List<WEEKDAY_TIME> list = new List<WEEKDAY_TIME>();
		LEAGUE_ACTIVITY_CONFIG leagueConfig = UEDataUtil.GetLeagueActivityConfig ();
		if (leagueConfig != null) {
			list.Add(leagueConfig.banquet_start_time);
			list.Add(leagueConfig.banquet_start_time1);
		}
		return list;
	}

	#endregion

	/// <summary>
	/// For War the reply's position is replaced by the instance's war point when the map is found
	/// in the instance config.
	/// </summary>
	public void OnGetLeagueActivityRe(LeagueActivityType activityType, bool isReady, int line, int mapID, Vector3 pos)
	{
		DlgLeagueActivityPush push = null;
		if(activityType == LeagueActivityType.War)
		{
			push = UEGlobal.GetUIMan().OpenDialog<DlgLeagueWarPush>(false);
			if (UEGlobal.GetInsanceConf() != null) {
				InstanceInfo info = UEGlobal.GetInsanceConf ().GetInstanceInfo( mapID );
				if( info != null ) {
					pos = info.leagueWarPoint;
				}
			}

		}
		else if(activityType == LeagueActivityType.Dinner)
		{
			push = UEGlobal.GetUIMan().OpenDialog<DlgLeagueDinnerPush>(false);
		}
		else if(activityType == LeagueActivityType.Boss)
		{
			//isReady表示服务器在倒计时中
			if(isReady)
			{
				// For Boss, isReady opens the push and begins the activity; otherwise the boss
				// activity is ended through the global manager.
				push = UEGlobal.GetUIMan().OpenDialog<DlgLeagueBossPush>(false);
				OnLeagueActivityBegin(LeagueActivityType.Boss);
			}
			else
			{
				if(UEGlobal.GetLeagueActivityMan() != null)
				{
					UEGlobal.GetLeagueActivityMan().OnLeagueActivityEnd(activityType);
				}
			}
		}

		if(push != null)
		{
			push.Init(isReady,line, mapID,pos);
			// Navigation starts only for a nonzero map and a pending request; the flag is cleared
			// first so one request leads to one navigation.
			if(mapID != 0 && UELeagueDinner.IsWaitingNav)
			{
				UELeagueDinner.IsWaitingNav = false;
				push.StartNavgate();
			}
		}
	}

	public static bool HasAuthority()
	{
		return UELeagueUtils.DoHostHaveRight(LEAGUE_RIGHTS.LEAGUE_PR_SUMMON_BOSS);
	}

	public List<InstanceInfo> GetActivedWarInstanceInfos()
	{
		List<InstanceInfo> resultInstInfoList = new List<InstanceInfo> ();
		List<InstanceInfo> instList = UELeagueWar.GetWarInstanceInfos ();
		if (instList != null) {
			for (int i = 0; i < instList.Count; i++) {
				// Keeps only war instances whose IDs appear in the last map list from the server.
				if(instList[i] != null && IsLeagueMapActived(instList[i].InstID))
				{
					resultInstInfoList.Add(instList[i]);
				}				
			}
		}
		return resultInstInfoList;
	}

	public bool IsLeagueMapActived(int instID)
	{
		if (mLeagueWarMapList != null) {
			for (int i = 0; i < mLeagueWarMapList.Count; i++) {
				if(mLeagueWarMapList[i] == instID)
				{
					return true;
				}
			}
		}
		return false;
	}

	private GNET.GetLeagueActivityCfg_Re mActivityConfig;
	// 发送或者是接受数据的时间
	private int mReceiveConfigTimeStamp = 0;
	public void OnGetLeagueActivityConfigRe(GNET.GetLeagueActivityCfg_Re p)
	{
		// The receive stamp lets GetLeagueWarLeftSeconds age remain_time without a new request.
		mActivityConfig = p;
		if (UEGlobal.GetGame () != null) {
			mReceiveConfigTimeStamp = UEGlobal.GetGame().GetCurServStampTime();
		}
	}

	/// <summary>
	/// Compares the aged purgatory remaining time with the war start time's seconds value; before
	/// any config arrives the remaining time is int.MaxValue, so this is false.
	/// </summary>
	public bool IsPurgatoryDay()
	{
		float weekdaySeconds = UETimeUtil.GetWeekdayTotalSeconds (GetLeagueWarStartTime ());
		return GetLeagueWarLeftSeconds (true) < weekdaySeconds;
	}

	public int GetLeagueWarLeftSeconds(bool isPurgatoryWar)
	{
		if (isPurgatoryWar) {
			if (mActivityConfig != null && UEGlobal.GetGame() != null) {
				// Remaining time minus server seconds since receipt; remain_time 3600 received at
				// stamp 1000 gives 3000 at stamp 1600.
				return mActivityConfig.remain_time - (UEGlobal.GetGame().GetCurServStampTime() - mReceiveConfigTimeStamp);
			}
		} else {
			int todayWeekday = UETimeUtil.GetServWeekDay ();
			int dayCounter = 0;
			for (int i = 0; i < 7; i++) {
				// Counts days ahead until a normal war weekday; today counts only if today's time
				// has not passed the war end time. Weekdays wrap modulo 7, and if none match the
				// count reaches 7.
				if (IsNormalLeagueWarWeekday ((todayWeekday + i) % 7) && (i!=0 || UETimeUtil.GetTodayPassSeconds() <= UETimeUtil.GetWeekdayTotalSeconds(GetLeagueWarEndTime()))) {
					break;
				} else {
					dayCounter++;
				}
			}
			// For example two days ahead gives two day lengths plus the start time minus seconds
			// passed today; on a war day after its start this turns negative.
			return dayCounter * UETimeUtil.GetOneDayTotalSeconds() + UETimeUtil.GetWeekdayTotalSeconds(GetLeagueWarStartTime()) - UETimeUtil.GetTodayPassSeconds();
		}
		return int.MaxValue;
	}

	private bool HasJoinWarQualification()
	{
		if (UEGlobal.GetHostLeague () != null && UELeagueUtils.DoHostHaveRight (LEAGUE_RIGHTS.LEAGUE_PR_FREEWAR_APPLY)) {
			// On a purgatory day, qualification also needs received activity config and league
			// occupation; without the config it is false.
			if(IsPurgatoryDay()) // 如果当前是炼狱之日，则需要联盟有争夺城邦才能有参加资格
			{
				if(mActivityConfig != null)
				{
					return UEGlobal.IsLeagueOccupation(UEGlobal.GetHostLeague().GetId());
				}
			}
			else
			{
				return true;
			}
		}
		return false;
	}

	private List<int> mLeagueWarMapList = new List<int>();
	public void OnGetLeagueWarMapList_Re(GNET.GetLeagueWarMapList_Re p)
	{
		// A null reply or null map list keeps the previous list rather than clearing it.
		if (p != null && p.maps_tid != null) {
			mLeagueWarMapList.Clear();
			for (int index = 0; index < p.maps_tid.Count; index++) {
				mLeagueWarMapList.Add(p.maps_tid[index]);
			}
		}
	}
}
