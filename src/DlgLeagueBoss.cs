/*
 * Fetches the league boss list from the boss manager when the dialog initialises, sizes the scroll
 * view to it, and hands each cell its boss.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BelraVex;
using GNET.Common;
using GNET.Rpcdata;
using GNET.GameLeagueCS2;

// 联盟boss列表界面
public class DlgLeagueBoss : DlgPanel
{
	public DlgScrollView BossScrollView;

	// boss列表
	List<UELeagueBoss> mLstBoss;

	public override void OnInit()
	{
		base.OnInit();
		SetData();
	}

	// the bosses with the league's counts
	public void SetData()
	{
		if(BossScrollView != null && UEGlobal.GetLeagueBossMan() != null)
		{
			mLstBoss = UEGlobal.GetLeagueBossMan().GetBossLst();
			// A null list leaves the scroll view as it was.
			if(mLstBoss != null)
			{
				BossScrollView.Init(mLstBoss.Count, OnCreateCell, null);
				BossScrollView.UpdateView();
			}
		}
	}

	void OnCreateCell(DlgGridCell cell, int index)
	{
		DlgLeagueBossCell leagueBossCell = cell as DlgLeagueBossCell;
		// Indices outside the list leave the cell without data.
		if(leagueBossCell != null && mLstBoss != null && index >= 0 && index < mLstBoss.Count)
		{
			leagueBossCell.SetData(mLstBoss[index]);		
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		mLstBoss = null;
	}
}
