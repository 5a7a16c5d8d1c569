/*
 * Shows the host player's profile panel: portrait, name, profession, fight power, VIP level,
 * combat stats, PK mode, fatigue, adventure stars and flower count. OnInit wires whichever buttons
 * are assigned. OnShow reads the global host player once and fills the static values. Tick keeps
 * the PK value, the PK hint and the kill-mode cooldown current. The button handlers open other
 * dialogs or send PK model and PK clear commands to the server, and several of them refuse with a
 * notice while on the cross-server central server. Clearing PK value goes through a confirmation
 * box whose callback, CallbackClear, sends the command.
 */
using UnityEngine;
using Ultra;

public class DlgHostInfo : DlgPanel
{
    public UISprite _icon;
    public UILabel _nameLabel;
    public UILabel _professionLabel;
    public UISprite _prpfessionSp;
    public UILabel _powerLabel;
    public UILabel _vipLabel;
    public UILabel _hpLabel;
    public UILabel _dmgLabel;
    public UILabel _defLabel;
    public UILabel _attackLabel;
    public UILabel _armerLabel;
    public UILabel _luckDmgLabel;
    public UILabel _critRateLabel;
    public UILabel _impairLabel;
    public UILabel _critDmgLabel;
    public UILabel _impairCritDmgLabel;
    public UILabel CoolTimeLabel;
    public UISprite CoolTimeFlag;
    public UILabel PKValueLabel;
    public UILabel PKLevelLabel;
    public UILabel PKDetailLabel;
    public GameObject _peaceMode;
    public GameObject _killMode;
    public DlgButton _peaceChangeBtn;
    public DlgButton _killChangeBtn;
    public DlgButton _detailBtn;
    public DlgButton _adventureBtn;
    public DlgButton PKValueReduceBtn;
    public DlgButton FatigueReduceBtn;
    public DlgButton ChangeNameBtn;
    public DlgButton _fightPowerUpBtn;
    public DlgButton VipBtn;
    public UISprite VipInfoIco;
    public GameObject[] FatigueLevel;
    public UILabel[] FatigueValue;
    public DlgGridView _adventureStarGrid;
    public string grayStar;
    public string whiteStar;
    public string goldStar;
    public UILabel FlowerNum;
    public DlgButton FlowerBtn;
    /// <summary>
    /// 展示鲜花规则说明btn
    /// </summary>
    public GameObject FlowerTipObj;
    /// <summary>
    /// Last whole second of the PK-mode cooldown written to CoolTimeLabel. The value -1 means
    /// nothing has been written yet, so the first countdown value always differs and is shown.
    /// </summary>
    int mCoolTime = -1;

    public override void OnInit()
    {
        base.OnInit();

        // Every button is optional and null-checked, so a prefab that lacks one still initialises
        // the rest.
        if (_peaceChangeBtn != null)
        {
            _peaceChangeBtn.SetOnClickCallback(OnPeaceChange);
        }
        if (_killChangeBtn != null)
        {
            _killChangeBtn.SetOnClickCallback(OnKillChange);
        }
        if (_detailBtn != null)
        {
            _detailBtn.SetOnClickCallback(OnDetailClick);
        }
        if (_adventureBtn != null)
        {
            _adventureBtn.SetOnClickCallback(OnAdventureClick);
        }
        if (PKValueReduceBtn != null)
        {
            PKValueReduceBtn.SetOnClickCallback(OnPKValueReduceClick);
        }
        if (FatigueReduceBtn != null)
        {
            FatigueReduceBtn.SetOnClickCallback(OnFatigueReduceClick);
        }
        if (ChangeNameBtn != null)
        {
            ChangeNameBtn.SetOnClickCallback(OnChangeNameClick);
        }
        if (_fightPowerUpBtn != null)
        {
            _fightPowerUpBtn.SetOnClickCallback(this.FightPowerUpBtnClick);
        }
        if (VipBtn != null)
        {
            VipBtn.SetOnClickCallback(this.VipBtnClick);
        }
        if (FlowerBtn != null)
        {
            // The flower rules tip is visible only while the button is held: press down shows it
            // and press up hides it.
            FlowerBtn.SetOnPressDownCallback(FlowerBtnOnPressDown);
            FlowerBtn.SetOnPressUpCallback(FlowerBtnOnPressUp);
            // The tip starts hidden, so it doesn't appear before the first press.
            ShowFlowerTip(false);
        }
        
    }

    void FlowerBtnOnPressDown()
    {
        ShowFlowerTip(true);
    }
    void FlowerBtnOnPressUp()
    {
        ShowFlowerTip(false);
    }

    void ShowFlowerTip(bool isShow)
    {
        if (FlowerTipObj != null)
        {
            FlowerTipObj.SetActive(isShow);
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        // the marriage part (DlgHostMarryInfo) draws the couple when it is shown
        DlgHostMarryInfo marryInfo = GetComponentInChildren<DlgHostMarryInfo>(true);
        if (marryInfo != null)
        {
            marryInfo.Show();
        }

        // Nothing below runs without the host player and its extended properties. The labels then
        // keep whatever they showed before, while the marriage part above is still shown.
        UEHostPlayer hp = UEGlobal.GetHostPlayer();
        if (hp == null  || hp.ExtProp == null)
        {
            return;
        }

        if (_icon != null)
        {
            UEUITools.SetSpriteName(_icon, UEPlayerUtil.GetHeadIcon(hp.Profession, hp.Gender), UEUITools.SpriteSetType.None); 
        }
        if (_nameLabel != null)
        {
            _nameLabel.text = hp.Name;
        }
        if (_professionLabel != null)
        {
            _professionLabel.text = UEPlayerUtil.GetProfessionName(hp.Profession);
        }
        if(_prpfessionSp != null)
        {
            UEUITools.SetSpriteName(_prpfessionSp, UEPlayerUtil.GetProfIcon(hp.Profession),UEUITools.SpriteSetType.None);
        }
        if (_powerLabel != null)
        {
            _powerLabel.text = hp.FightPower.ToString();
        }

		// Unity's object-to-bool conversion acts as the null check here. With no VIP info the
		// level shown is 0.
		if(_vipLabel)
		{
            int vipLevel = UEGlobal.GetVipInfo() != null ? UEGlobal.GetVipInfo().VipLevel : 0;
            _vipLabel.text = UIUtility.FormatVipText(vipLevel.ToString());
		}

        if (_hpLabel != null)
        {
            _hpLabel.text = hp.MaxHP.ToString();
        }
        if (_dmgLabel != null)
        {
            _dmgLabel.text = hp.ExtProp.dmgHigh.ToString();
        }
        if (_defLabel != null)
        {
            _defLabel.text = hp.ExtProp.def.ToString();
        }
        if (_attackLabel != null)
        {
            _attackLabel.text = hp.ExtProp.attack.ToString();
        }
        if (_armerLabel != null)
        {
            _armerLabel.text = hp.ExtProp.armor.ToString();
        }
        if (_luckDmgLabel != null)
        {
            _luckDmgLabel.text = hp.ExtProp.luckDmgRate.ToString();
        }
        if (_critRateLabel != null)
        {
            _critRateLabel.text = hp.ExtProp.critRate.ToString();
        }
        if (_impairLabel != null)
        {
            _impairLabel.text = hp.ExtProp.impairCritRate.ToString();
        }
        if (_critDmgLabel != null)
        {
            // Ratios are scaled by 100 and given a percent sign, e.g. 0.5 becomes "50%".
            _critDmgLabel.text = (hp.ExtProp.critDmgRatio * 100.0f).ToString() + "%";
        }
        if (_impairCritDmgLabel != null)
        {
            _impairCritDmgLabel.text = (hp.ExtProp.impairCritDmgRatio * 100.0f).ToString() + "%";
        }

		// ShowFatigueInfo receives both the level that GetFatigueLevel derives from raw fatigue
		// and the raw fatigue value itself.
		RefreshPVPModel();
        ShowFatigueInfo(UEPlayerUtil.GetFatigueLevel(hp.Fatigue), hp.Fatigue);

        if (_adventureStarGrid != null)
        {
            // The grid gets one cell per finished level, found by summing the entries of the
            // finished-states array. For example, {2, 1, 3} gives 6 stars, and
            // CreateAdventureStars colours each cell as it is created.
            int[] adStates = UEGlobal.GetAdventureLVFinishedStates();
            int finishedLvCount = 0;
            for (int i = 0; i < adStates.Length; i++)
            {
                finishedLvCount += adStates[i];
            }
            _adventureStarGrid.Init(finishedLvCount, CreateAdventureStars);
            _adventureStarGrid.UpdateView();
        }

        if (FlowerNum != null)
        {
            FlowerNum.text = hp.Flowers.ToString();
        }

        if (VipBtn != null)
        {
            // The VIP button and the VIP info icon follow the same FUNC_OPEN_VIP switch, so both
            // appear or both hide.
            if (UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_OPEN_VIP))
            {
                VipBtn.Show();
            }
            else
            {
                VipBtn.Hide();
            }
        }

        if (VipInfoIco != null)
        {
            VipInfoIco.gameObject.SetActive(UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_OPEN_VIP));
        }
        
    }

    /// <summary>
    /// Picks a star sprite by cell index from the first three entries of the finished-states array.
    /// Indices below entry 0 are gold, the next entry-1 indices are white, and the rest are gray.
    /// With {2, 1, 3}, cells 0-1 are gold, cell 2 is white and cells 3-5 are gray. A cell without a
    /// UISprite, or an array with fewer than three entries, leaves the sprite unchanged. The states
    /// are fetched again for every cell.
    /// </summary>
    void CreateAdventureStars(DlgGridCell cell, int index)
    {
        UISprite starSp = cell.GetComponentInChildren<UISprite>();
        if (starSp == null)
        {
            return;
        }
        int[] adStates = UEGlobal.GetAdventureLVFinishedStates();
        if (adStates.Length < 3)
        {
            return;
        }
        
        if (index < adStates[0])
        {
            UEUITools.SetSpriteName(starSp, goldStar, UEUITools.SpriteSetType.None);
        }
        else if (index < adStates[0] + adStates[1])
        {
            UEUITools.SetSpriteName(starSp, whiteStar, UEUITools.SpriteSetType.None);
        }
        else
        {
            UEUITools.SetSpriteName(starSp, grayStar, UEUITools.SpriteSetType.None);
        }
    }

    /// <summary>
    /// Activates the peace-mode object for the JUSTICE mask and the kill-mode object for CONSORTIA.
    /// Any other mask leaves both as they were, and with no host player nothing changes.
    /// </summary>
    public  void RefreshPVPModel()
    {
        UEHostPlayer hp = UEGlobal.GetHostPlayer();
        if(hp!=null)
        {
        	sbyte mask = hp.GetCurPKMask();
        	if(mask == UENetDef.PVP_ATTACK_MODEL.PVPMODEL_JUSTICE)
        	{
				_peaceMode.SetActive(true);
				_killMode.SetActive(false);				
			}
			else if(mask == UENetDef.PVP_ATTACK_MODEL.PVPMODEL_CONSORTIA)
			{
				_peaceMode.SetActive(false);
				_killMode.SetActive(true);
			}
		}
    }

    /// <summary>
    /// Of the first three FatigueLevel icons, only the one at index level is switched on, and a
    /// level outside 0-2 hides all three. Only the FatigueValue label at that same index gets the
    /// fatigue number; the other value labels keep their text.
    /// </summary>
    public void ShowFatigueInfo(int level, int fatigue)
    {
        if (FatigueLevel == null || FatigueValue == null)
        {
            return;
        }
        for (int i = 0; i <= 2; i++)
        {
            GameObject iconObj = i < FatigueLevel.Length ? FatigueLevel[i] : null;
            if (iconObj != null)
            {
                iconObj.SetActive(i == level);
            }
        }

        UILabel valueLabel = level < FatigueValue.Length ? FatigueValue[level] : null;
        if (valueLabel != null)
        {
            valueLabel.text = fatigue.ToString();
        }
    }

    void FightPowerUpBtnClick()
    {
        //如果是跨服中心，则提示消息并发返回
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
            return;
        }
        DlgFightPointTip fightTipDlg = UEGlobal.GetUIMan().OpenDialog<DlgFightPointTip>(false);
    }

    void VipBtnClick()
    {
        //如果是跨服中心，则提示消息并发返回
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
            return;
        }

        // Opens the charge dialog and, if it opened, jumps to its VIP tab.
        DlgChargeMain dlg = UEGlobal.GetUIMan().OpenDialog<DlgChargeMain>(false);
        if (dlg != null)
        {
            dlg.ClickTab(DlgChargeMain.ChargeTab.VIP);
        }
    }

    /// <summary>
    /// Requests the CONSORTIA model, which RefreshPVPModel shows with the kill-mode object. A host
    /// below level 30 gets a notice instead. The level gate applies only when a host player exists.
    /// </summary>
    void OnPeaceChange()
    {
        UEHostPlayer hp = UEGlobal.GetHostPlayer();
        if (hp != null)
        {
            if (hp.Level < 30)
            {
                UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("HOST_CHANGE_PVPMODEL_ENOUGH_LV"), ((int)(30)).ToString()), DlgTipMan.MessageType.ERROR);
                return;
            }
        }

        UEC2SCmd.CmdSetPvPModel(UENetDef.PVP_ATTACK_MODEL.PVPMODEL_CONSORTIA);
    }

    /// <summary>
    /// Requests the JUSTICE model, shown with the peace-mode object. It first applies the same
    /// level-30 gate and checks the COOL_PKMODEL cooldown; while the cooldown runs, the remaining
    /// time is shown instead.
    /// </summary>
    void OnKillChange()
    {
        UEHostPlayer hp = UEGlobal.GetHostPlayer();
        if (hp != null)
        {
            if (hp.Level < 30)
            {
                UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("HOST_CHANGE_PVPMODEL_ENOUGH_LV"), ((int)(30)).ToString()), DlgTipMan.MessageType.ERROR);
                return;
            }
        }

        UEHostCoolTime cdTimeMan = UEGlobal.GetCoolTimeMan();
        if (cdTimeMan != null)
        {
            UEHostCoolTime.CoolTime ct = cdTimeMan.GetCoolTime((int)UEHostCoolTime.UECoolType.COOL_PKMODEL);
            if (ct != null && ct.CurTime > 0)
            {
                // CurTime is in milliseconds and integer division truncates it to whole seconds,
                // e.g. 90500 becomes 90 before TimeToString.
                int showSec = ct.CurTime / 1000;
                string timeStr = UIUtility.TimeToString(showSec);
                UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("PK_MODEL_CD"), timeStr), DlgTipMan.MessageType.ERROR);
                return;
            }
        }

        UEC2SCmd.CmdSetPvPModel(UENetDef.PVP_ATTACK_MODEL.PVPMODEL_JUSTICE);
    }

    void OnDetailClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgPlayerProp>(false);
    }

    void OnChangeNameClick()
    {
        //如果是跨服中心，则提示消息并发返回
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
            return;
        }
        UEGlobal.GetUIMan().OpenDialog<DlgChangeName>(false);
    }

    void OnAdventureClick()
    {
        //如果是跨服中心，则提示消息并发返回
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
            return;
        }
        // Both host dialogs close before the adventure dialog opens. Its adventure tab is selected
        // only if the dialog reports being shown.
        UEGlobal.GetUIMan().CloseDialog<DlgHostMain>();
        UEGlobal.GetUIMan().CloseDialog<DlgHostInfo>();

        DlgAdventureMain dlg = UEGlobal.GetUIMan().OpenDialog<DlgAdventureMain>(false);
        if (dlg != null && dlg.IsShow())
        {
            dlg.OpenSubPanel(DlgAdventureMain.TabType.ADVENTURE);
        }
    }

    void OnPKValueReduceClick()
    {
        //如果是跨服中心，则提示消息并发返回
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
            return;
        }
        // The special ID config supplies the per-point price; without it the click does nothing.
        SPECIAL_ID_CONFIG sic = UEDataUtil.GetSpecialIDConfig();
        if (sic == null)
        {
            return;
        }

        UEHostPlayer hp = UEGlobal.GetHostPlayer();
        if (hp != null)
        {
            if (hp.PKValue > 0)
            {
                UEHostTreasure ht = UEGlobal.GetHostTreasure();
                if (ht != null)
                {
                    long curCash = 0;
                    // The price is cost_per_pk_point times PKValue, e.g. 10 per point with 3
                    // points costs 30. The yes/no box, showing the point count and the price,
                    // appears only if CheckCash accepts that amount. The server command waits for
                    // CallbackClear.
                    if (ht.CheckCash(sic.cost_per_pk_point * hp.PKValue, ref curCash, false, true))
                    {
                        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, string.Format(UEGlobal.GetString("PK_VALUE_CLEAR_NEED_CASH"), hp.PKValue, sic.cost_per_pk_point * hp.PKValue), string.Empty, CallbackClear);   
                    }
                }
            }
            else
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("PK_VALUE_NO"), DlgTipMan.MessageType.ERROR);
            }
        }
    }

    /// <summary>
    /// Sends the clear command only when the box returns OK. Any other button does nothing, and the
    /// extra info arguments are ignored.
    /// </summary>
    public void CallbackClear(DlgMsgBox.MB_BUTTON btn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (btn == DlgMsgBox.MB_BUTTON.OK)
        {
            UEC2SCmd.CmdClearPKValue();
        }
    }

    void OnFatigueReduceClick()
    {
        //如果是跨服中心，则提示消息并发返回
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
            return;
        }
        // Closes the host main dialog and this panel before opening the fatigue clearing dialog.
        UEGlobal.GetUIMan().CloseDialog<DlgHostMain>();
        UEGlobal.GetUIMan().CloseDialog<DlgHostInfo>();
        UEGlobal.GetUIMan().OpenDialog<DlgFatigueClear>(false);
    }

    /// <summary>
    /// On each tick the PK value and its hint text are rewritten. The cooldown display is handled
    /// only while the kill-mode object is active in the hierarchy.
    /// </summary>
    protected override void Tick()
    {
        base.Tick();

        UEHostPlayer hp = UEGlobal.GetHostPlayer();

        if (hp == null)
        {
            return;
        }

        if (PKValueLabel != null)
        {
            PKValueLabel.text = hp.PKValue.ToString();
        }

        if (PKDetailLabel != null)
        {
            if (hp.PKValue > 0)
            {
                PKDetailLabel.text = UEGlobal.GetString("PK_VALUE_HAVE");
            }
            else
            {
                PKDetailLabel.text = UEGlobal.GetString("PK_VALUE_NOT_HAVE"); 
            }
        }

        if (_killMode.activeInHierarchy)
        {
            UEHostCoolTime cdTimeMan = UEGlobal.GetCoolTimeMan();
            if (cdTimeMan != null)
            {
                // The cooldown counts as finished only when a cooldown entry exists and reads
                // exactly 0. With no entry the label stays visible, but its text isn't touched.
                bool isCoolFinished = false;
                UEHostCoolTime.CoolTime ct = cdTimeMan.GetCoolTime((int)UEHostCoolTime.UECoolType.COOL_PKMODEL);
                if (ct != null && ct.CurTime == 0)
                {
                    isCoolFinished = true;
                }

                // Flag and label are toggled only when their state differs, so SetActive isn't
                // called every tick. The flag marks a finished cooldown and the label a running
                // one.
                if (CoolTimeFlag != null && CoolTimeFlag.gameObject.activeSelf != isCoolFinished)
                {
                    CoolTimeFlag.gameObject.SetActive(isCoolFinished);
                }

                if (CoolTimeLabel != null && CoolTimeLabel.gameObject.activeSelf == isCoolFinished)
                    CoolTimeLabel.gameObject.SetActive(!isCoolFinished);
                if (!isCoolFinished && CoolTimeLabel != null && ct != null)
                {
                    // Text is rebuilt only when the whole-second value changes, e.g. CurTime 65400
                    // and 65100 both give 65, so the existing text is kept.
                    int curCoolSec = ct.CurTime / 1000;
                    if (mCoolTime != curCoolSec)
                    {
                        mCoolTime = curCoolSec;
                        CoolTimeLabel.text = UIUtility.TimeToString(mCoolTime);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Updates just the PK value label, the same value Tick writes, without waiting for the next
    /// tick.
    /// </summary>
    public void RefreshPkValue()
    {
        UEHostPlayer hp = UEGlobal.GetHostPlayer();
        if (hp == null)
        {
            return;
        }
        if (PKValueLabel != null)
        {
            PKValueLabel.text = hp.PKValue.ToString();
        }
    }
} 
