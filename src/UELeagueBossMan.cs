/*
 * Builds the list of league bosses from activity config and UI config, pairing them by index, and
 * later attaches server boss info by the same index. GetBoss finds a boss by its configured ID for
 * the boss activity. The list stays null until Init finds activity config.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GNET.Common;
using GNET.Rpcdata;
using GNET;

public class UELeagueBossMan
{
	private List<UELeagueBoss> 				mLstBoss							= null;

	public bool Init ()
	{
		LEAGUE_ACTIVITY_CONFIG leagueConfig = UEDataUtil.GetLeagueActivityConfig ();
		if (leagueConfig != null) {
			mLstBoss = new List<UELeagueBoss>();
			for (int i = 0; i < leagueConfig.arr_league_boss.Length; i++) {
				// Config entries beyond the UI config count are skipped, so both lists must keep
				// the same order.
				if(UEGlobal.GetUIMiscConf() != null && UEGlobal.GetUIMiscConf().LstLeagueBossConf != null && i >= 0 && i < UEGlobal.GetUIMiscConf().LstLeagueBossConf.Count)
				{
					UELeagueBoss boss = new UELeagueBoss(leagueConfig.arr_league_boss[i], UEGlobal.GetUIMiscConf().LstLeagueBossConf[i]);
					mLstBoss.Add(boss);
				}
			}
			return true;
		}
		return false;
	}

	// 心跳
	public void Tick (uint deltime)
	{
	}

	public List<UELeagueBoss> GetBossLst()
	{
		return mLstBoss;
	}

	public void SetLeagueBossInfo(RpcDataVector <LeagueBossInfo> boss_infos)
	{
		if(mLstBoss != null)
		{
			for(int i = 0; i<mLstBoss.Count; i++)
			{
				// Server info is matched by position, not by boss ID; surplus entries on either
				// side are ignored.
				if(mLstBoss[i] != null && i >= 0 && i < boss_infos.Count)
				{
					mLstBoss[i].SetBossInfo(boss_infos[i] as LeagueBossInfo);
				}
			}
		}
	}

	public UELeagueBoss GetBoss(uint bossID)
	{
		if(mLstBoss != null)
		{
			for(int i = 0; i<mLstBoss.Count; i++)
			{
				// Linear search; the first boss with a matching ID wins, and null is returned
				// before Init or on no match.
				if(mLstBoss[i] != null && mLstBoss[i].GetBossD() == bossID)
				{
					return mLstBoss[i];
				}
			}
		}
		return null;
	}
}
