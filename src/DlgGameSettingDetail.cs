/*
 * Builds the game-settings panel, in which each button or checkbox flips one boolean in the shared
 * config returned by UEGlobal.GetConfig(). OnInit attaches a click handler to every button that is
 * assigned. It then calls ResetView so that the switches match the stored values when the panel
 * opens. Tween-style switches reset their tween to the old state, play it toward the new one and
 * flip the matching GameSet flag. Checkboxes flip their flag directly. Each GameSet change sets a
 * dirty flag, and Tick saves the config once and clears the flag. The 3D-touch switch instead
 * writes SysSet and applies it at once.
 */
using UnityEngine;
using System.Text;
using System.Security.Permissions;

class	DlgGameSettingDetail : DlgPanel
{
    public DlgButton autoRebornBtn;
    public DlgButton autoFatigueClearBtn;
    public DlgButton autoMatchOKBtn;
    public DlgCheckBox AOESkillBtn;
    public DlgCheckBox breakSkillBtn;
    public DlgCheckBox defenseSkillBtn;
    public DlgCheckBox bigSkillBtn;
    public DlgCheckBox servantSkillBtn;
	public DlgButton teamInvitedBtn;
   	public DlgButton teamVoiceBtn;
	public DlgButton friendInvitedBtn;
    public DlgButton autoPlayLeagueBtn;
    public DlgButton autoPlayWorldBtn;
    public DlgButton autoAgreeLeaderInviteBtn;
    public  DlgButton autoGuickGotoWithItemBtn;
    public DlgButton hangUpHelpBtn;
    /// <summary>
    /// Private, so it cannot be assigned from outside; OnInit finds it by a fixed hierarchy path
    /// instead.
    /// </summary>
    private DlgButton Set3DtouchBtn;

    /// <summary>
    /// Tween group used by every ResetTween and PlayTween call in this panel; all switches must
    /// share the same group number for their animations to be addressed.
    /// </summary>
    public	int animGroup = 4;
	/// <summary>
	/// Dirty flag set by every GameSet handler and consumed in Tick, so several toggles made in one
	/// frame lead to a single SaveGameConfigs call.
	/// </summary>
	private	bool    mChangeGameSetting = false;

         //启动
    public  override void OnInit()
    {
        base.OnInit();

        // Every button is optional; a field left unassigned is skipped, and its setting simply
        // cannot be changed from this panel.
        if (autoRebornBtn != null)
        {
        	autoRebornBtn.SetOnClickCallback( autoRebornBtnOnclick );
        }
        if(autoFatigueClearBtn != null)
        {
            autoFatigueClearBtn.SetOnClickCallback(autoFatigueClearBtnOnclick);
        }
        if(autoMatchOKBtn != null)
        {
            autoMatchOKBtn.SetOnClickCallback(autoMatchOKBtnOnclick);
        }
        if (AOESkillBtn != null)
        {
            AOESkillBtn.SetOnClickCallback(AOESkillBtnOnclick);
        }
        if (breakSkillBtn != null)
        {
            breakSkillBtn.SetOnClickCallback(breakSkillBtnOnclick);
        }
        if (defenseSkillBtn != null)
        {
            defenseSkillBtn.SetOnClickCallback(defenseSkillBtnOnclick);
        }
        if (bigSkillBtn != null)
        {
            bigSkillBtn.SetOnClickCallback(bigSkillBtnOnclick);
        }
        if (servantSkillBtn != null)
        {
            servantSkillBtn.SetOnClickCallback(servantSkillBtnOnclick);
        }
        if (teamInvitedBtn != null)
        {
            teamInvitedBtn.SetOnClickCallback(teamInvitedBtnOnclick);
        }
        if (teamVoiceBtn != null)
        {
            teamVoiceBtn.SetOnClickCallback(teamVoiceBtnOnclick);
        }
        if (autoPlayLeagueBtn != null)
        {
            // The league and world voice buttons are wired to handlers named leagueVoiceBtnOnclick
            // and worldVoiceBtnOnclick, not to ones named after the button fields.
            autoPlayLeagueBtn.SetOnClickCallback(leagueVoiceBtnOnclick);
        }
        if (autoPlayWorldBtn != null)
        {
            autoPlayWorldBtn.SetOnClickCallback(worldVoiceBtnOnclick);
        }
         if (autoAgreeLeaderInviteBtn != null)
        {
            autoAgreeLeaderInviteBtn.SetOnClickCallback(autoAgreeLeaderInviteBtnOnclick);
        }
        if (autoGuickGotoWithItemBtn != null)
  	    {
        	autoGuickGotoWithItemBtn.SetOnClickCallback(autoGuickGotoWithItemBtnOnclick);
        }
         if (friendInvitedBtn != null)
        {
            friendInvitedBtn.SetOnClickCallback(friendInvitedBtnOnclick);
        }
        if (hangUpHelpBtn != null)
        {
            hangUpHelpBtn.SetOnClickCallback(hangUpHelpBtnOnclick);
        }
        // The lookup runs only when the field is still null, so a repeated OnInit does not rebind
        // it. The callback is attached only if the found child carries a DlgButton.
        if (Set3DtouchBtn == null)
        {
            Transform child = transform.Find("AnchorCenter/setting/Interaction/3DtouchSwitch/SelectChange/Button");
            Set3DtouchBtn = child.GetComponent<DlgButton>();
            if (Set3DtouchBtn != null)
            {
                Set3DtouchBtn.SetOnClickCallback(Set3DtouchBtnOnclick);
            }
        }
       
        // Runs after all callbacks are bound, so the visuals reflect the config before the first
        // click.
        ResetView();
    }

    /// <summary>
    /// Syncs the widgets with the config without saving anything. Tween switches are reset, not
    /// played, with the negation of their flag; for example, autoReborn true passes false.
    /// Checkboxes receive the flag value itself.
    /// </summary>
    public void ResetView()
    {
        if (autoRebornBtn != null)
            UEUITools.ResetTween(autoRebornBtn.gameObject, animGroup, UEGlobal.GetConfig().GameSet.autoReborn == false);

        if (autoFatigueClearBtn != null)
            UEUITools.ResetTween(autoFatigueClearBtn.gameObject, animGroup, UEGlobal.GetConfig().GameSet.autoFatigueClear == false);

        if (autoMatchOKBtn != null)
            UEUITools.ResetTween(autoMatchOKBtn.gameObject, animGroup, UEGlobal.GetConfig().GameSet.autoMatchOk == false);

       if (teamInvitedBtn != null)
            UEUITools.ResetTween(teamInvitedBtn.gameObject, animGroup, UEGlobal.GetConfig().GameSet.teamInvited == false);

       if (autoAgreeLeaderInviteBtn != null)
            UEUITools.ResetTween(autoAgreeLeaderInviteBtn.gameObject, animGroup, UEGlobal.GetConfig().GameSet.autoAgreeLeaderInvite == false);

        if (autoGuickGotoWithItemBtn != null)
            UEUITools.ResetTween(autoGuickGotoWithItemBtn.gameObject, animGroup,UEGlobal.GetConfig().GameSet.autoQuickGotoWithItem == false);

        if (teamVoiceBtn != null)
            UEUITools.ResetTween(teamVoiceBtn.gameObject, animGroup, UEGlobal.GetConfig().GameSet.autoPlayTeamVoice == false);

        if (autoPlayLeagueBtn != null)
            UEUITools.ResetTween(autoPlayLeagueBtn.gameObject, animGroup, UEGlobal.GetConfig().GameSet.autoPlayLeagueVoice == false);

        if (autoPlayWorldBtn != null)
            UEUITools.ResetTween(autoPlayWorldBtn.gameObject, animGroup, UEGlobal.GetConfig().GameSet.autoPlayWorldVoice == false);

      	if (friendInvitedBtn != null)
            UEUITools.ResetTween(friendInvitedBtn.gameObject, animGroup, UEGlobal.GetConfig().GameSet.friendInvited == false);

        // The only line here that also checks the config for null; the other lines read GameSet
        // without that check.
        if (Set3DtouchBtn != null&&UEGlobal.GetConfig()!=null)
            UEUITools.ResetTween(Set3DtouchBtn.gameObject, animGroup, UEGlobal.GetConfig().SysSet.Set3DTouch == false);

        // The checkbox group mirrors the five skill-use flags as stored, one call per assigned
        // checkbox.
        if (AOESkillBtn != null)
            AOESkillBtn.SetChecked(UEGlobal.GetConfig().GameSet.useAOESkill);

        if (breakSkillBtn != null)
            breakSkillBtn.SetChecked(UEGlobal.GetConfig().GameSet.useBreakSkill);

        if (defenseSkillBtn != null)
            defenseSkillBtn.SetChecked(UEGlobal.GetConfig().GameSet.useDefenseSkill);

        if (bigSkillBtn != null)
            bigSkillBtn.SetChecked(UEGlobal.GetConfig().GameSet.useBurstSkill);

        if (servantSkillBtn != null)
            servantSkillBtn.SetChecked(UEGlobal.GetConfig().GameSet.useServantSkill);
    }

    /// <summary>
    /// Opens the help panel as a separate dialog; this panel stays open.
    /// </summary>
    public void hangUpHelpBtnOnclick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgGameSettingDetailHelp>(false);
    }

    public void autoFatigueClearBtnOnclick()
    {
        // A missing VIP record counts as level 0. Below level 6 the click only shows the limit
        // notice and returns, so for example level 5 never flips autoFatigueClear.
        int viplevel = UEGlobal.GetVipInfo() != null ? UEGlobal.GetVipInfo().VipLevel : 0;
        if (viplevel < 6)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("VIP_LEVEL_SIX_LIMIT"));
            return;
        }

        // Toggle pattern shared by the tween switches: snap the tween to the state matching the
        // current flag, play it toward the opposite state, flip the flag and mark the config
        // dirty. Going from true to false resets with true and plays false; the other branch
        // mirrors it.
        if (UEGlobal.GetConfig().GameSet.autoFatigueClear == true)
        {
            UEUITools.ResetTween(autoFatigueClearBtn.gameObject, animGroup, true);
            UEUITools.PlayTween(autoFatigueClearBtn.gameObject, animGroup, false);
            UEGlobal.GetConfig().GameSet.autoFatigueClear = false;
            mChangeGameSetting = true;
        }
        else
        {
            UEUITools.ResetTween(autoFatigueClearBtn.gameObject, animGroup, false);
            UEUITools.PlayTween(autoFatigueClearBtn.gameObject, animGroup, true);
            UEGlobal.GetConfig().GameSet.autoFatigueClear = true;
            mChangeGameSetting = true;
        }
    }

    /// <summary>
    /// Same toggle pattern for autoMatchOk; there is no null check, so the handler relies on the
    /// button that triggered it being assigned.
    /// </summary>
    public void autoMatchOKBtnOnclick()
    {
        if (UEGlobal.GetConfig().GameSet.autoMatchOk == true)
        {
            UEUITools.ResetTween(autoMatchOKBtn.gameObject, animGroup, true);
            UEUITools.PlayTween(autoMatchOKBtn.gameObject, animGroup, false);
            UEGlobal.GetConfig().GameSet.autoMatchOk = false;
            mChangeGameSetting = true;
        }
        else
        {
            UEUITools.ResetTween(autoMatchOKBtn.gameObject, animGroup, false);
            UEUITools.PlayTween(autoMatchOKBtn.gameObject, animGroup, true);
            UEGlobal.GetConfig().GameSet.autoMatchOk = true;
            mChangeGameSetting = true;
        }
    }

    /// <summary>
    /// Same toggle pattern for autoReborn.
    /// </summary>
    public void autoRebornBtnOnclick()
    {
        if (UEGlobal.GetConfig().GameSet.autoReborn == true)
        {
            UEUITools.ResetTween(autoRebornBtn.gameObject, animGroup, true);
            UEUITools.PlayTween(autoRebornBtn.gameObject, animGroup, false);
            UEGlobal.GetConfig().GameSet.autoReborn = false;
            mChangeGameSetting = true;
        }
        else
        {
            UEUITools.ResetTween(autoRebornBtn.gameObject, animGroup, false);
            UEUITools.PlayTween(autoRebornBtn.gameObject, animGroup, true);
            UEGlobal.GetConfig().GameSet.autoReborn = true;
            mChangeGameSetting = true;
        }
    }

    /// <summary>
    /// Skill checkboxes skip the tween step: when the checkbox exists, the matching use flag is
    /// negated and the config is marked dirty for the next Tick.
    /// </summary>
    public void   AOESkillBtnOnclick()
    {
        if (AOESkillBtn != null)
        {
            UEGlobal.GetConfig().GameSet.useAOESkill = !UEGlobal.GetConfig().GameSet.useAOESkill;
            AOESkillBtn.SetChecked(!UEGlobal.GetConfig().GameSet.useAOESkill);
            mChangeGameSetting = true;
        }
    }
    /// <summary>
    /// Same flip for useBreakSkill.
    /// </summary>
    public void   breakSkillBtnOnclick()
    {
        if (breakSkillBtn != null)
        {
            UEGlobal.GetConfig().GameSet.useBreakSkill = !UEGlobal.GetConfig().GameSet.useBreakSkill;
            breakSkillBtn.SetChecked(!UEGlobal.GetConfig().GameSet.useBreakSkill);
            mChangeGameSetting = true;
        }
    }
    /// <summary>
    /// Same flip for useDefenseSkill.
    /// </summary>
    public void   defenseSkillBtnOnclick()
    {
        if (defenseSkillBtn != null)
        {
            UEGlobal.GetConfig().GameSet.useDefenseSkill = !UEGlobal.GetConfig().GameSet.useDefenseSkill;
            defenseSkillBtn.SetChecked(!UEGlobal.GetConfig().GameSet.useDefenseSkill);
            mChangeGameSetting = true;
        }
    }
    /// <summary>
    /// The big-skill checkbox drives the useBurstSkill flag.
    /// </summary>
    public void   bigSkillBtnOnclick()
    {
        if (bigSkillBtn != null)
        {
            UEGlobal.GetConfig().GameSet.useBurstSkill = !UEGlobal.GetConfig().GameSet.useBurstSkill;
            bigSkillBtn.SetChecked(!UEGlobal.GetConfig().GameSet.useBurstSkill);
            mChangeGameSetting = true;
        }
    }
    /// <summary>
    /// Same flip for useServantSkill.
    /// </summary>
    public void servantSkillBtnOnclick()
    {
        if (servantSkillBtn != null)
        {
            UEGlobal.GetConfig().GameSet.useServantSkill = !UEGlobal.GetConfig().GameSet.useServantSkill;
            servantSkillBtn.SetChecked(!UEGlobal.GetConfig().GameSet.useServantSkill);
            mChangeGameSetting = true;
        }
    }

	/// <summary>
	/// Same toggle pattern for teamInvited.
	/// </summary>
	public void teamInvitedBtnOnclick()
	{
		if (UEGlobal.GetConfig().GameSet.teamInvited == true)
		{
			UEUITools.ResetTween(teamInvitedBtn.gameObject, animGroup, true);
			UEUITools.PlayTween(teamInvitedBtn.gameObject, animGroup, false);
			UEGlobal.GetConfig().GameSet.teamInvited = false;
			mChangeGameSetting = true;
		}
		else
		{
			UEUITools.ResetTween(teamInvitedBtn.gameObject, animGroup, false);
			UEUITools.PlayTween(teamInvitedBtn.gameObject, animGroup, true);
			UEGlobal.GetConfig().GameSet.teamInvited = true;
			mChangeGameSetting = true;
		}
	}

	/// <summary>
	/// Same toggle pattern for autoPlayTeamVoice.
	/// </summary>
	public void teamVoiceBtnOnclick()
	{
		if (UEGlobal.GetConfig().GameSet.autoPlayTeamVoice == true)
		{
			UEUITools.ResetTween(teamVoiceBtn.gameObject, animGroup, true);
			UEUITools.PlayTween(teamVoiceBtn.gameObject, animGroup, false);
			UEGlobal.GetConfig().GameSet.autoPlayTeamVoice = false;
			mChangeGameSetting = true;
		}
		else
		{
			UEUITools.ResetTween(teamVoiceBtn.gameObject, animGroup, false);
			UEUITools.PlayTween(teamVoiceBtn.gameObject, animGroup, true);
			UEGlobal.GetConfig().GameSet.autoPlayTeamVoice = true;
			mChangeGameSetting = true;
		}
	}
    /// <summary>
    /// Toggles autoPlayLeagueVoice through the autoPlayLeagueBtn tween.
    /// </summary>
    public void leagueVoiceBtnOnclick()
    {
        if (UEGlobal.GetConfig().GameSet.autoPlayLeagueVoice == true)
        {
            UEUITools.ResetTween(autoPlayLeagueBtn.gameObject, animGroup, true);
            UEUITools.PlayTween(autoPlayLeagueBtn.gameObject, animGroup, false);
            UEGlobal.GetConfig().GameSet.autoPlayLeagueVoice = false;
            mChangeGameSetting = true;
        }
        else
        {
            UEUITools.ResetTween(autoPlayLeagueBtn.gameObject, animGroup, false);
            UEUITools.PlayTween(autoPlayLeagueBtn.gameObject, animGroup, true);
            UEGlobal.GetConfig().GameSet.autoPlayLeagueVoice = true;
            mChangeGameSetting = true;
        }
    }
    /// <summary>
    /// Toggles autoPlayWorldVoice through the autoPlayWorldBtn tween.
    /// </summary>
    public void worldVoiceBtnOnclick()
    {
        if (UEGlobal.GetConfig().GameSet.autoPlayWorldVoice == true)
        {
            UEUITools.ResetTween(autoPlayWorldBtn.gameObject, animGroup, true);
            UEUITools.PlayTween(autoPlayWorldBtn.gameObject, animGroup, false);
            UEGlobal.GetConfig().GameSet.autoPlayWorldVoice = false;
            mChangeGameSetting = true;
        }
        else
        {
            UEUITools.ResetTween(autoPlayWorldBtn.gameObject, animGroup, false);
            UEUITools.PlayTween(autoPlayWorldBtn.gameObject, animGroup, true);
            UEGlobal.GetConfig().GameSet.autoPlayWorldVoice = true;
            mChangeGameSetting = true;
        }
    }

	/// <summary>
	/// Same toggle pattern for friendInvited.
	/// </summary>
	public void friendInvitedBtnOnclick()
	{
		if (UEGlobal.GetConfig().GameSet.friendInvited == true)
		{
			UEUITools.ResetTween(friendInvitedBtn.gameObject, animGroup, true);
			UEUITools.PlayTween(friendInvitedBtn.gameObject, animGroup, false);
			UEGlobal.GetConfig().GameSet.friendInvited = false;
			mChangeGameSetting = true;
		}
		else
		{
			UEUITools.ResetTween(friendInvitedBtn.gameObject, animGroup, false);
			UEUITools.PlayTween(friendInvitedBtn.gameObject, animGroup, true);
			UEGlobal.GetConfig().GameSet.friendInvited = true;
			mChangeGameSetting = true;
		}
	}
	/// <summary>
	/// Same toggle pattern for autoAgreeLeaderInvite.
	/// </summary>
	public void autoAgreeLeaderInviteBtnOnclick()
	{
    		if (UEGlobal.GetConfig().GameSet.autoAgreeLeaderInvite == true)
    		{
    			UEUITools.ResetTween(autoAgreeLeaderInviteBtn.gameObject, animGroup, true);
    			UEUITools.PlayTween(autoAgreeLeaderInviteBtn.gameObject, animGroup, false);
    			UEGlobal.GetConfig().GameSet.autoAgreeLeaderInvite = false;
    			mChangeGameSetting = true;
    		}
    		else
    		{
    			UEUITools.ResetTween(autoAgreeLeaderInviteBtn.gameObject, animGroup, false);
    			UEUITools.PlayTween(autoAgreeLeaderInviteBtn.gameObject, animGroup, true);
    			UEGlobal.GetConfig().GameSet.autoAgreeLeaderInvite = true;
    			mChangeGameSetting = true;
    }
  }

	/// <summary>
	/// Same toggle pattern for the autoQuickGotoWithItem flag, bound to autoGuickGotoWithItemBtn.
	/// </summary>
	public void autoGuickGotoWithItemBtnOnclick()
	{
		if( UEGlobal.GetConfig().GameSet.autoQuickGotoWithItem == true )
		{
			    UEUITools.ResetTween(autoGuickGotoWithItemBtn.gameObject, animGroup, true);
				UEUITools.PlayTween(autoGuickGotoWithItemBtn.gameObject, animGroup, false);
				UEGlobal.GetConfig().GameSet.autoQuickGotoWithItem = false;
				mChangeGameSetting = true;
		}
		else
		{
				UEUITools.ResetTween(autoGuickGotoWithItemBtn.gameObject, animGroup, false);
				UEUITools.PlayTween(autoGuickGotoWithItemBtn.gameObject, animGroup, true);
				UEGlobal.GetConfig().GameSet.autoQuickGotoWithItem = true;
				mChangeGameSetting = true;
		}
	}

    /// <summary>
    /// This setting lives in SysSet rather than GameSet and does not touch mChangeGameSetting, so
    /// Tick does not save it. Instead, ApplySystemSetting runs after either branch.
    /// </summary>
    public void Set3DtouchBtnOnclick()
    {
        if (UEGlobal.GetConfig().SysSet.Set3DTouch == true)
        {
            UEUITools.ResetTween(Set3DtouchBtn.gameObject, animGroup, true);
            UEUITools.PlayTween(Set3DtouchBtn.gameObject, animGroup, false);
            UEGlobal.GetConfig().SysSet.Set3DTouch = false;
        }
        else
        {
            UEUITools.ResetTween(Set3DtouchBtn.gameObject, animGroup, false);
            UEUITools.PlayTween(Set3DtouchBtn.gameObject, animGroup, true);
            UEGlobal.GetConfig().SysSet.Set3DTouch = true;
        }
        UEGlobal.GetConfig().ApplySystemSetting();
    }
    /// <summary>
    /// The flag is cleared before saving, so one save covers every toggle since the last Tick. If
    /// the config is null, the flag stays set and the save is tried again on a later Tick.
    /// </summary>
    protected override void Tick()
    {
        base.Tick();

		if (mChangeGameSetting && (UEGlobal.GetConfig() != null))
		{
			mChangeGameSetting = false;
			UEGlobal.GetConfig().SaveGameConfigs();
		}
    }
}
