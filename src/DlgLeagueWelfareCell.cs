/*
 * Fills one list cell for a league welfare reward. Init takes a welfare entry, passes its item to
 * the base award display and writes its labels. It also toggles the objects that mark the host's
 * own caste and whether that reward was already taken. InitCasteSetting then picks, among the
 * inspector-configured CasteSettings, the one matching the welfare's caste. The cost button sends
 * the claim command and the item button opens the base award hover; OnInit must run first so both
 * buttons have their callbacks.
 */
using System;
using UnityEngine;

public class DlgLeagueWelfareCell : DlgAwardCell {

	private UESkillLeagueMan.LeagueWelfare mWelfare;

	public UILabel CasteName;
	public DlgButton CostRepuBtn;
	public UILabel RepuLabel;
	public DlgButton AwardItemBtn;

	public GameObject OtherCasteObj;
	public GameObject HostCasteObj;
	public GameObject UngetedObj;
	public GameObject GetedObj;

	public UILabel LeftAwardNumLabel;
	
	public CasteSetting[] CasteSettings;


	/// <summary>
	/// Serializable lets Unity show and save this class as elements of the CasteSettings array in
	/// the inspector.
	/// </summary>
	[Serializable]
	public class CasteSetting {
		public LEAGUE_CASTES caste;
		public GameObject[] activeObjs;
		public UIWidget[] colorWidgets;
		public Color casteColor;

		public void ShowObj(bool isShow) {
			if(activeObjs != null) {
				for(int i = 0 ; i < activeObjs.Length ; i++) {
					if(activeObjs[i] != null) {
						activeObjs[i].SetActive(isShow);
					}
				}
			}
		}

		public void ApplyColor() {
			if(colorWidgets != null) {
				for(int i = 0 ; i < colorWidgets.Length ; i++) {
					if(colorWidgets[i] != null) {
						colorWidgets[i].color = casteColor;
					}
				}
			}
		}
	}

	public override void OnInit ()
	{
		base.OnInit ();
		if(CostRepuBtn != null) {
			CostRepuBtn.SetOnClickCallback(CostRepuBtnOnClick);
		}
		if(AwardItemBtn != null) {
			AwardItemBtn.SetOnClickCallback(AwardItemBtnOnClick);
		}
		SetEnable(false, false);
	}

	private void AwardItemBtnOnClick() {
		ShowAwardHover();
	}

	private void CostRepuBtnOnClick() {
		// Sends the claim request, then, only when a host league exists, reports a guild bonus
		// event with that league's id and level.
		UEC2SCmd.GainLeagueSkillItem();
		UELeague hostLeague = UEGlobal.GetHostLeague();
		if(hostLeague != null) {
			UEGrowthyMan.SendGrowthyGuildEvent(GROWTHY_GUILD_TAG.GET_GUILD_BONUS, hostLeague.GetId(), hostLeague.GetLevel());
		}
	}

	public void Init(UESkillLeagueMan.LeagueWelfare welfare) {
		mWelfare = welfare;
		// A null welfare changes nothing, so every label and object keeps what the previous Init
		// set.
		if(mWelfare != null) {

			InitAward(AwardType.Item, mWelfare.GetItemCount(), mWelfare.GetItemID());
			if(LeftAwardNumLabel != null) {
				// Shows remaining over total; with 3 left of 10 the label reads "3/10".
				LeftAwardNumLabel.text = mWelfare.GetLeftAwardNum().ToString() + "/" + mWelfare.GetTotalAwardNum();
			}
			if(CasteName != null) {
				CasteName.text = mWelfare.GetCasteName();
			}
			if(RepuLabel != null) {
				RepuLabel.text = mWelfare.GetLeagueRepu().ToString();
			}
			if(CostRepuBtn != null) {
				CostRepuBtn.Show();
			}
			if(mWelfare.IsHostWelfare()) {
				ShowHostCasteObj(true);
				// Only the host's own welfare shows taken or not taken, read from the skill league
				// manager's flag; for other castes those two objects are not touched.
				if(UEGlobal.GetSkillLeagueMan().HasGetLeagueAward) {
					ShowGetAwardObj(true);
				} else {
					ShowGetAwardObj(false);
				}

			} else {
				ShowHostCasteObj(false);
			}

			InitCasteSetting();
		}
	}

	private void InitCasteSetting() {
		if(mWelfare != null && CasteSettings != null) {
			for(int i = 0 ; i < CasteSettings.Length ; i++) {
				if(CasteSettings[i] != null) {
					// Only an entry whose caste matches is shown and recolored; the others are
					// hidden and keep their current colors.
					if(mWelfare.GetCaste() == CasteSettings[i].caste) {
						CasteSettings[i].ShowObj(true);
						CasteSettings[i].ApplyColor();
					} else {
						CasteSettings[i].ShowObj(false);
					}
				}
			}
		}
	}

	private void ShowHostCasteObj(bool isShow) {
		// HostCasteObj and OtherCasteObj are always set to opposite states, so exactly one is
		// active when both are assigned.
		if(HostCasteObj != null) {
			HostCasteObj.SetActive(isShow);
		}
		if(OtherCasteObj != null) {
			OtherCasteObj.SetActive(!isShow);
		}
	}

	private void ShowGetAwardObj(bool isShow) {
		if(GetedObj != null) {
			GetedObj.SetActive(isShow);
		}
		if(UngetedObj != null) {
			UngetedObj.SetActive(!isShow);
		}
	}
}
