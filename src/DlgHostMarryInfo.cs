/*
 * Shows the host player's marriage summary. RefreshUI toggles nodes by MarriageState and sets the
 * wedding type and the ring icon for the current marriage level. Spouse icon and name may not be
 * available yet, so two flags start true and Tick retries each frame until each is filled. A
 * one-second counter in Tick updates the go-to-couple cooldown label. The state button opens the
 * dialog for the current state, and the couple button checks several conditions before showing a
 * progress bar whose completion sends GOTOCouple.
 */
using SLG;
using UnityEngine;

public class DlgHostMarryInfo : DlgChild
{
	public GameObject SingleNode;
	public GameObject UnSingleNode;
	public GameObject EngagedNode;
	public GameObject EngagedRemoveFlag;
	public GameObject EngagedNormalFlag;
	public GameObject MarriedNode;
	public GameObject MarriedRemoveFlag;
	public UILabel SpouseNameLabel;
	public UISprite SpouseIcon;
	public UILabel WedTypeLabel;
	public DlgButton MarryStateBtn;
	public UISprite MarryLvSp;
	public DlgButton CoupleGoBtn;
	public UILabel CoolDownLabel;
	/// <summary>
	/// Stays true while the spouse's cached player info is unavailable, which keeps Tick calling
	/// TrySetSpouseIcon.
	/// </summary>
	private bool mNoSpouseInfo;
	/// <summary>
	/// Stays true until a non-empty spouse name has been written.
	/// </summary>
	private bool mNoSpouseName;
	private UEHostPlayer mHostPlayer;
	private UEHostMarry mHostMarry;
	/// <summary>
	/// Period 1000, so the cooldown label is checked about once per period rather than every frame.
	/// </summary>
	private UECounter mCounter;
	public override void OnInit()
	{
		base.OnInit();
		mHostPlayer = UEGlobal.GetHostPlayer();
		mHostMarry = UEGlobal.GetHostMerry();
		if (MarryStateBtn != null)
		{
			MarryStateBtn.SetOnClickCallback(OnMarryStateClick);
		}
		if (CoupleGoBtn != null)
		{
			CoupleGoBtn.SetOnClickCallback(OnCoupleGoClick);
		}
		mNoSpouseInfo = true;
		mNoSpouseName = true;
		mCounter = new UECounter();
		mCounter.period = 1000u;
	}
	public override void OnShow()
	{
		base.OnShow();
		RefreshUI();
		TrySetSpouseIcon();
		TrySetSpouseName();
		CheckGoToCouple();
	}
	public void RefreshUI()
	{
		if (mHostPlayer == null || mHostMarry == null)
		{
			return;
		}
		if (SingleNode != null)
		{
			SingleNode.SetActive(mHostPlayer.MarriageState == UEPlayerDef.MARRIAGE_STATE.SINGLE);
		}
		if (UnSingleNode != null)
		{
			UnSingleNode.SetActive(mHostPlayer.MarriageState != UEPlayerDef.MARRIAGE_STATE.SINGLE);
		}
		// The engaged node covers both ENGAGEMENT and REMOVE_ENGAGED, and the two flags below tell
		// them apart.
		if (EngagedNode != null)
		{
			EngagedNode.SetActive(mHostPlayer.MarriageState == UEPlayerDef.MARRIAGE_STATE.ENGAGEMENT || mHostPlayer.MarriageState == UEPlayerDef.MARRIAGE_STATE.REMOVE_ENGAGED);
		}
		if (EngagedRemoveFlag != null)
		{
			EngagedRemoveFlag.SetActive(mHostPlayer.MarriageState == UEPlayerDef.MARRIAGE_STATE.REMOVE_ENGAGED);
		}
		if (EngagedNormalFlag != null)
		{
			EngagedNormalFlag.SetActive(mHostPlayer.MarriageState == UEPlayerDef.MARRIAGE_STATE.ENGAGEMENT);
		}
		if (MarriedRemoveFlag != null)
		{
			MarriedRemoveFlag.SetActive(mHostPlayer.MarriageState == UEPlayerDef.MARRIAGE_STATE.INDIVORCE);
		}
		// The married node covers MARRIED and INDIVORCE, with the remove flag marking INDIVORCE.
		if (MarriedNode != null)
		{
			MarriedNode.SetActive(mHostPlayer.MarriageState == UEPlayerDef.MARRIAGE_STATE.MARRIED || mHostPlayer.MarriageState == UEPlayerDef.MARRIAGE_STATE.INDIVORCE);
		}
		if (WedTypeLabel != null)
		{
			WedTypeLabel.text = mHostMarry.GetHostWedTypeName();
		}
		MARRIED_CONFIG marryConfig = UEDataUtil.GetMarryConfig();
		int curMarryLv = mHostMarry.GetCurMarryLv();
		// Marriage level is one-based. For example, level 1 reads stages[0]. Level 0, or a level
		// beyond the stage count, leaves the sprite unchanged.
		int num = curMarryLv - 1;
		if (marryConfig != null && num >= 0 && num < marryConfig.stages.Length && MarryLvSp != null)
		{
			UEUITools.SetSpriteName(MarryLvSp, UIUtility.GetIconName((uint)marryConfig.stages[num].ring_id));
		}
	}
	private void LvCellCreate(DlgGridCell cell, int index)
	{
	}
	/// <summary>
	/// The marriage-op check gates this only when the marry manager exists. States other than the
	/// three handled groups open nothing.
	/// </summary>
	private void OnMarryStateClick()
	{
		UEHostMarry hostMerry = UEGlobal.GetHostMerry();
		if (hostMerry != null && !hostMerry.CanDoMarryOp(true))
		{
			return;
		}
		UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
		if (hostPlayer != null)
		{
			if (hostPlayer.MarriageState == UEPlayerDef.MARRIAGE_STATE.SINGLE)
			{
				UEGlobal.GetUIMan().OpenDialog<DlgMarriageInfoSingle>(false);
			}
			else if (hostPlayer.MarriageState == UEPlayerDef.MARRIAGE_STATE.ENGAGEMENT || hostPlayer.MarriageState == UEPlayerDef.MARRIAGE_STATE.REMOVE_ENGAGED)
			{
				UEGlobal.GetUIMan().OpenDialog<DlgMarriageInfoEngagedMain>(false);
			}
			else if (hostPlayer.MarriageState == UEPlayerDef.MARRIAGE_STATE.MARRIED || hostPlayer.MarriageState == UEPlayerDef.MARRIAGE_STATE.INDIVORCE)
			{
				UEGlobal.GetUIMan().OpenDialog<DlgMarriageInfo>(false);
			}
		}
	}
	/// <summary>
	/// The spouse retries stop once their flags clear. The cooldown check runs each time the
	/// counter reaches its period.
	/// </summary>
	protected override void Tick()
	{
		base.Tick();
		if (mNoSpouseInfo)
		{
			TrySetSpouseIcon();
		}
		if (mNoSpouseName)
		{
			TrySetSpouseName();
		}
		if (mCounter != null && mCounter.IncCounter(UEGlobal.GetGame().RealTickTime))
		{
			mCounter.Reset(false);
			CheckGoToCouple();
		}
	}
	/// <summary>
	/// Converts CurTime to whole seconds for display. For example, 65400 becomes 65. The label is
	/// hidden when there is no cool time or it is 0.
	/// </summary>
	private void CheckGoToCouple()
	{
		UEHostCoolTime coolTimeMan = UEGlobal.GetCoolTimeMan();
		if (coolTimeMan == null)
		{
			return;
		}
		UEHostCoolTime.CoolTime coolTime = coolTimeMan.GetCoolTime(UECoolTime.Cool_Time_Type.CT_GOTO_COUPLE);
		if (coolTime != null && coolTime.CurTime > 0)
		{
			if (CoolDownLabel != null)
			{
				int second = coolTime.CurTime / 1000;
				CoolDownLabel.gameObject.SetActive(true);
				CoolDownLabel.text = UIUtility.TimeToString(second);
			}
		}
		else if (CoolDownLabel != null)
		{
			CoolDownLabel.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// For a non-single player without cached info, requests brief info and leaves the flag set, so
	/// later ticks try again. Single players keep the flag set and get no icon.
	/// </summary>
	private void TrySetSpouseIcon()
	{
		if (mHostPlayer == null)
		{
			return;
		}
		if (mHostPlayer.MarriageState != UEPlayerDef.MARRIAGE_STATE.SINGLE)
		{
			UEPlayerInfoCache playerInfoCache = UEGlobal.GetPlayerInfoCache();
			if (playerInfoCache != null)
			{
				UEPlayerInfo playerInfo = playerInfoCache.GetPlayerInfo(mHostPlayer.SpouseId);
				if (playerInfo == null)
				{
					if (UEGlobal.GetSession() != null)
					{
						UEGlobal.GetSession().RequestPlayerBriefInfo(mHostPlayer.SpouseId);
					}
				}
				else
				{
					if (SpouseIcon != null)
					{
						UEUITools.SetSpriteName(SpouseIcon, UEPlayerUtil.GetHeadIcon(playerInfo.prof, playerInfo.gender));
					}
					mNoSpouseInfo = false;
				}
			}
		}
	}
	/// <summary>
	/// Fetches the host player again if it was missing at init. An empty name leaves the flag set
	/// for another try.
	/// </summary>
	private void TrySetSpouseName()
	{
		if (this.mHostPlayer == null)
		{
			this.mHostPlayer = UEGlobal.GetHostPlayer();
		}
		if (this.mHostPlayer == null)
		{
			return;
		}
		if (this.mHostPlayer.MarriageState != UEPlayerDef.MARRIAGE_STATE.SINGLE)
		{
			string playerName = UEGlobal.GetPlayerName(this.mHostPlayer.SpouseId, true);
			if (!string.IsNullOrEmpty(playerName))
			{
				if (SpouseNameLabel != null)
				{
					SpouseNameLabel.text = playerName;
				}
				mNoSpouseName = false;
			}
		}
	}
	/// <summary>
	/// Checks run in order, and the first failure shows its notice and stops. A missing cool-time
	/// entry counts as still cooling down.
	/// </summary>
	private void OnCoupleGoClick()
	{
		if (UEGlobal.IsServerCentral())
		{
			UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR, false);
			return;
		}
		UEHostCoolTime coolTimeMan = UEGlobal.GetCoolTimeMan();
		if (coolTimeMan == null)
		{
			return;
		}
		UEHostCoolTime.CoolTime coolTime = coolTimeMan.GetCoolTime(UECoolTime.Cool_Time_Type.CT_GOTO_COUPLE);
		if (coolTime == null || coolTime.CurTime > 0)
		{
			UEGlobal.ShowNotify(UEGlobal.GetString("MARRY_COUPLE_GOTO_COOLDOWN"), DlgTipMan.MessageType.ERROR, false);
			return;
		}
		if (mHostPlayer != null && mHostPlayer.BindMode == UEPlayerDef.BIND_MODE.BIND_HUG || mHostPlayer.BindMode == UEPlayerDef.BIND_MODE.BIND_HUGGED)
		{
			UEGlobal.ShowNotify(UEGlobal.GetString("HUG_CANNOT_COUPLE_TRANFER"), DlgTipMan.MessageType.ERROR, false);
			return;
		}
		if (mHostPlayer.IsInParade())
		{
			UEGlobal.ShowNotify(UEGlobal.GetString("MARRY_PARADE_FORBIT"), DlgTipMan.MessageType.ERROR, false);
			return;
		}
		if (mHostPlayer.IsPathMoving())
		{
			UEGlobal.ShowNotify(UEGlobal.GetString("COUPLE_GO_ERRO_PATHMOVE"), DlgTipMan.MessageType.ERROR, false);
			return;
		}
		UEHostMarry hostMerry = UEGlobal.GetHostMerry();
		// Closes the host main dialog before the progress bar. The bar's length comes from the
		// current marriage level, and its completion callback sends the teleport command.
		UEGlobal.GetUIMan().CloseDialog<DlgHostMain>();
		UEProgressMan progerssMan = UEGlobal.GetProgerssMan();
		if (progerssMan != null)
		{
			progerssMan.Show(UEProgressMan.DlgProgressType.CoupleTrans, 0f, hostMerry.GetCurMarryTransProgressSec(), true, true, delegate
			{
				UEC2SCmd.GOTOCouple();
			});
		}
	}
}
