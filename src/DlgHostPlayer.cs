/*
 * Drives the host player's HUD block: level, current HP, an HP bar with a low-HP warning, the PK
 * mode name, the profession icon, the fatigue icon and the VIP portrait. OnInit wires the
 * profession button to open DlgHostMain and the VIP button to the charge dialog, and sets the VIP
 * portrait through UpdateVip. Tick reads the global host player and updates everything else. It
 * caches level and HP so their labels are written only when the values change.
 */
using System;
using UnityEngine;
using Ultra;

public class DlgHostPlayer : DlgChild
{
    public UILabel _lv;
    public UILabel _hp;
    public UILabel _pvpModel;
    public DlgHPProgress _hpBar;
    public GameObject _warning;
    public DlgButton _prof;
    public UISprite _profSp;
    public GameObject[] FatigueLevel;
    public UISprite VipSprite;
    public float _warningHp = 0.2f;
    public GameObject ElementPowerObj;
    public DlgButton VipBtn;

    /// <summary>
    /// -1 acts as a sentinel that forces the first Tick to write the level and HP labels.
    /// </summary>
    int mLevel = -1;
    int mHp = -1;
    System.Text.StringBuilder builder = new System.Text.StringBuilder();

    public override void OnInit()
    {
        base.OnInit();

        _prof.SetOnClickCallback(OnClickHandler);
        UpdateVip();

        if (VipBtn != null)
        {
            VipBtn.SetOnClickCallback(this.OnVipBtnClick);
        }
    }

    public void UpdateVip()
    {
        if (VipSprite != null)
        {
            // Missing VIP config or VIP info returns before any visibility changes, leaving the
            // portrait and button as they were.
            VIP_CONFIG vipConfig = UEDataUtil.GetVipConfig();
            if (vipConfig == null)
            {
                return;
            }

            UEHostVip vipInfo = UEGlobal.GetVipInfo();
            if (vipInfo == null)
            {
                return;
            }

            bool isShowVipId = true;
            // The portrait is hidden when the VIP level has no entry in level_conf or that entry's
            // portrait_path is 0. The VIP button's visibility follows the same decision.
            if (vipInfo.VipLevel < 0 || vipInfo.VipLevel >= vipConfig.level_conf.Length || vipConfig.level_conf[vipInfo.VipLevel].portrait_path == 0)
            {
                isShowVipId = false;
            }

            if (VipBtn != null)
            {
                VipBtn.Show(isShowVipId);
            }

            if (VipSprite != null)
            {
                VipSprite.gameObject.SetActive(isShowVipId);
                if (isShowVipId)
                {
                    UEUITools.SetSpriteName(VipSprite, UIUtility.GetIconName((uint)vipConfig.level_conf[vipInfo.VipLevel].portrait_path), UEUITools.SpriteSetType.None);
                }
            }
        }
    }

    void OnClickHandler()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgHostMain>(false);
    }

    public void UpdateFatigueLevel(int level)
    {
        if (FatigueLevel == null)
        {
            return;
        }
        // Only the icon at index level among the first three is active; a level outside 0-2 hides
        // all of them.
        for (int i = 0; i <= 2; i++)
        {
            GameObject iconObj = i < FatigueLevel.Length ? FatigueLevel[i] : null;
            if (iconObj != null)
            {
                iconObj.SetActive(i == level);
            }
        }
    }

    protected override void Tick()
    {
        base.Tick();

        UEHostPlayer hp = UEGlobal.GetHostPlayer();

        if (hp == null)
        {
            return;
        }

        string showName = string.Empty;
        if (mLevel == -1 || mLevel != hp.Level)
        {
            mLevel = hp.Level;
            
			_lv.text = mLevel.ToString();
        }

        if (mHp == -1 || mHp != hp.CurHP)
        {
            mHp = hp.CurHP;
            _hp.text = mHp.ToString();
        }

        // League war state overrides the PK mode name. Otherwise JUSTICE shows the peace text and
        // CONSORTIA the kill text, and any other mask leaves the label as it was. Text is compared
        // first, so the label is assigned only when it changes.
        if (hp.IsInLeagueWarState())
        {
            showName = UEGlobal.GetString("PVPMODEL_LEAGUE_WAR");
            if (!_pvpModel.text.Equals(showName) ) { _pvpModel.text = showName; }
        }
        else
        {
            sbyte mask = hp.GetCurPKMask();
            if (mask == UENetDef.PVP_ATTACK_MODEL.PVPMODEL_JUSTICE)
            {
                showName = UEGlobal.GetString("PVPMODEL_PEACE");
                if ( !_pvpModel.text.Equals(showName) ) { _pvpModel.text = showName; }
            }
            else if (mask == UENetDef.PVP_ATTACK_MODEL.PVPMODEL_CONSORTIA)
            {
                showName = UEGlobal.GetString("PVPMODEL_KILL");

                if (!_pvpModel.text.Equals(showName))
                {
                    _pvpModel.text = showName;
                }
            }
        }

        // When MaxHP is 0 the bar isn't updated and keeps its last value, which the warning check
        // below still reads.
        if (hp.MaxHP != 0)
        {
            _hpBar.SetValue(hp.CurHP, hp.MaxHP);
        }

        UEUITools.SetSpriteName(_profSp, UEPlayerUtil.GetProfIcon(hp.Profession),UEUITools.SpriteSetType.None);
        
        // The warning shows while the bar value is below _warningHp, which is 0.2 unless set on
        // the component.
        if (_hpBar.GetValue() < _warningHp)
        {
            _warning.SetActive(true);
        }
        else
        {
            _warning.SetActive(false);
        }

        UpdateFatigueLevel(UEPlayerUtil.GetFatigueLevel(hp.Fatigue));  
    }

    public void OnVipBtnClick()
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
} 
