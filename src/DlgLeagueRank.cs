/*
 * Shows a league's killer ranking and requests it again every 10 seconds. The root stays hidden
 * until RefreshInfo delivers the first list, which also sets the league ID that Tick polls with.
 */
using System;
using GNET;
using GNET.Rpcdata;

public class DlgLeagueRank : DlgPanel
{
	public UILabel NameLabel;
	public DlgScrollView ScrollView;
	public UnityEngine.GameObject Root;

	UECounter mCounter;
	long mLeagueId;
	UEGSS2CLeagueKillerTopList mInfo;

	public override void OnInit()
	{
		base.OnInit();

		mCounter = new UECounter();
		mCounter.period = 10 * 1000;	// 10s
		mCounter.pause = false;
		if(Root != null)
			Root.SetActive(false);
	}

	public void RefreshInfo(UEGSS2CLeagueKillerTopList info)
	{
		if(Root != null)
			Root.SetActive(true);

		mInfo = info;
		mLeagueId = info.leagueId;

		if(NameLabel != null)
		{
			NameLabel.text = UEGlobal.GetLeagueMan() == null ? String.Empty : UEGlobal.GetLeagueMan().GetLeagueName(mLeagueId);
		}

		if(ScrollView != null)
		{
			ScrollView.Init(info.killerInfos.Length, CellCreate, CellSelect);
			ScrollView.UpdateView(0);
		}
	}

	void CellCreate(DlgGridCell cell, int index)
	{
		DlgLeagueRankCell rankCell = cell as DlgLeagueRankCell;
		if(rankCell != null)
		{
			rankCell.SetInfo(mInfo.killerInfos[index], index);
		}
	}

	void CellSelect(DlgGridCell cell, int index)
	{

	}

	protected override void Tick()
	{
		base.Tick();
		if (mCounter == null)
			return;
		// Frame time is truncated to whole milliseconds: 0.0167 s gives 16, so at 60 fps a request
		// goes out about every 625 frames. No request is sent while the league ID is 0.
		UInt32 timer = (UInt32)(UnityEngine.Time.deltaTime * 1000);
		if (mCounter.IncCounter(timer))
		{
			if (mLeagueId > 0)
				UEC2SCmd.GetLeagueKillerTopList(mLeagueId);
			mCounter.Reset(false);
		}
	}
}
