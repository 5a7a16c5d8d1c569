/// <summary>
/// Combines a boss's binary config, its UI config and the server's call and kill counts into one
/// view, with each getter falling back to 0 or an empty string when its source is absent. GetState
/// turns these, the host's league rights and the guide task's state into a BossState for the boss
/// list, checking finished first, then in progress, then rights, then the guide task.
/// </summary>
public class UELeagueBoss 
{
	public enum BossState
	{
		Invilid = -1, // 无效
		ToTrane = 0, // 未接受，推荐任务可接
		Trancing = 1, // 已追踪，未完成
		Doing = 2, // 进行中
		NoAuthority = 3, // 权限不足
		Finish = 4, // 任务已完成
	}

	private UEUIMiscConf.LeagueBossConf		mXmlBossConf				= null;			//xml配置
	private LEAGUE_ACTIVITY_CONFIG.LeagueBoss mBossConf 				= null;			//Bin配置
	private GNET.Rpcdata.LeagueBossInfo		  mBossInfo 				= null;			//服务器data

	public UELeagueBoss(LEAGUE_ACTIVITY_CONFIG.LeagueBoss bossConf, UEUIMiscConf.LeagueBossConf xmlBossConf)
	{
		mBossConf 			= bossConf;
		mXmlBossConf 		= xmlBossConf;
	}

	public void SetBossInfo(GNET.Rpcdata.LeagueBossInfo bossInfo)
	{
		mBossInfo = bossInfo;
	}

	public string GetBossName()
	{
		if(mXmlBossConf != null)
			return mXmlBossConf.bossName;
		return string.Empty;
	}

	public string GetBossIconPath()
	{
		if(mXmlBossConf != null)
			return mXmlBossConf.bossIconPath;
		return string.Empty;
	}

	public string GetAwardDesc()
	{
		if(mXmlBossConf != null)
			return mXmlBossConf.awardDesc;
		return string.Empty;
	}

	public int GetCostKp()
	{
		if (mBossConf != null) {
			return mBossConf.cost_kp;
		}
		return 0;
	}

	public int GetCostLeagueRepuMoney()
	{
		if (mBossConf != null) {
			return mBossConf.cost_league_repu_money;
		}
		return 0;
	}

	public int GetCurCallCount()
	{
		if(mBossInfo != null)
			return mBossInfo.call_nums;
		return 0;
	}

	public int GetCurKillCount()
	{
		if(mBossInfo != null)
			return mBossInfo.kill_nums;
		return 0;
	}

	public bool IsFinish()
	{
		if (mBossConf != null) {
			// Finished once kills reach the configured calls per week; for example 3 kills against
			// 3 per week.
			return GetCurKillCount() >= mBossConf.call_times_per_week;
		}
		return false;	
	}

	public bool IsDoing()
	{
		if (IsFinish()) 
			return false;
		// A summoned boss not yet killed shows as calls differing from kills, such as 2 calls and
		// 1 kill.
		return GetCurCallCount() != GetCurKillCount ();
	}

	public uint GetGuideTaskID()
	{
		if (mBossConf != null) {
			return mBossConf.guide_task_id;
		}
		return 0;
	}

	public uint GetBossD()
	{
		if (mBossConf != null) {
			return mBossConf.boss_id;
		}
		return 0;
	}

	public int GetBossWarTime()
	{
		if (mBossConf != null) {
			return mBossConf.boss_war_time;
		}
		return 0;
	}

	public BossState GetState()
	{
		UEPlayer player = UEGlobal.GetHostPlayer();
		UETaskMan taskMan = UEGlobal.GetTaskMan();
		UEHostTask taskHostMan = UEGlobal.GetHostTaskMan();
		// Without the host or task managers no state can be derived.
		if(taskHostMan == null || taskMan == null || player == null)
			return BossState.Invilid;
		if(IsFinish())
		   return BossState.Finish;	
		if(IsDoing())
			return BossState.Doing;
		if (!UELeagueUtils.DoHostHaveRight (LEAGUE_RIGHTS.LEAGUE_PR_SUMMON_BOSS))
			return BossState.NoAuthority;
		UEHostTask.TaskState taskState = taskHostMan.GetTaskState (GetGuideTaskID());
		UETaskDef.UETask tempTask = taskMan.GetTaskTempByID( GetGuideTaskID() );
		// A guide task that can already hand in its prize counts as finished.
		if (taskState == UEHostTask.TaskState.OnSelf_CanGetPrize)
			return BossState.Finish;
		if (taskState == UEHostTask.TaskState.NotSelf_Acceptable
		    || taskState == UEHostTask.TaskState.OnSelf_CannotGetPrize_CanTracing)
			return BossState.ToTrane;
		if (taskState == UEHostTask.TaskState.OnSelf_CannotGetPrize_Tracing)
			return BossState.Trancing;
		// Every task state that matches none of the checks above is treated as invalid.
		if (taskState == UEHostTask.TaskState.NotOnSelf_Unacceptable_Completed && tempTask != null && tempTask.maxFinishCount != 0)
			return BossState.Finish;
		return BossState.Invilid;
	}
}
