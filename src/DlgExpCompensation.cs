/*
 * Offers three tiers of compensation experience: free, second and third, with tier indexes 0, 1
 * and 2. Each tier costs reputation and, optionally, currency. OnInit sets the fixed parts: button
 * callbacks, VIP bonus badges, reputation icons, tier ratios and cost icons. UpdateView fills in
 * the amounts held by the compensation manager. A button click builds a YES_NO message box.
 * CallbackBuy then receives the tier index and reputation cost back as info1 and info2, re-checks
 * reputation and currency, and only then sends GainCompensateExp with the tier index. Both
 * specialConfig and expCompensation are loaded in OnInit, so the click handlers depend on OnInit
 * having run.
 */
using UnityEngine;

/*
 *经验补偿系统 
*/
class DlgExpCompensation : DlgPanel
{
    public UILabel FreeExpRatio;               //免费经验百分比
    public UILabel FreeExp;                    //免费获得经验
    public UILabel FreeExpPercent;             //免费获得百分比例
    public DlgButton FreeBtn;                  //免费领取按钮
    public UISprite FreevipIcon;               //增值vip图标
    public UILabel FreevipExpAddLabel;         //增加经验百分比
    public UISprite FreeRepuIcon;              //增值图标
    public UILabel FreeRepuLabel;              //功勋值

    public UILabel TwoExpRatio;                //高经验百分比
    public UILabel TwoExp;                     //获得经验
    public UILabel TwoExpPercent;              //获得经验百分比
    public UILabel TwoCostItem;                //消耗数量
    public UISprite TwoItemIcon;               //领取类型
    public DlgButton TwoBtn;                   //按钮两领取
    public UISprite TwovipIcon;                //增值vip图标
    public UILabel TwovipExpAddLabel;          //增加经验百分比
    public UISprite TwoRepuIcon;               //增值图标
    public UILabel TwoRepuLabel;               //功勋值

    public UILabel ThreeExpRatio;               //超级经验百分比
    public UILabel ThreeExp;                    //获得经验
    public UILabel ThreeExpPercent;             //获得经验百分比
    public UILabel ThreeCostItem;               //消耗数量
    public UISprite ThreeItemIcon;              //领取类型
    public DlgButton ThreeBtn;                  //按钮两领取
    public UISprite ThreevipIcon;               //增值vip图标
    public UILabel ThreevipExpAddLabel;         //增加经验百分比
    public UISprite ThreeRepuIcon;              //增值图标
    public UILabel ThreeRepuLabel;              //功勋值

    public UILabel DownGetExp;                  //弹框可获得经验

    /// <summary>
    /// Source of the per-tier amounts: exp1–3, cashCost1–3 and repuCost1–3. When it is null,
    /// UpdateView writes nothing and CallbackBuy stops.
    /// </summary>
    private UEExpCompensationMan expCompensation;
    /// <summary>
    /// Holds compensate_exp_info, indexed 0–2 by tier. Each entry gives the tier's ratio and its
    /// cost type. It also holds cash_effortvalue_ratio.
    /// </summary>
    private SPECIAL_ID_CONFIG specialConfig;
    public override void OnInit()
    {
        base.OnInit();

        expCompensation = UEGlobal.GetExpCompensation();

        if (FreeBtn != null)
        {
            FreeBtn.SetOnClickCallback(FreeOnlcik);
        }

        if (TwoBtn != null)
        {
            TwoBtn.SetOnClickCallback(TwoOnclick);
        }

        if (ThreeBtn != null)
        {
            ThreeBtn.SetOnClickCallback(ThreeOnclick);
        }

        // With no VIP info, level 0 is used for the player's own icon.
        int MyVipLevel = UEGlobal.GetVipInfo() != null ? UEGlobal.GetVipInfo().VipLevel : 0;

        // The same badge logic is repeated for each tier. The label always shows the compensation
        // bonus text, and only the icon and gray state vary.
        if (FreevipIcon != null && FreevipExpAddLabel != null)
        {
            FreevipExpAddLabel.text = UEHostVip.GetShowExpString(UEHostVip.EXP_RATIO.COMPENSATE_EXT_RATIO);
            // The player's VIP grants the bonus, so their own VIP icon is shown in color.
            if (UEHostVip.IsMyVipHaveExpAddtion(UEHostVip.EXP_RATIO.COMPENSATE_EXT_RATIO))
            {
                UEUITools.SetSpriteName(FreevipIcon, UEHostVip.GetVipIconName(MyVipLevel));
                FreevipIcon.SetGray(false);
                FreevipExpAddLabel.SetGray(false);
            }
            else
            {
                // Without the bonus, the icon shown is the one for the level returned by
                // GetFirstExpHaveAddition, and the badge is grayed as a hint.
                UEUITools.SetSpriteName(FreevipIcon, UEHostVip.GetVipIconName(UEHostVip.GetFirstExpHaveAddition(UEHostVip.EXP_RATIO.COMPENSATE_EXT_RATIO)));
                FreevipIcon.SetGray(true);
                FreevipExpAddLabel.SetGray(true);
            }
        }

        if (TwovipIcon != null && TwovipExpAddLabel != null)
        {
            TwovipExpAddLabel.text = UEHostVip.GetShowExpString(UEHostVip.EXP_RATIO.COMPENSATE_EXT_RATIO);
            if (UEHostVip.IsMyVipHaveExpAddtion(UEHostVip.EXP_RATIO.COMPENSATE_EXT_RATIO))
            {
                UEUITools.SetSpriteName(TwovipIcon, UEHostVip.GetVipIconName(MyVipLevel));
                TwovipIcon.SetGray(false);
                TwovipExpAddLabel.SetGray(false);
            }
            else
            {
                UEUITools.SetSpriteName(TwovipIcon, UEHostVip.GetVipIconName(UEHostVip.GetFirstExpHaveAddition(UEHostVip.EXP_RATIO.COMPENSATE_EXT_RATIO)));
                TwovipIcon.SetGray(true);
                TwovipExpAddLabel.SetGray(true);
            }
        }

        if (ThreevipIcon != null && ThreevipExpAddLabel != null)
        {
            ThreevipExpAddLabel.text = UEHostVip.GetShowExpString(UEHostVip.EXP_RATIO.COMPENSATE_EXT_RATIO);
            if (UEHostVip.IsMyVipHaveExpAddtion(UEHostVip.EXP_RATIO.COMPENSATE_EXT_RATIO))
            {
                UEUITools.SetSpriteName(ThreevipIcon, UEHostVip.GetVipIconName(MyVipLevel));
                ThreevipIcon.SetGray(false);
                ThreevipExpAddLabel.SetGray(false);
            }
            else
            {
                UEUITools.SetSpriteName(ThreevipIcon, UEHostVip.GetVipIconName(UEHostVip.GetFirstExpHaveAddition(UEHostVip.EXP_RATIO.COMPENSATE_EXT_RATIO)));
                ThreevipIcon.SetGray(true);
                ThreevipExpAddLabel.SetGray(true);
            }
        }

        
        //功勋值
        REPUTATION_CONFIG config = UEDataUtil.GetReputationConfig();
        // The length check guards the array index, so a short reputation table simply leaves the
        // three reputation icons unset.
        if (config != null && config.reputation_data.Length > (int)(UEHostDef.ReputationIndex.PLAYER_REPU_EFFORT_ALL))
        {
            REPUTATION_CONFIG.ReputaionData reputationData = config.reputation_data[(int)(UEHostDef.ReputationIndex.PLAYER_REPU_EFFORT_ALL)];
            if (FreeRepuIcon != null)
            {
                UEUITools.SetSpriteName(FreeRepuIcon, UIUtility.GetIconName(reputationData.repu_icon));
            }
            if (TwoRepuIcon != null)
            {
                UEUITools.SetSpriteName(TwoRepuIcon, UIUtility.GetIconName(reputationData.repu_icon));
            }
            if (ThreeRepuIcon != null)
            {
                UEUITools.SetSpriteName(ThreeRepuIcon, UIUtility.GetIconName(reputationData.repu_icon));
            }
        }

        // The ratio is stored as a fraction. For example, 0.5 * 100f gives "50%". Tiers read
        // entries 0, 1 and 2 in order, so the config needs at least three entries.
        specialConfig = UEDataUtil.GetSpecialIDConfig();
        if (specialConfig != null)
        {
            if (FreeExpRatio != null)
            {
                FreeExpRatio.text = specialConfig.compensate_exp_info[0].compensate_exp_ratio * 100f + "%";
            }
            if (TwoExpRatio != null)
            {
                TwoExpRatio.text = specialConfig.compensate_exp_info[1].compensate_exp_ratio * 100f + "%";
            }
            if (ThreeExpRatio != null)
            {
                ThreeExpRatio.text = specialConfig.compensate_exp_info[2].compensate_exp_ratio * 100f + "%";
            }
            // The free tier gets no cost icon. Tiers two and three show the icon for their
            // compensate_exp_item cost type.
            ShowUIIcon(TwoItemIcon, specialConfig.compensate_exp_info[1].compensate_exp_item);
            ShowUIIcon(ThreeItemIcon, specialConfig.compensate_exp_info[2].compensate_exp_item);
        }
    }


    //刷新图标
    private void ShowUIIcon(UISprite sp, int type)
    {
        // Maps cost type to sprite: 0 clears the sprite, 1 is gold, 2 is blue diamond, and 3 is
        // gold diamond. Any other value leaves the sprite unchanged.
        switch (type)
        {
            case 0:
                // None
                SetSprite(sp, UIAtlasMan.AtlasType.Main, string.Empty);
                break;
            case 1:
                // Gold
                SetSprite(sp, UIAtlasMan.AtlasType.Main, "common_ico_gold");
                break;
            case 2:
                //blue dimand
                SetSprite(sp, UIAtlasMan.AtlasType.Main, "common_ico_diamond_blue");
                break;
            case 3:
                //gold dimond
                SetSprite(sp, UIAtlasMan.AtlasType.Main, "common_ico_diamond_gold");
                break;
        }
    }
    /// <summary>
    /// Sets the atlas before spriteName, so the name is resolved in the intended atlas.
    /// </summary>
    private void SetSprite(UISprite IconSprite, UIAtlasMan.AtlasType atlasType, string spriteName)
    {
        if (IconSprite != null)
        {
            IconSprite.atlas = UEGlobal.GetAtlasMan().GetAltas(atlasType);
            IconSprite.spriteName = spriteName;
        }
    }

    //刷新数据
    public void UpdateView()
    {
        // The first out parameter receives the current exp and the second receives exp for the
        // level, which is the divisor of the percentages below.
        long exp = 0;  //升级
        long curExp = 0;  //当前
        UEPlayerUtil.GetExp(out curExp, out exp);   

        // The exp lookup runs before this check, so only the label writes are skipped when the
        // manager is missing.
        if (expCompensation == null)
        {
            return;
        }

        if (FreeExp != null)
        {
            FreeExp.text = expCompensation.exp1.ToString();
        }
        if (FreeExpPercent != null)
        {
            // This is long integer division, so the result is truncated. For example, exp1 2599
            // with 10000 needed gives 259900 / 10000 = 25, shown as "25%".
            FreeExpPercent.text = (expCompensation.exp1 * 100 / exp).ToString("0") + "%";
        }
      
        if (TwoExp != null)
        {
            TwoExp.text = expCompensation.exp2.ToString();
        }
        if (TwoExpPercent != null)
        {
            TwoExpPercent.text = (expCompensation.exp2 * 100 / exp).ToString("0") + "%";
        }
        if (ThreeExp != null)
        {
            ThreeExp.text = expCompensation.exp3.ToString();
        }
        if (ThreeExpPercent != null)
        {
            ThreeExpPercent.text = (expCompensation.exp3 * 100 / exp).ToString("0") + "%";
        }

        // The pop-up summary shows the free tier's amount, exp1.
        if (DownGetExp != null)
        {
            DownGetExp.text = expCompensation.exp1.ToString();
        }

        if (TwoCostItem != null)
        {
            TwoCostItem.text = expCompensation.cashCost2.ToString();
        }

        if (ThreeCostItem != null)
        {
            ThreeCostItem.text = expCompensation.cashCost3.ToString();
        }

        if (FreeRepuLabel != null)
        {
            FreeRepuLabel.text = expCompensation.repuCost1.ToString();
        }
        if (TwoRepuLabel != null)
        {
            TwoRepuLabel.text = expCompensation.repuCost2.ToString();
        }
        if (ThreeRepuLabel != null)
        {
            ThreeRepuLabel.text = expCompensation.repuCost3.ToString();
        }
    }


    /*
     *三处可领取经验
    */
    //免费领取经验
    public void FreeOnlcik()
    {
        // Tier 0 goes straight to the confirm box. Its text uses the EXPCOMPENSATION_FREE format,
        // with repuCost1 and exp1.
        int costItem = specialConfig.compensate_exp_info[0].compensate_exp_item;

        if (expCompensation != null && specialConfig != null)
        {
            int effectValue = expCompensation.repuCost1; 
            int MyReputacount = UEGlobal.GetHostPlayer().GetReputaionByIndex(UEHostDef.ReputationIndex.PLAYER_REPU_EFFORT_ALL);
            string strMsg = null;
            strMsg = string.Format(UEGlobal.GetString("EXPCOMPENSATION_FREE"), expCompensation.repuCost1, expCompensation.exp1);
            // The last two arguments, 0 and effectValue, are the tier index and reputation cost
            // that CallbackBuy reads back as info1 and info2.
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, strMsg, string.Empty, CallbackBuy, 0, effectValue);

        }
    }

    /// <summary>
    /// Tier 1 passes cashCost2, its cost type and exp2 to GetGain. ThreeOnclick does the same for
    /// tier 2 with the "3" fields.
    /// </summary>
    public void TwoOnclick()
    {
        if (expCompensation != null)
        {
            int mCostCount = expCompensation.cashCost2;
            int costType = specialConfig.compensate_exp_info[1].compensate_exp_item;
            long exp = expCompensation.exp2;
            GetGain(mCostCount, costType, exp, 1);

        }
    }

    public void ThreeOnclick()
    {
        if (expCompensation != null)
        {
            int mCostCount = expCompensation.cashCost3;
            int costType = specialConfig.compensate_exp_info[2].compensate_exp_item;
            long exp = expCompensation.exp3;
            GetGain(mCostCount, costType, exp, 2);        
        }
    }

    //经过对话框协议处理过后发送通知
    public void GetGain(int mCostCount, int costType, long exp, int index)
    {
        // Returns without a dialog if the treasure is missing or the index is outside 0–2.
        UEHostTreasure treasure = UEGlobal.GetHostTreasure();
        if (treasure == null)
        {
            return;
        }
        if (index < 0 || index > 2)
        {
            return;
        }

        // Picks the reputation cost that matches the tier, so the prompt and the later check
        // agree.
        int effectValue = 0;
        switch (index)
        {
            case 0:
                effectValue = expCompensation.repuCost1;
                break;
            case 1:
                effectValue = expCompensation.repuCost2;
                break;
            case 2:
                effectValue = expCompensation.repuCost3;
                break;
        }

        int MyReputacount = UEGlobal.GetHostPlayer().GetReputaionByIndex(UEHostDef.ReputationIndex.PLAYER_REPU_EFFORT_ALL);
        float lestPercent = specialConfig.cash_effortvalue_ratio;

        string strMsg = null;
        // The cost type chooses the message format: 1 is gold, 2 is blue diamond, and 3 is gold
        // diamond. Each format takes cost, reputation and exp in that order. Any other type shows
        // no prompt.
        switch (costType)
        {
            case 1:
                strMsg = string.Format(UEGlobal.GetString("EXPCOMPENSATION_COIN"), mCostCount, effectValue, exp);
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, strMsg, string.Empty, CallbackBuy, index, effectValue);
                break;
            case 2:
                strMsg = string.Format(UEGlobal.GetString("EXPCOMPENSATION_BLUE"), mCostCount, effectValue, exp);
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, strMsg, string.Empty, CallbackBuy, index, effectValue);
                break;
            case 3:
                strMsg = string.Format(UEGlobal.GetString("EXPCOMPENSATION_GOLD"), mCostCount, effectValue, exp);
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, strMsg, string.Empty, CallbackBuy, index, effectValue);
                break;
        }
    }

    //消息框回调只回确认
    protected void CallbackBuy(DlgMsgBox.MB_BUTTON btn, object info1 = null, object info2 = null, object info3 = null)
    {
        // Only OK proceeds. Any other button closes the box with no request.
        if (btn == DlgMsgBox.MB_BUTTON.OK)
        {
            UEHostTreasure treasure = UEGlobal.GetHostTreasure();
            if (treasure == null)
            {
                return;
            }

            if (expCompensation == null)
            {
                return;
            }
            // These casts are the unboxing of the index and effectValue ints given to PopupMsgBox.
            int index = (int)info1;
            int effectValue = (int)info2;

            int MyReputacount = UEGlobal.GetHostPlayer().GetReputaionByIndex(UEHostDef.ReputationIndex.PLAYER_REPU_EFFORT_ALL);
            // Reputation is checked before any currency check. For example, holding 40 against a
            // cost of 50 shows EFFORT_NOT_ENOUGH and sends nothing.
            if (MyReputacount < effectValue)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("EFFORT_NOT_ENOUGH"), DlgTipMan.MessageType.ERROR);
                return;
            }
            // The bounds check keeps the compensate_exp_info and cashCost lookups within tiers
            // 0–2.
            if (index < 0 || index > 2)
            {
                return;
            }
            // The cost type is read again from config here, and the currency amount is taken from
            // the manager's cashCost for the same tier.
            int costType = specialConfig.compensate_exp_info[index].compensate_exp_item;
            int count = 0;
            switch (index)
            {
                case 0:
                    count = expCompensation.cashCost1;
                    break;
                case 1:
                    count = expCompensation.cashCost2;
                    break;
                case 2:
                    count = expCompensation.cashCost3;
                    break;
            }

            // The request is sent only when the currency check for the tier's cost type passes.
            // Cost type 0 needs no currency, and any unlisted type sends nothing.
            switch (costType)
            {
                case 0:
                    UEC2SCmd.GainCompensateExp((byte)index);
                    break;
                case 1:
                    if (treasure.CheckMoney(count, true))
                    {
                        UEC2SCmd.GainCompensateExp((byte)index);
                    }
                    break;
                case 2:
                    long outcash = 0;
                    // Blue diamond and gold diamond both use CheckCash and differ only in the
                    // third flag, true for blue and false for gold. The out amount is not read
                    // afterwards.
                    if (treasure.CheckCash(count, ref outcash, true, true))
                    {
                        UEC2SCmd.GainCompensateExp((byte)index);
                    }
                    break;
                case 3:
                    long outcash2 = 0;
                    if (treasure.CheckCash(count, ref outcash2, false, true))
                    {
                        UEC2SCmd.GainCompensateExp((byte)index);
                    }

                    break;
            }
        }
    }
}
