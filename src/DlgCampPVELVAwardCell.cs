/*
 * Shows one level's PVE reward row. SetInfo stores the level, fetches that level's award list for
 * the given camp from the camp battle manager, fills the grid through AwardCellCreate and hooks
 * the claim button. Clicking the button sends the stored level to the server, while SetAwardState,
 * called on its own, picks which of three state roots is visible.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DlgCampPVELVAwardCell : DlgGridCell {

	public UILabel LvLabel;
	public DlgGridView AwardView;
	public DlgButton AwardBtn;

	public DlgContainer CanGetRoot;
	public DlgContainer FinishRoot;
	public DlgContainer NormalRoot;

	private int mCurLv;
	private List<UECampBattleMan.CampAward> mAwards;
	private UECampBattleMan mCampBattleMan;

	public void SetInfo(int lv, UECampBattleMan.CAMP_ENUM camp)
	{
		mCurLv = lv;
		if (LvLabel != null) {
			LvLabel.text = string.Format(UEGlobal.GetString ("CAMP_PVE_AWARD_LV"), mCurLv);
		}
		mCampBattleMan = UEGlobal.GetCampBattleMan ();
		if (mCampBattleMan != null) {
			mAwards = mCampBattleMan.GetPVELVAward (mCurLv, camp);
		}
		if ((mAwards != null)
			&& AwardView != null) {
			// Init takes the cell count and the per-cell fill callback, and UpdateView then builds
			// the cells, which read mAwards by index.
			AwardView.Init (mAwards.Count, AwardCellCreate);
			AwardView.UpdateView ();
		}
		if (AwardBtn != null) {
			AwardBtn.SetOnClickCallback (OnAwardBtnClick);
		}
	}

	private void AwardCellCreate(DlgGridCell cell, int index)
	{
		DlgAwardCell awardCell = cell as DlgAwardCell;
		if (awardCell != null) {
			// Exp awards get their amount from GetExpByLv using the award and the host player's
			// level, with item id 0; other types use the stored count and item id.
			if (mAwards [index].AType == AwardType.Exp) {
				if (mCampBattleMan != null) {
					awardCell.InitAward (mAwards [index].AType, mCampBattleMan.GetExpByLv (mAwards [index], UEGlobal.GetHostPlayerLevel ()), 0);		
				}
			} else {
				awardCell.InitAward (mAwards [index].AType, mAwards [index].ItemNum, mAwards [index].ItemId);
			}
		}
	}

	private void OnAwardBtnClick()
	{
		UEC2SCmd.GetCampWarLevelAward(mCurLv);
	}

	public int GetAwardLv()
	{
		return mCurLv;
	}

	/// <summary>
	/// Exactly one root is shown when the state is one of the three compared values; any other
	/// value hides all three.
	/// </summary>
	public void SetAwardState(UECampBattleMan.CAMP_PVE_AWARD_STATE state)
	{
		if (CanGetRoot != null) {
			CanGetRoot.Show (state == UECampBattleMan.CAMP_PVE_AWARD_STATE.CAN_GET);
		}
		if (FinishRoot != null) {
			FinishRoot.Show (state == UECampBattleMan.CAMP_PVE_AWARD_STATE.GETTEN);
		}
		if (NormalRoot != null) {
			NormalRoot.Show (state == UECampBattleMan.CAMP_PVE_AWARD_STATE.NOT_REACH);
		}
	}
}
