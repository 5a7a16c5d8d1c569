/*
 * Shows the end-of-battle result. SetWinCamp toggles the win and fail roots by comparing the host
 * player's camp with the winning camp. SetInfo copies the server rank reply into a list that the
 * scroll view reads through RankCellCreate. OnInit must run first, since it records the opening
 * server time and creates a one-second counter that Tick uses to close the panel by itself.
 */
using GNET;
using GNET.Rpcdata;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DlgCampResult : DlgPanel {

	public DlgContainer WinRoot;
	public DlgContainer FailRoot;
	public DlgScrollView RankView;
	public UILabel MyRankLabel;
	public UILabel MyScoreLabel;

	private List<CampRoleRank> mRankInfo;

	private UECounter mCounter;
	private DateTime mShowDate;
	/// <summary>
	/// Seconds after OnInit before Tick closes the panel; the test is strictly greater and only
	/// runs once per counter period.
	/// </summary>
	public int ShowTimeSecond = 3;

	public override void OnInit ()
	{
		base.OnInit ();

		mCounter = new UECounter ();
		mCounter.period = 1000;
		mShowDate = UEGlobal.GetGame ().GetServLocalTime ();
	}

	public void SetWinCamp(UECampBattleMan.CAMP_ENUM camp)
	{
		UECampBattleMan campBattleMan = UEGlobal.GetCampBattleMan ();
		// Without a camp battle manager, neither root is changed.
		if (campBattleMan != null) {
			UECampBattleMan.CAMP_ENUM myCamp = UECampBattleMan.GetHostPlayerCamp ();
			if (myCamp == camp) {
				if (WinRoot != null) {
					WinRoot.Show ();
				}
				if (FailRoot != null) {
					FailRoot.Hide ();
				}
			} else {
				if (WinRoot != null) {
					WinRoot.Hide ();
				}
				if (FailRoot != null) {
					FailRoot.Show ();
				}
			}
		}
	}

	public void SetInfo(GetCampRoleRank_Re info)
	{
		if (MyRankLabel != null) {
			MyRankLabel.text = info.my_rank.rank.ToString ();
		}
		if (MyScoreLabel != null) {
			MyScoreLabel.text = info.my_rank.score.ToString ();
		}
		mRankInfo = new List<CampRoleRank> ();
		for (int i = 0; i < info.role_ranks.Count; ++i) {
			// Entries are cast with as, so an entry of another type is added as null.
			CampRoleRank rank = info.role_ranks [i] as CampRoleRank;
			mRankInfo.Add (rank);
		}
		if (RankView != null) {
			RankView.Init (mRankInfo.Count, RankCellCreate);
			RankView.UpdateView ();
		}
	}

	private void RankCellCreate(DlgGridCell cell, int index)
	{
		DlgCampInfoCell rankCell = cell as DlgCampInfoCell;
		if (rankCell != null) {
			rankCell.SetInfo (mRankInfo [index]);
		}
	}

	protected override void Tick ()
	{
		base.Tick ();

		if (mCounter != null) {
			// Time.deltaTime is in seconds, while the counter works in milliseconds.
			uint deltaTime = (uint)(Time.deltaTime * 1000);
			if (mCounter.IncCounter (deltaTime)) {
				// Reset starts the next one-second period, so the time check runs about once a
				// second instead of every frame.
				mCounter.Reset ();
				DateTime now = UEGlobal.GetGame ().GetServLocalTime ();
				if ((now - mShowDate).TotalSeconds > ShowTimeSecond) {
					Close ();
				}
			}
		}
	}
}
