/*
 * Runs the camp selection panel. OnInit shows the waiting root, asks the server for both camps'
 * boom info, and sets up two CampJoinCell halves for camps A and B, each loading its map texture
 * and wiring its join button. SetBoomInfo takes two boom records in either order, stores them in
 * the manager, matches them to the cells, asks which camps grant the join award, and updates the
 * bars and award grids. ShowContent swaps the waiting root for the content, and OnClose releases
 * both textures.
 */
using GNET;
using GNET.Rpcdata;
using System;
using UnityEngine;

public class DlgJoinTheCamp : DlgPanel {

	/// <summary>
	/// Holds the widgets and state for one camp's half of the panel, and is Serializable so Unity
	/// can assign its fields in the inspector.
	/// </summary>
	[Serializable]
	public class CampJoinCell{
		public UILabel CampNameLabel;
		public UIProgressBar BoomProgress;
		public DlgButton JoinBtn;
		public DlgContainer AwardRoot;
		public DlgGridView AwardGridView;
		public UITexture MapTexture;
		/// <summary>
		/// Asset path loaded in Init and released in Release with the same callback.
		/// </summary>
		public string Path;

		private UECampBattleMan.CAMP_ENUM mCamp;
		private UECampBattleMan mCampBattleMan;
		/// <summary>
		/// The award grid is built only once: this flag is cleared in Init and set after the first
		/// SetBoom that shows prizes, so later calls only show or hide AwardRoot.
		/// </summary>
		private bool IsInitJoinAward;

		public void Init(UECampBattleMan.CAMP_ENUM initCamp)
		{
			mCamp = initCamp;
			if (JoinBtn != null) {
				JoinBtn.SetOnClickCallback (OnJoninBtnClick);
			}
			mCampBattleMan = UEGlobal.GetCampBattleMan ();
			// Without a manager, the name and texture are skipped and SetBoom later returns early.
			if (mCampBattleMan == null) {
				return;
			}

			if (CampNameLabel != null) {
				CampNameLabel.text = UECampBattleMan.GetCampName (mCamp);
			}
			IsInitJoinAward = false;

			if (MapTexture != null) {
				UEGlobal.GetUIAsset (Path, TextureLoaded);
			}
		}

		private void TextureLoaded(string str, System.Object obj)
		{
			if (obj == null) {
				return;
			}
			MapTexture.mainTexture = obj as Texture;
		}

		public UECampBattleMan.CAMP_ENUM GetCamp()
		{
			return mCamp;
		}

		public void SetBoom(uint boom, uint maxBoom, bool ShowPrize)
		{
			if ((mCamp == UECampBattleMan.CAMP_ENUM.CAMP_NULL)
				|| (mCampBattleMan == null)) {
				return;
			}

			if (BoomProgress != null) {
				// The fraction of the maximum boom, for example 300 of 1000 gives 0.3.
				BoomProgress.value = (float)boom/(float)maxBoom;
			}

			if (AwardRoot != null) {
				if (ShowPrize) {
					AwardRoot.Show();
					if ((AwardGridView != null)
						&& (IsInitJoinAward == false)) {
						AwardGridView.Init(mCampBattleMan.GetJoinAwards().Count, OnJoinAwardCreate, OnJoinAwardSelect);
						AwardGridView.UpdateView(-1);
						IsInitJoinAward = true;
					}
				} else {
					AwardRoot.Hide();
				}
			}
		}

		private void OnJoinAwardCreate(DlgGridCell cell, int index)
		{
			DlgAwardCell awardCell = cell as DlgAwardCell;
			if (awardCell != null) {
				UECampBattleMan.CampAward award = mCampBattleMan.GetJoinAwards () [index];
				// Join awards are always shown as the item type, whatever type they are stored
				// with.
				awardCell.InitAward (AwardType.Item, award.ItemNum, award.ItemId);
			}
		}

		private void OnJoinAwardSelect(DlgGridCell cell, int index)
		{
			UECampBattleMan.CampAward award = mCampBattleMan.GetJoinAwards () [index];
			UEIvtrItem item = UEDataUtil.GetIvrtInfo (award.ItemId);
			// The looked-up item is given the award's count before the hover is shown.
			item.Count = award.ItemNum;
			UIUtility.ShowIvtrItemHover(item, DlgEquipHover.From.Other, EQUIPMENT_SLOT.INVALID, -1);
		}

		private void OnJoninBtnClick()
		{
			if (mCampBattleMan != null) {
				mCampBattleMan.JoinCamp (mCamp);
			}
		}

		public void Release()
		{
			if (MapTexture != null) {
				MapTexture.mainTexture = null;
				UEUITools.ReleaseAsset (Path, TextureLoaded);
			}
		}
	}

	public CampJoinCell CampA;
	public CampJoinCell CampB;
	public DlgContainer WaitingRoot;
	public DlgContainer ContentRoot;

	public override void OnInit ()
	{
		base.OnInit ();

		if (WaitingRoot != null) {
			WaitingRoot.Show ();
		}
		if (ContentRoot != null) {
			ContentRoot.Hide();
		}

		UEC2SDlv.GetAllCampBoomInfo ();

		if (CampA != null) {
			CampA.Init (UECampBattleMan.CAMP_ENUM.CAMP_A);
		}
		if (CampB != null) {
			CampB.Init (UECampBattleMan.CAMP_ENUM.CAMP_B);
		}
	}

	public void SetBoomInfo (CampBoomInfo boomInfo1, CampBoomInfo boomInfo2)
	{
		UECampBattleMan campBattleMan = UEGlobal.GetCampBattleMan ();
		if ((campBattleMan == null)
		    || (CampA == null)
		    || (CampB == null)) {
			return;
		}

		bool isCanGetReward = false;
		bool isCanGetRewardB = false;

		// The two records are not in a fixed order, so each one is identified by its camp id.
		UECampBattleMan.CAMP_ENUM campA = (UECampBattleMan.CAMP_ENUM)boomInfo1.camp_id;
		UECampBattleMan.CAMP_ENUM campB = (UECampBattleMan.CAMP_ENUM)boomInfo2.camp_id;

		// Each record's boom is stored in the manager field for its camp; an id matching neither
		// camp leaves both fields as they were.
		if (campA == UECampBattleMan.CAMP_ENUM.CAMP_A) {
			campBattleMan.CampABoom = boomInfo1.boom;
		}
		if (campA == UECampBattleMan.CAMP_ENUM.CAMP_B) {
			campBattleMan.CampBBoom = boomInfo1.boom;
		}

		if (campB == UECampBattleMan.CAMP_ENUM.CAMP_A) {
			campBattleMan.CampABoom = boomInfo2.boom;
		}
		if (campB == UECampBattleMan.CAMP_ENUM.CAMP_B) {
			campBattleMan.CampBBoom = boomInfo2.boom;
		}

		// If the records are in cell order they are passed as they are; if they are swapped, they
		// are swapped back so that the two ref results of CanGetJoinAward line up with CampA and
		// CampB. Any other pairing updates neither cell.
		if (campA == CampA.GetCamp () && campB == CampB.GetCamp ()) {
			campBattleMan.CanGetJoinAward (boomInfo1.boom, boomInfo2.boom, ref isCanGetReward, ref isCanGetRewardB);
			CampA.SetBoom(boomInfo1.boom, campBattleMan.GetMaxBoom(), isCanGetReward);
			CampB.SetBoom(boomInfo2.boom, campBattleMan.GetMaxBoom(), isCanGetRewardB);
		} else if (campA == CampB.GetCamp () && campB == CampA.GetCamp ()) {
			campBattleMan.CanGetJoinAward (boomInfo2.boom, boomInfo1.boom, ref isCanGetReward, ref isCanGetRewardB);
			CampA.SetBoom(boomInfo2.boom, campBattleMan.GetMaxBoom(), isCanGetReward);
			CampB.SetBoom(boomInfo1.boom, campBattleMan.GetMaxBoom(), isCanGetRewardB);
		}
	}

	/// <summary>
	/// SetBoomInfo does not switch roots, so this must be called to leave the waiting view.
	/// </summary>
	public void ShowContent()
	{
		if (WaitingRoot != null) {
			WaitingRoot.Hide ();
		}
		if(ContentRoot != null){
			ContentRoot.Show();
		}
	}

	public override void OnClose ()
	{
		base.OnClose ();
		if (CampA != null) {
			CampA.Release ();
		}
		if (CampB != null) {
			CampB.Release ();
		}
	}
}
