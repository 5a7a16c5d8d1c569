/*
 * Drives the boss activity from a server countdown rather than a fixed time of day. SetCmd stores
 * the command, looks up the boss for its war duration and restarts the elapsed counter; Tick adds
 * each delta to it, and GetLeftSecond subtracts it from the server's left time.
 */
using UnityEngine;

public class UELeagueBossActivity : UELeagueActivityBase 
{
	public UELeagueBossActivity(UELeagueActivityMan.LeagueActivityType type) : base(type)
	{
		
	}
	
	UEGSS2CLeagueBossActivityInfo mGsCmd = null;
	UELeagueBoss 				  mLeagueBoss = null;
	protected uint mAddedBeginTime = 0;															// 已经Tick的时间，用于驱动UI

	public override void SetCmd(UEGSCmd gsCmd)
	{		
		mGsCmd = gsCmd as UEGSS2CLeagueBossActivityInfo;
		if(mGsCmd != null && UEGlobal.GetLeagueBossMan() != null)
		{
			mLeagueBoss = UEGlobal.GetLeagueBossMan().GetBoss(mGsCmd.boss_id);
		}
		// Restarting the counter makes each new server countdown count from its own receipt.
		mAddedBeginTime = 0;
	}
	
	public override uint GetRelateTaskID()
	{
		return 0;
	}
	
	protected override int InitTotalSeconds()
	{
		return 0;
	}
	
	protected override int InitEndTimeSeconds()
	{
		return 0;
	}
	
	public override long GetSelfID()
	{
		return -1;
	}
	
	public override string GetDlgName()
	{
		return "DlgLeagueBossActivity";
	}

	public override string GetPushDlgName()
	{
		return "DlgLeagueBossPush";
	}
	
	public override int GetLeftSecond()
	{
		if(mGsCmd != null)
		{
			// Elapsed milliseconds become seconds and the result truncates; left_time 60 with
			// 15500 ms elapsed gives 44.5, returned as 44. Without a command, int.MaxValue keeps
			// the manager from ending the activity on time.
			return (int)((float)mGsCmd.left_time - mAddedBeginTime/1000f);
		}
		return int.MaxValue;
	}
	
	public override int GetTotalSeconds()
	{
		if(mLeagueBoss != null)
		{
			// The total comes from the boss config, not from InitTotalSeconds, which returns 0.
			return mLeagueBoss.GetBossWarTime();
		}
		return 0;
	}
	
	// 更新
	public override void Tick (uint deltime)
	{
		base.Tick (deltime);
		if(mGsCmd != null)
		{
			mAddedBeginTime += deltime;
		}
	}
}
