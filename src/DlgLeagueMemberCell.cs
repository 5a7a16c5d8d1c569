/*
 * Fills one row of the league member list from a LeagueMemberInfo and wires the row's action
 * buttons. Init sets the texts, grays offline members, assigns click handlers and then calls
 * SetBtnEnable. SetBtnEnable enables each action by comparing the host player's caste and league
 * rights with the member's caste. SetAccuseBtnEnable is called separately with an impeach reply
 * and, for a caste-5 member, swaps the fire button for the accuse button. Click handlers read the
 * Member field stored by Init and send requests through the league manager or client commands;
 * expel and demise first ask for confirmation in a yes/no box.
 */
using System;
using UnityEngine;
using GNET;
using GNET.Rpcdata;

public class DlgLeagueMemberCell : DlgFoldingScrollCell
{
	public UISprite ProfIcon;
	public UILabel PlayerName;
	public UILabel LvLabel;
	public UILabel CasteLabel;
	public UILabel ContributionLabel;
	public UILabel OnlineTimeLabel;
	public LeagueMemberInfo Member;
	public DlgButton TeamBtn;
	public DlgButton ImproveBtn;
	public DlgButton	DeclineBtn;
	public DlgButton	FireBtn;
	public DlgButton	TransBtn;
	public DlgButton	FriendBtn;
	public DlgButton	MailBtn;
	public DlgButton	AccuseBtn;
	public DlgButton	ObserveBtn;
	public GameObject	Back1;
	public GameObject	Back2;
	public Vector4 SelfColor;

	/// <summary>
	/// A null member is stored and Init returns at once, leaving labels and buttons as they were.
	/// </summary>
	public void Init(LeagueMemberInfo member)
	{
		Member = member;
		if (Member == null)
			return;
		
		if(PlayerName != null)
			PlayerName.text = UEDataUtil.UnmarshalString(Member.name);
		if(LvLabel != null)
			LvLabel.text = Member.level.ToString();
		if (CasteLabel != null && UEGlobal.GetHostLeague() != null && UEGlobal.GetHostLeague().GetDetail() != null)
			CasteLabel.text = UEGlobal.GetHostLeague().GetDetail().GetCasteName((LEAGUE_CASTES)member.caste);

		if (ContributionLabel != null)
		{
			// On the host's own row the total contribution comes from the host player's live
			// reputation instead of the member record.
			if (member.roleid == UEGlobal.GetHostPlayerID())
				ContributionLabel.text = UEGlobal.GetHostPlayer().GetReputaionByIndex(UEHostDef.ReputationIndex.PLAYER_REPU_CONTRIBUTION_TOTAL).ToString();
			else
				ContributionLabel.text = member.contribution_total.ToString();
		}

		if(OnlineTimeLabel != null)
		{
			// Status 1 shows the current server line ID; any other status shows how long ago the
			// member went offline.
			if (member.status == 1)
			{
				OnlineTimeLabel.text = String.Format(UEGlobal.GetString("LEAGUE_LINE_ONLINE"), UEGlobal.GetServerListMan().CurLineID);
			}
			else
			{
				// The time since offline_time is shown in its largest non-zero unit. For example,
				// 2 days 5 hours gives the day text with 2, and 0 days 3 hours 40 minutes gives
				// the hour text with 3. A span under one second, or a negative one, matches no
				// branch, and the label keeps its previous text.
				TimeSpan ts = UETimeUtil.GetServDateTime().Subtract(UETimeUtil.MakeTime((int)member.offline_time, DateTimeKind.Local));
				if (ts.Days > 0)
				{
					OnlineTimeLabel.text = String.Format(UEGlobal.GetString("LEAGUE_LINE_APPLY_DAY"), ts.Days);
				}
				else if (ts.Hours > 0)
				{
					OnlineTimeLabel.text = String.Format(UEGlobal.GetString("LEAGUE_LINE_APPLY_HOUR"), ts.Hours);
				}
				else if (ts.Minutes > 0)
				{
					OnlineTimeLabel.text = String.Format(UEGlobal.GetString("LEAGUE_LINE_APPLY_MINUTE"), ts.Minutes);
				}
				else if (ts.Seconds > 0)
				{
					OnlineTimeLabel.text = String.Format(UEGlobal.GetString("LEAGUE_LINE_APPLY_SECOND"), ts.Seconds);
				}
			}
		}

		// grayed out offline people
		if (member.status == 0)
		{
			PlayerName.SetGray(true);
			LvLabel.SetGray(true);
			CasteLabel.SetGray(true);
			ContributionLabel.SetGray(true);
			OnlineTimeLabel.SetGray(true);
			ProfIcon.SetGray(true);
		}
		else
		{
			// Every status other than 0 clears the gray, so calling Init again for an online
			// member undoes an earlier gray look.
			PlayerName.SetGray(false);
			LvLabel.SetGray(false);
			CasteLabel.SetGray(false);
			ContributionLabel.SetGray(false);
			OnlineTimeLabel.SetGray(false);
			ProfIcon.SetGray(false);
		}

		if(TeamBtn != null)
			TeamBtn.SetOnClickCallback(TeamBtnClicked);
		if(ImproveBtn != null)
			ImproveBtn.SetOnClickCallback(CommissionPromoteOnClick);
		if(DeclineBtn != null)
			DeclineBtn.SetOnClickCallback(CommissionDeclineOnClick);
		if(FireBtn != null)
			FireBtn.SetOnClickCallback(ExpelBtnOnClick);
		if(TransBtn != null)
			TransBtn.SetOnClickCallback(DemiseBtnOnClick);
		if(ObserveBtn != null)
			ObserveBtn.SetOnClickCallback(ObserveBtnOnClick);
		if(FriendBtn != null)
			FriendBtn.SetOnClickCallback(FriendBtnOnClick);
		if(MailBtn != null)
			MailBtn.SetOnClickCallback(MailBtnOnClick);
		if(AccuseBtn != null)
			AccuseBtn.SetOnClickCallback(OnAccuseBtnClick);
		if(ProfIcon != null)
			UEUITools.SetSpriteName(ProfIcon, UEPlayerUtil.GetProfIcon(member.prof));

		// SetBtnEnable runs after Member is assigned because it reads Member's roleid, status and
		// caste.
		SetBtnEnable();

		// self icon show diff color
		if (Member.roleid == UEGlobal.GetHostPlayerID())
		{
			// Only the host's own row is recolored, with SelfColor's x, y, z, w used as r, g, b,
			// a; other rows keep the colors their labels already have.
			PlayerName.color = new Color(SelfColor.x, SelfColor.y, SelfColor.z, SelfColor.w);
			LvLabel.color = new Color(SelfColor.x, SelfColor.y, SelfColor.z, SelfColor.w);
			CasteLabel.color = new Color(SelfColor.x, SelfColor.y, SelfColor.z, SelfColor.w);
			ContributionLabel.color = new Color(SelfColor.x, SelfColor.y, SelfColor.z, SelfColor.w);
			OnlineTimeLabel.color = new Color(SelfColor.x, SelfColor.y, SelfColor.z, SelfColor.w);
		}
	}


	public void TeamBtnClicked()
	{
		// Team invites, and friend requests below, are refused with a notice while on the central
		// server.
		if (UEGlobal.IsServerCentral())
		{
			UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR, false);
			return;
		}

		UEC2SDlv.TeamInvite(Member.roleid);

	}

	public void CommissionPromoteOnClick()
	{
		UELeague lo = UEGlobal.GetHostLeague();
		if (lo == null)
			return;

		// The request is sent only while the next caste up stays at most 4: caste 3 requests 4,
		// and caste 4 sends nothing.
		if (Member.caste + 1 <= 4 && UEGlobal.GetLeagueMan() != null)
			UEGlobal.GetLeagueMan().RequestCommission(Member.roleid, (byte)(Member.caste + 1));
	}

	public void CommissionDeclineOnClick()
	{
		// The request is sent only while the next caste down stays at least 0, so a caste-0 member
		// sends nothing.
		if (Member.caste - 1 >= 0 && UEGlobal.GetLeagueMan() != null)
			UEGlobal.GetLeagueMan().RequestCommission(Member.roleid, (byte)(Member.caste - 1));
	}

	public void ResignBtnOnClick()
	{
		if(UEGlobal.GetLeagueMan() != null)
			UEGlobal.GetLeagueMan().RequestResign();
	}

	public void ExpelBtnOnClick()
	{
		// The message box hands Member.roleid back as info1, and the callback unboxes it as long;
		// the expel request goes out only on OK.
		DlgMsgBox.DelegateMsgBox callback = delegate(DlgMsgBox.MB_BUTTON whichBtn, object info1, object info2, object info3)
		{
			if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
			{
				if(UEGlobal.GetLeagueMan() != null)
					UEGlobal.GetLeagueMan().RequestExpel((long)info1);
			}
		};

		string str = String.Format(UEGlobal.GetString("LEAGUE_EXPEL_SURE"), UEDataUtil.UnmarshalString(Member.name));
		UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, str, string.Empty, callback, Member.roleid, null, null, false, false, false);
	}

	public void DemiseBtnOnClick()
	{
		// Same confirmation flow as expel, but it sends a demise request for the role ID passed as
		// info1.
		DlgMsgBox.DelegateMsgBox callback = delegate(DlgMsgBox.MB_BUTTON whichBtn, object info1, object info2, object info3)
		{
			if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
			{
				if(UEGlobal.GetLeagueMan() != null)
					UEGlobal.GetLeagueMan().RequestDemise((long)info1);
			}
		};

		string str = String.Format(UEGlobal.GetString("LEAGUE_DEMISE"), UEDataUtil.UnmarshalString(Member.name));
		UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, str, string.Empty, callback, Member.roleid, null, null, false, false, false);
	}

	public void ObserveBtnOnClick()
	{
		// Stores the target's name and role ID in the observe manager before asking the server for
		// that player's equipment details.
		UEObserveMan.Get().Name = Member.name.getString("UNICODE");
		UEObserveMan.Get().ObservePlayerId = Member.roleid;
		UEC2SCmd.CmdPlayerEquipDetail(Member.roleid);
	}

	public void FriendBtnOnClick()
	{
		if (UEGlobal.IsServerCentral())
		{
			UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR, false);
			return;
		}

		UEC2SDlv.AddFriend(Member.roleid);
	}

	public void MailBtnOnClick()
	{
		// Opens the mail editor and prefills the receiver with this member's role ID and name.
		DlgMailEdit dlg = UEGlobal.GetUIMan().OpenDialog<DlgMailEdit>(false);
		if (dlg != null)
			dlg.SetReceiver(Member.roleid, UEDataUtil.UnmarshalString(Member.name));
	}

	public void OnAccuseBtnClick()
	{
		// The accusation takes no target from this row; on OK the callback below sends
		// ApplyLeagueAccuse.
		UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, String.Format(UEGlobal.GetString("LEAGUE_ACCUSE_SURE")),
			string.Empty, AccuseSureCallBack);
	}

	void AccuseSureCallBack(DlgMsgBox.MB_BUTTON btn, object uiDataDungeon = null, object info2 = null, object info3 = null)
	{
		if (btn == DlgMsgBox.MB_BUTTON.OK)
		{
			UEC2SDlv.ApplyLeagueAccuse();
		}
	}

	public void SetBtnEnable()
	{
		// can not operate on self
		if (Member.roleid != UEGlobal.GetHostPlayerID())
		{
			// Team and observe buttons follow online status only for other members; on the host's
			// own row they keep their current state.
			if (Member.status == 0)
			{
				TeamBtn.SetEnable(false);
				ObserveBtn.SetEnable(false);
			}
			else
			{
				TeamBtn.SetEnable(true);
				ObserveBtn.SetEnable(true);
			}
		}

		// Without a host league or its detail, the caste-based buttons keep their current state.
		UELeague lo = UEGlobal.GetHostLeague();
		if (lo == null)
			return;

		UELeagueDetail de = lo.GetDetail();
		if (de == null)
			return;

		// Each action below needs the host's caste number strictly above the member's. With host
		// caste 4, firing a caste-3 member is allowed. Promotion needs the host's caste above the
		// member's caste plus 1, so a caste-2 member qualifies and a caste-3 one does not.
		// Demotion also needs a member caste above 0. Transfer needs the host to be chairman and
		// the member caste to be at least 1.
		LEAGUE_CASTES caste = de.GetCaste(UEGlobal.GetHostPlayerID());

		// transmit
		if (Member.caste >= 1 && caste == LEAGUE_CASTES.CASTE_CHAIRMAN)
			TransBtn.SetEnable(true);
		else
			TransBtn.SetEnable(false);

		// fire
		if (UELeagueUtils.DoHostHaveRight(LEAGUE_RIGHTS.LEAGUE_PR_EXPEL) && (int)caste > Member.caste)
			FireBtn.SetEnable(true);
		else
			FireBtn.SetEnable(false);

		// promote
		if (UELeagueUtils.DoHostHaveRight(LEAGUE_RIGHTS.LEAGUE_PR_APPOINT) && (int)caste > Member.caste + 1 && Member.caste < 5)
			ImproveBtn.SetEnable(true);
		else
			ImproveBtn.SetEnable(false);

		// downgrade
		if (UELeagueUtils.DoHostHaveRight(LEAGUE_RIGHTS.LEAGUE_PR_DEMOTION) && (int)caste > Member.caste && Member.caste > 0)
			DeclineBtn.SetEnable(true);
		else
			DeclineBtn.SetEnable(false);
	}

	/// <summary>
	/// Only a caste-5 member's row changes here: fire is hidden and accuse is shown. Accuse is
	/// enabled only when the host has the accuse right and the reply has can_impeach 1 and
	/// impeached 0; a null reply leaves it disabled.
	/// </summary>
	public void SetAccuseBtnEnable(LeagueImpeachApply_Re accuseinfo = null)
	{
		UELeague lo = UEGlobal.GetHostLeague();
		if (lo == null)
			return;

		UELeagueDetail de = lo.GetDetail();
		if (de == null)
			return;

		LEAGUE_CASTES caste = de.GetCaste(UEGlobal.GetHostPlayerID());

		if (Member.caste == 5 &&  FireBtn != null && AccuseBtn != null)
		{
			FireBtn.Show(false);
			AccuseBtn.Show(true);

			// accuse
			if (accuseinfo != null)
			{
				if (UELeagueUtils.DoHostHaveRight(LEAGUE_RIGHTS.LEAGUE_PR_ACCUSE) && accuseinfo.can_impeach == 1 && accuseinfo.impeached == 0)
					AccuseBtn.SetEnable(true, true);
				else
					AccuseBtn.SetEnable(false, true);
			}
			else
				AccuseBtn.SetEnable(false, true);
		}

	}

	public override void OnSelected(bool isSelected)
	{
		// The host's own row never passes selection on to the base cell.
		if (Member != null && Member.roleid == UEGlobal.GetHostPlayerID())
			return;

		base.OnSelected(isSelected);
	} 

}
