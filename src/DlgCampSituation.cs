/*
 * Drives the in-battle status display. It shows each camp's PVP points against the winning target,
 * a score balance bar, boss values read from world scene variables, and a countdown to the end
 * time. The once-a-second counter stays paused from OnInit until SetEndTime supplies an end time,
 * and after that Tick refreshes the countdown each period. The info root is visible only while
 * InfoBtn is held down.
 */
using GNET;
using System.Text;
using UnityEngine;

public class DlgCampSituation : DlgPanel {

	public UILabel CampAPointLabel;
	public UILabel CampBPointLabel;
	public DlgButton QuitBtn;
	public DlgButton InfoBtn;
	public DlgContainer InfoRoot;

	public UILabel CampABossLabel;
	public UILabel CampBBossLabel;

	public UIProgressBar ScoreProgress;

	public DlgButton HelpBtn;
	public UILabel LeftTimelabel;

	/// <summary>
	/// Read once in OnInit and shown as the denominator of both point labels; it stays 0 if no
	/// config is found.
	/// </summary>
	private int mMaxPoint;
	/// <summary>
	/// Same units as GetServGMTTime; while it is 0 or less, RefreshTime changes nothing.
	/// </summary>
	private int mEndTime;

	private UECounter mCounter;

	public override void OnInit ()
	{
		base.OnInit ();

		mCounter = new UECounter ();
		mCounter.period = 1000;
		// Paused so that no countdown runs before SetEndTime provides a target.
		mCounter.pause = true;
		if (QuitBtn != null) {
			QuitBtn.SetOnClickCallback (OnQuitBtnClick);
		}

		CampBattleConfig config = UEDataUtil.GetCampBattleConfig ();
		if (config != null) {
			mMaxPoint = (int)config.winner_need_pvp_point;
		}
		if (InfoBtn != null) {
			InfoBtn.SetOnPressDownCallback (OnInfoBtnPressDown);
			InfoBtn.SetOnPressUpCallback (OnInfoBtnPressUp);
		}

		if (HelpBtn != null) {
			HelpBtn.SetOnClickCallback (OnHelpBtnClick);
		}
		ShowInfoRoot (false);
		// Boss labels are filled once here; later changes need another call to
		// RefreshSceneVarData.
		RefreshSceneVarData ();
	}

	public void SetEndTime(int endTime)
	{
		mEndTime = endTime;
		if (mCounter != null) {
			mCounter.pause = false;
		}
		RefreshTime ();
	}

	private void OnInfoBtnPressUp()
	{
		ShowInfoRoot (false);
	}

	private void OnInfoBtnPressDown()
	{
		ShowInfoRoot (true);
	}

	private void ShowInfoRoot(bool isShow)
	{
		if (InfoRoot != null) {
			InfoRoot.Show (isShow);
		}
	}

	public void SetPvpPoint(int CampAPoint, int CampBPoint)
	{
		if (CampAPointLabel != null) {
			CampAPointLabel.text = CampAPoint.ToString()+"/"+mMaxPoint.ToString();
		}
		if (CampBPointLabel != null) {
			CampBPointLabel.text = CampBPoint.ToString()+"/"+mMaxPoint.ToString();
		}
	}

	public void SetCampScore(int CampAScore, int CampBScore)
	{
		float total = CampAScore + CampBScore;
		// The bar holds camp B's share, for example A=30 and B=10 give 10/40 = 0.25.
		float progress = (total == 0) ? 0 : Mathf.Clamp01 (CampBScore / total);
		if (ScoreProgress != null) {
			// Equal scores, including 0 and 0, put the bar at 0.5 instead of the 0 computed for an
			// empty total.
			ScoreProgress.value = (CampAScore == CampBScore) ? 0.5f : progress;
		}
	}

	private void OnQuitBtnClick()
	{
		UEC2SCmd.CmdLeaveInstance ();
	}

	public void RefreshSceneVarData()
	{
		UECampBattleMan campMan = UEGlobal.GetCampBattleMan ();
		UEWorld world = UEGlobal.GetCurWorld ();
		if (world != null && campMan != null)
		{
			int maxBossValue = campMan.GetMaxBossVaule ();
			int campABoss = 0;
			// Each camp's boss value is looked up under the scene variable id the manager gives
			// for that camp.
			world.sceneVarInfo.TryGetValue (campMan.GetSceneVarDataId (UECampBattleMan.CAMP_ENUM.CAMP_A), out campABoss);
			if (CampABossLabel != null) {
				CampABossLabel.text = string.Format(UEGlobal.GetString("CAMPA_BOOS_VALUE"), campABoss, maxBossValue);
			}
			int campBBoss = 0;
			world.sceneVarInfo.TryGetValue (campMan.GetSceneVarDataId (UECampBattleMan.CAMP_ENUM.CAMP_B), out campBBoss);
			if (CampBBossLabel != null) {
				CampBBossLabel.text = string.Format(UEGlobal.GetString("CAMPB_BOOS_VALUE"), campBBoss, maxBossValue);
			}
		}
	}

	private void OnHelpBtnClick()
	{
		UEGlobal.GetUIMan ().OpenDialog<DlgCampBattleInfo> (false);
	}

	protected override void Tick ()
	{
		base.Tick ();

		uint deltaTime = (uint)(Time.deltaTime * 1000);
		if ((mCounter != null)
			&& (mCounter.IncCounter (deltaTime))) {
			mCounter.Reset ();
			RefreshTime();
		}
	}

	private void RefreshTime()
	{
		if (mEndTime > 0) {
			int now = UEGlobal.GetGame ().GetServGMTTime ();
			// For example, an end of 1000 and a current time of 940 show 60; once the end time is
			// past, the value is clamped to 0.
			int leftTime = mEndTime - now;
			if (leftTime < 0) {
				leftTime = 0;
			}
			if (LeftTimelabel != null) {
				LeftTimelabel.text = UIUtility.TimeToString(leftTime);
			}
		}
	}
}
