/*
 * Drives the panel for the team-platform battle instance FESTIVALBATDATA_ID. OnInit reads that
 * instance's config from the battle manager, wires the buttons and fills the cost area. OnShow and
 * RefreshRegisterState show either Join or Cancel depending on the registration state. Joining may
 * ask for confirmation when the ping is poor before calling DoRegishter, and cancelling is refused
 * once a match has been found. mConfig is read by the cost display, the join path and the item
 * hover, so OnInit must run before them. The map texture is loaded asynchronously on init and
 * released on close with the same path and callback.
 */
using UnityEngine;

public class DlgActivityFestivalBattle : DlgPanel
{
    /// <summary>
    /// Instance id passed to every battle manager call in this panel: config, state,
    /// CheckCanRegister, register and cancel.
    /// </summary>
    private const uint FESTIVALBATDATA_ID = 9103;
    /// <summary>
    /// Shop id that is selected in DlgExchange after the exchange dialog opens.
    /// </summary>
    private const int FESTIVALBATDATA_SHOP_EXC = 8472;
    /// <summary>
    /// Id handed to the award dialog's SetInfo.
    /// </summary>
    private const uint FESTIVALBATDATA_AWARD_ID = 9105;

    // 按钮
    public DlgButton ExchangeBtn;
    public DlgButton JoinBtn;
    public DlgButton CancelBtn;
    public DlgButton PrizeBtn;

    // 等待统计
    public UILabel WaitPlayerLabel;
    public UILabel WaitTimeLabel;

    // 消耗项
    public UILabel CostLabel;
    // 消耗的道具是
    public UISprite CostItemSp;
    public DlgButton CostItemHoverBtn;
    // 消耗的活力图标
    public UISprite CostVitalSp;
    public UILabel CostTipLabel;

    // 帮助按钮
    public DlgButton HelpBtn;

    // 地图
    public UITexture MapTexture;
    /// <summary>
    /// The same string is used to load the map texture in OnInit and to release it in OnClose, so
    /// both calls must get this exact value.
    /// </summary>
    public string TexturePath = "Interface&Atlas&Textures&Texture_Map&6";

    /// <summary>
    /// Fetched once in OnInit. It is null when the battle manager is missing or returns no config;
    /// then the cost text, joining and the item hover all do nothing.
    /// </summary>
    private DYNAMIC_INSTANCE_CONFIG mConfig;

    public override void OnInit()
    {
        base.OnInit();

        mConfig = UEGlobal.GetBattleMan() == null ? null : UEGlobal.GetBattleMan().GetBattleInstanceConfig(FESTIVALBATDATA_ID);
        if (ExchangeBtn != null)
        {
            ExchangeBtn.SetOnClickCallback(ExchangeClickHandler);
        }

        if (JoinBtn != null)
        {
            JoinBtn.SetOnClickCallback(JoinClickHandler);
        }

        if (CancelBtn != null)
        {
            CancelBtn.SetOnClickCallback(CancelClickHandler);
        }

        if (PrizeBtn != null)
        {
            PrizeBtn.SetOnClickCallback(PrizeClickHandler);
        }

        if (HelpBtn != null)
        {
            HelpBtn.SetOnClickCallback(HelpClickHandler);
        }

        if (CostItemHoverBtn != null)
        {
            CostItemHoverBtn.SetOnClickCallback(ShowHoverHandler);
        }
        // The premise item replaces the vital cost only when its cost is above 0 and the host pack
        // holds at least that many. With cost 2 and 3 owned the item is shown; with 1 owned,
        // min_vital_req is shown instead. This choice is made only here and is not re-evaluated in
        // OnShow.
        bool useItem = false;
        DATA_ESSENCE cost = null;
        if (mConfig != null && mConfig.premise_item != null)
        {
            // A missing pack set counts as zero items, which forces the vital cost.
            int num = UEGlobal.GetHostPackSet() == null ? 0 : UEGlobal.GetHostPackSet().GetItemNum((uint)mConfig.premise_item.id, true);
            if (mConfig.premise_item.cost > 0 && mConfig.premise_item.cost <= num)
            {
                useItem = true;
                DATA_TYPE type;
                cost = UEGlobal.GetDataMan().GetData((uint)mConfig.premise_item.id, ID_SPACE.ID_SPACE_ESSENCE, out type) as DATA_ESSENCE;
            }
        }

        if (CostLabel != null && mConfig != null)
        {
            if (!useItem)
            {
                CostLabel.text = mConfig.min_vital_req.ToString();
            }
            else
            {
                CostLabel.text = mConfig.premise_item.cost.ToString();
            }
        }

        if (CostVitalSp != null)
        {
            // The vital icon and the item icon follow useItem in opposite ways, so only one of
            // them is visible.
            CostVitalSp.gameObject.SetActive(!useItem);
        }

        if (CostItemSp != null)
        {
            CostItemSp.gameObject.SetActive(useItem);
            if (useItem && cost != null)
            {
                UEUITools.SetSpriteName(CostItemSp, UIUtility.GetIconName(cost.item_prop.icon_path), UEUITools.SpriteSetType.None);
            }
        }

        if (CostTipLabel != null)
        {
            // If useItem is true but the item data lookup returned null, the tip label keeps
            // whatever text it already had.
            if (!useItem)
            {
                CostTipLabel.text = UEGlobal.GetString("BATTLE_COST_VITAL");
            }
            else if (cost != null)
            {
                CostTipLabel.text = string.Format(UEGlobal.GetString("BATTLE_COST_ITEM"), cost.name);
            }
        }

        if (MapTexture != null)
        {
            // The asset arrives later through MapTextureLoaded, not on this call.
            UEGlobal.GetUIAsset(TexturePath, MapTextureLoaded);
        }
    }

    private void MapTextureLoaded(string str, object obj)
    {
        // A failed load leaves the current texture untouched.
        if (obj == null)
        {
            return;
        }
        if (MapTexture != null)
        {
            MapTexture.mainTexture = obj as Texture;
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        UEBattleMan battle = UEGlobal.GetBattleMan();
        // Without a battle manager the registration state cannot be read, so the panel closes
        // itself.
        if (battle == null)
        {
            Close();
            return;
        }
        UETeamPlatformBaseMan.TeamPlatform_STATE state = battle.GetBattleState(FESTIVALBATDATA_ID);
        if (JoinBtn != null)
        {
            // Join is visible only while unregistered and Cancel in every other state, so exactly
            // one of the two shows.
            JoinBtn.Show(state == UETeamPlatformBaseMan.TeamPlatform_STATE.UnRegister);
        }
        if (CancelBtn != null)
        {
            CancelBtn.Show(state != UETeamPlatformBaseMan.TeamPlatform_STATE.UnRegister);
        }
    }

    private void JoinClickHandler()
    {
        // All four conditions must hold; otherwise this handler does nothing and shows nothing
        // itself.
        if (UEGlobal.GetBattleMan() != null && UEGlobal.GetBattleMan().CheckCanRegister(FESTIVALBATDATA_ID)
            && UEGlobal.GetGame() != null && mConfig != null)
        {
            UELocalInfo local = UEGlobal.GetGame().LocalInfo;
            // Defaults to GOOD, so a missing local info registers directly without the network
            // prompt.
            PING_STATE pingState = PING_STATE.GOOD;
            if (local != null)
            {
                float pingParam = 0f;
                pingState = local.GetPingPercent(ref pingParam);
            }
            // Only MIDDLE_LOWER asks for confirmation, and RegisterConfirm registers only if OK is
            // pressed. Every other ping state registers at once.
            if (pingState == PING_STATE.MIDDLE_LOWER)
            {
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, UEGlobal.GetString("ARENA_LOW_NET"), mConfig.name,
                    RegisterConfirm, null, null, null, false, false, false);
                return;
            }
            else
            {
                DoRegishter();
                return;
            }
        }
    }

    private void RegisterConfirm(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            DoRegishter();
        }
    }

    private void DoRegishter()
    {
        if (UEGlobal.GetBattleMan() != null)
        {
            UEGlobal.GetBattleMan().DoRegister(FESTIVALBATDATA_ID, 0);
        }
    }

    private void CancelClickHandler()
    {
        if (UEGlobal.GetBattleMan() != null)
        {
            UETeamPlatformBaseMan.TeamPlatform_STATE state = UEGlobal.GetBattleMan().GetBattleState(FESTIVALBATDATA_ID);
            // Once a match is found or a ready state is reached, cancelling is refused with an
            // error notice.
            if (state == UETeamPlatformBaseMan.TeamPlatform_STATE.MatchOk
                || state == UETeamPlatformBaseMan.TeamPlatform_STATE.Ready
                || state == UETeamPlatformBaseMan.TeamPlatform_STATE.AllReady)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("TEAM_MATCH_CANCEL_ERRO"), DlgTipMan.MessageType.ERROR, false);
                return;
            }
            // Nothing to cancel while unregistered.
            if (state == UETeamPlatformBaseMan.TeamPlatform_STATE.UnRegister)
            {
                return;
            }
            UEGlobal.GetBattleMan().DoRegisterCancel(FESTIVALBATDATA_ID);
        }
    }

    /// <summary>
    /// Applies the same Join/Cancel rule as OnShow and is public, so it can be called from outside
    /// the panel. Unlike OnShow, it does not close the panel when the battle manager is missing.
    /// </summary>
    public void RefreshRegisterState()
    {
        if (UEGlobal.GetBattleMan() != null)
        {
            UETeamPlatformBaseMan.TeamPlatform_STATE state = UEGlobal.GetBattleMan().GetBattleState(FESTIVALBATDATA_ID);
            if (JoinBtn != null)
            {
                JoinBtn.Show(state == UETeamPlatformBaseMan.TeamPlatform_STATE.UnRegister);
            }
            if (CancelBtn != null)
            {
                CancelBtn.Show(state != UETeamPlatformBaseMan.TeamPlatform_STATE.UnRegister);
            }
        }
    }

    private void ExchangeClickHandler()
    {
        // 打开积分兑换商店

        DlgExchangeMain dlgEx = UEGlobal.GetUIMan().OpenDialog<DlgExchangeMain>();
        // DlgExchange is looked up only after DlgExchangeMain opened, and the festival shop is
        // then selected inside it.
        if (dlgEx != null)
        {
            DlgExchange dialog = UEGlobal.GetUIMan().GetDialog<DlgExchange>();
            if (dialog != null)
            {
                dialog.SelectShop(FESTIVALBATDATA_SHOP_EXC);
            }
        }
    }

    private void PrizeClickHandler()
    {
        // 打开灯阁大赛奖赏页面
        DlgActivityFestivalBattleAward dlg = UEGlobal.GetUIMan().OpenDialog<DlgActivityFestivalBattleAward>();
        // The award id is passed to the newly opened dialog straight away.
        if (dlg != null)
        {
            dlg.SetInfo(FESTIVALBATDATA_AWARD_ID);
        }
    }

    private void HelpClickHandler()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgActivityFestivalBattleHelp>();
    }

    private void ShowHoverHandler()
    {
        // Requires a configured premise item. The hover still opens when the vital cost is the one
        // displayed.
        if (mConfig != null && mConfig.premise_item != null)
            UIUtility.ShowIvtrItemHover((uint)mConfig.premise_item.id, DlgEquipHover.From.Other);
    }

    public override void OnClose()
    {
        base.OnClose();

        // The texture reference is cleared before the asset is released with the same path and
        // callback used to load it.
        if (MapTexture != null)
        {
            MapTexture.mainTexture = null;
            UEUITools.ReleaseAsset(TexturePath, MapTextureLoaded, true);
        }
    }
}
