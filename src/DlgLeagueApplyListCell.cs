/*
 * Fills one application row from a LeagueApplyInfo and lets members with the recruit right accept
 * or refuse it. Init writes the name, profession, level, fight value and how long ago the
 * application was made, wires the two buttons, and disables them without the recruit right. Each
 * button checks the right again when clicked and shows an error notice if it is missing. Otherwise
 * it sends an audit request for the applicant's role ID, with true for accept or false for refuse.
 */
using System;
using GNET.Rpcdata;
using UnityEngine;
using BelraVex;
using GNET.Common;

public class DlgLeagueApplyListCell : DlgScrollCell
{
	public UISprite ProfIcon;
	public UILabel PlayerName;
	public UILabel PlayerPorf;	
	public UILabel Level;
	public UILabel ApplyTime;
	public UILabel FightValue;
	
	public DlgButton YesBtn;
	public DlgButton NoBtn;
	public GameObject Back1;
    public GameObject Back2;

	private LeagueApplyInfo mApplyInfo;

	public void Init(LeagueApplyInfo leagueApplyInfo)
	{
		this.mApplyInfo = leagueApplyInfo;

		if (mApplyInfo == null)
		{
			return;
		}

		// set ui
		if (PlayerName != null)
		{
			PlayerName.text = UEDataUtil.UnmarshalString(mApplyInfo.name);
		}
		if (PlayerPorf != null)
		{
			PlayerPorf.text = UEPlayerUtil.GetProfessionName(mApplyInfo.prof);
		}
		if (Level != null)
		{
			Level.text = UIUtility.GetLevelText(mApplyInfo.level);
		}
		if (FightValue != null)
		{
			FightValue.text = leagueApplyInfo.fight_value.ToString();
		}
		if (ApplyTime != null && UEGlobal.GetGame() != null)
		{
			// The age of the application is measured against the server's local time, not the
			// device clock.
			TimeSpan timeSpan = UEGlobal.GetGame().GetServLocalTime().Subtract(UETimeUtil.MakeTime((int)mApplyInfo.apply_time, DateTimeKind.Local));

			// The largest nonzero unit wins, e.g. 1 day 3 hours shows the day text with 1. An
			// apply_time of 0 shows the offline text, and a span with no whole second leaves the
			// label unchanged.
			if (mApplyInfo.apply_time == 0)
			{
				ApplyTime.text = String.Format(UEGlobal.GetString("LEAGUE_LINE_OFFLINE"));
			}
			else if (timeSpan.Days > 0)
			{
				ApplyTime.text = String.Format(UEGlobal.GetString("LEAGUE_LINE_APPLY_DAY"), timeSpan.Days);
			}
			else if (timeSpan.Hours > 0)
			{
				ApplyTime.text = String.Format(UEGlobal.GetString("LEAGUE_LINE_APPLY_HOUR"), timeSpan.Hours);
			}
			else if (timeSpan.Minutes > 0)
			{
				ApplyTime.text = String.Format(UEGlobal.GetString("LEAGUE_LINE_APPLY_MINUTE"), timeSpan.Minutes);
			}
			else if (timeSpan.Seconds > 0)
			{
				ApplyTime.text = String.Format(UEGlobal.GetString("LEAGUE_LINE_APPLY_SECOND"), timeSpan.Seconds);
			}
		}
		if (YesBtn != null)
		{
			YesBtn.SetOnClickCallback(YesBtnOnClick);
		}

		if (NoBtn != null)
		{
			NoBtn.SetOnClickCallback(NoBtnOnClick);
		}

		UELeague league = UEGlobal.GetHostLeague();
		// Without a host league this returns before ProfIcon is set, and the buttons stay enabled.
		if (league == null)
		{
			return;
		}
		if (!UELeagueUtils.DoHostHaveRight(LEAGUE_RIGHTS.LEAGUE_PR_RECRUIT))
		{
			YesBtn.SetEnable(false);
			NoBtn.SetEnable(false);
		}

		if (ProfIcon != null)
		{
			UEUITools.SetSpriteName(ProfIcon, UEPlayerUtil.GetProfIcon(mApplyInfo.prof));
		}
	}

	private void YesBtnOnClick()
	{
		UELeague league = UEGlobal.GetHostLeague();
		if (league == null)
		{
			return;
		}

		LEAGUE_CASTES hostCaste = league.GetDetail().GetCaste(UEGlobal.GetHostPlayerID());
		// The right is read again at click time rather than relying on the buttons that Init
		// disabled.
		if (!UELeagueUtils.DoHostHaveRight(LEAGUE_RIGHTS.LEAGUE_PR_RECRUIT))
		{
			UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_RIGHTS_NOT_OK"), DlgTipMan.MessageType.ERROR, false);
			return;
		}

		if (UEGlobal.GetLeagueMan() != null)
		{
			UEGlobal.GetLeagueMan().RequestLeagueAuditApply(mApplyInfo.roleid, true);
		}
	}

	private void NoBtnOnClick()
	{
		UELeague league = UEGlobal.GetHostLeague();
		if (league == null)
		{
			return;
		}
		
		LEAGUE_CASTES hostCaste = league.GetDetail().GetCaste(UEGlobal.GetHostPlayerID());
		if (!UELeagueUtils.DoHostHaveRight(LEAGUE_RIGHTS.LEAGUE_PR_RECRUIT))
		{
			UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_RIGHTS_NOT_OK"), DlgTipMan.MessageType.ERROR, false);
			return;
		}

		if (UEGlobal.GetLeagueMan() != null)
		{
			UEGlobal.GetLeagueMan().RequestLeagueAuditApply(mApplyInfo.roleid, false);
		}
	}
}
