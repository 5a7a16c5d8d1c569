/*
 * Drives the battlefield registration panel. On init it fetches the instance and field configs
 * from the battle manager, wires the buttons, loads the map texture and runs ModeSelectInit.
 * ModeSelectInit works out, for each difficulty batch, its ticket and vital cost, whether the host
 * can enter it, and a default selection. selected_batch is shared with the battle manager's own
 * selected_batch and with the mode-select dialog, whose create and select callbacks read the
 * per-batch arrays filled here. Join passes a ping check and, on a weak connection, a confirm box
 * before DoRegishter sends the chosen batch. OnShow and RefreshRegisterState toggle Join and
 * Cancel from the registration state.
 */
using UnityEngine;


public class DlgBattle : DlgPanel
{
    public DlgButton ExchangeBtn;

    public DlgButton JoinBtn;

    public DlgButton CancelBtn;

    public DlgButton PrizeBtn;

    public UILabel WaitPlayerLabel;

    public UILabel WaitTimeLabel;

    public UILabel CostLabel;

    public UISprite CostItemSp;

    public DlgButton CostItemHoverBtn;

    public UISprite CostVitalSp;

    public UILabel CostTipLabel;

    public DlgButton HelpBtn;

    public UITexture MapTexture;

    public DlgButton ModeSelectBtn;

    public UILabel RewardAndCostRatio;

    /// <summary>
    /// Instance config looked up by BATTLE_INSTANCEID; supplies the ticket item (premise_item), the
    /// base vital need (min_vital_req) and the name shown in the low-network confirm box.
    /// </summary>
    DYNAMIC_INSTANCE_CONFIG mConfig;

    /// <summary>
    /// Field config looked up by BATTLE_ID; its batch_infos define the difficulty batches, each
    /// with a coef that scales costs and rewards and a minimum level.
    /// </summary>
    BATTLE_FIELD_CONFIG battle_config;

    //难度等级是否可用
    enum Condition
    {
        /// <summary>
        /// Per-batch result computed in ModeSelectInit; only FulFillVital and FulFillTick count as
        /// selectable, and the other two produce error notices when clicked.
        /// </summary>
        FulFillVital = 0,
        FulFillTick = 1,
        VitalNotEnough = 2,
        LevelNotEnough = 3,
    }

    /// <summary>
    /// This array and the three below are parallel and indexed by batch, sized from batch_infos;
    /// each is allocated only while null, so later ModeSelectInit calls reuse them.
    /// </summary>
    private Condition[] conditions;
    private BATTLE_FIELD_CONFIG.batch_info[] batchinfos;
    private bool[] isticket;
    private int[] ticketneednum;
    private int[] vitalneednum;

    private const int MAX_PLAYER_LEVEL = 200;

    /// <summary>
    /// The same path is used to load the texture in OnInit and to release it in OnClose, so both
    /// calls refer to the same asset.
    /// </summary>
    public string TexturePath = "Interface&Atlas&Textures&Texture_Map&16";

    /// <summary>
    /// -1 means no usable batch is selected; DoRegishter and ModeSelectHandler refuse with the
    /// level notice while it stays -1.
    /// </summary>
    private int selected_batch = -1;

    public override void OnInit()
    {
        base.OnInit();

        // Reset before ModeSelectInit, which sets it again only when it finds a usable batch or
        // reads back the manager's stored one.
        selected_batch = -1;

        // Both lookups fall back to null when there is no battle manager; ModeSelectInit then
        // returns early and batchinfos stays null, which later shows BATTLE_ERROR on join.
        mConfig = UEGlobal.GetBattleMan() == null ? null : UEGlobal.GetBattleMan().GetBattleInstanceConfig(UEBattleMan.BATTLE_INSTANCEID);

        battle_config = UEGlobal.GetBattleMan() == null ? null : UEGlobal.GetBattleMan().GetBattleFieldConfig(UEBattleMan.BATTLE_ID);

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
        if(ModeSelectBtn != null)
        {
            ModeSelectBtn.SetOnClickCallback(ModeSelectHandler);
        }

        //难度选择
        ModeSelectInit();

        // The texture is requested asynchronously; MapTextureLoaded assigns it whenever the asset
        // arrives.
        if (MapTexture != null)
        {
            //竞技配资的地图纹理以后有需要可以制作不同纹理，现在比较少没啥必要
            UEGlobal.GetUIAsset(TexturePath, MapTextureLoaded);
        }
    }


    /// <summary>
    /// Load callback for TexturePath; a null asset leaves the current texture as it is.
    /// </summary>
    void MapTextureLoaded(string str, object obj)
    {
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

        //如果管理器为空，则不显示
        UEBattleMan battleMan = UEGlobal.GetBattleMan();
        // Without a battle manager the registration state can't be read, so the panel closes
        // itself instead of showing.
        if (battleMan == null)
        {
            Close();
            return;
        }

        UEBattleMan.TeamPlatform_STATE battleState = battleMan.GetBattleState(UEBattleMan.BATTLE_INSTANCEID);

        // Join and Cancel are mutually exclusive: Join shows only while UnRegister, Cancel in
        // every other state.
        if (JoinBtn != null)
        {
            JoinBtn.Show(battleState == UEBattleMan.TeamPlatform_STATE.UnRegister);
        }

        if (CancelBtn != null)
        {
            CancelBtn.Show(battleState != UEBattleMan.TeamPlatform_STATE.UnRegister);
        }
    }

    /// <summary>
    /// Registration gate: CheckCanRegister must pass and the instance config must exist; then the
    /// ping state decides between a confirm box (MIDDLE_LOWER only) and registering at once.
    /// </summary>
    void JoinClickHandler()
    {
        //还没准备好的话确认
        if (UEGlobal.GetBattleMan() == null ||
            !UEGlobal.GetBattleMan().CheckCanRegister(UEBattleMan.BATTLE_INSTANCEID))
        {
            return;
        }

        if (UEGlobal.GetGame() == null || mConfig == null)
        {
            return;
        }

        UELocalInfo localInfo = UEGlobal.GetGame().LocalInfo;

        // If local info is missing the ping counts as GOOD, so no confirmation is asked.
        PING_STATE pingState = PING_STATE.GOOD;
        if (localInfo != null)
        {
            float pingTime = 0.0f;
            pingState = localInfo.GetPingPercent(ref pingTime);
        }
        if (pingState == PING_STATE.MIDDLE_LOWER)
        {
            UEGlobal.PopupMsgBox(
                DlgMsgBox.MB_STYLE.OK_CANCEL,
                UEGlobal.GetString("ARENA_LOW_NET"),
                mConfig.name,
                RegisterConfirm);
        }
        else
        {
            DoRegishter();
        }
    }
    /// <summary>
    /// Message-box callback; only OK continues to DoRegishter, any other button drops the request.
    /// </summary>
    private void RegisterConfirm(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            DoRegishter();
        }
    }

    /// <summary>
    /// Sends the stored selected_batch for the instance. A null batchinfos means ModeSelectInit
    /// never finished, and that is reported as a generic error.
    /// </summary>
    private void DoRegishter()
    {
        //尝试发送注册协议
        if (batchinfos == null)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("BATTLE_ERROR"), DlgTipMan.MessageType.ERROR);
            return;
        }
        // selected_batch stays -1 when no batch met its requirements, for example when every batch
        // is LevelNotEnough, hence the level notice.
        if (selected_batch < 0)
        {
            //等级不够
            UEGlobal.ShowNotify(UEGlobal.GetString("BATTLE_LEVEL_NOT_ENOUGH"), DlgTipMan.MessageType.ERROR);
            return;
        }
        if (UEGlobal.GetBattleMan() != null)
        {
            UEGlobal.GetBattleMan().DoRegister(UEBattleMan.BATTLE_INSTANCEID, selected_batch);
        }
    }

    void CancelClickHandler()
    {

        //判断战场状态，若已经注册了才可以请求取消
        if (UEGlobal.GetBattleMan() != null)
        {
            // MatchOk, Ready and AllReady refuse with a notice, UnRegister returns silently, and
            // any other state sends DoRegisterCancel.
            UEBattleMan.TeamPlatform_STATE battleState = UEGlobal.GetBattleMan().GetBattleState(UEBattleMan.BATTLE_INSTANCEID);
            if (battleState == UEBattleMan.TeamPlatform_STATE.MatchOk
                || battleState == UEBattleMan.TeamPlatform_STATE.Ready
                || battleState == UEBattleMan.TeamPlatform_STATE.AllReady)
            {
                //如果是准备倒计时不能取消匹配
                UEGlobal.ShowNotify(UEGlobal.GetString("TEAM_MATCH_CANCEL_ERRO"), DlgTipMan.MessageType.ERROR);
                return;
            }
            else if (battleState == UEBattleMan.TeamPlatform_STATE.UnRegister)
            {
                //如果还没注册
                return;
            }

            UEGlobal.GetBattleMan().DoRegisterCancel(UEBattleMan.BATTLE_INSTANCEID);
        }
    }

    /// <summary>
    /// Public so other code can resync the buttons after the registration state changes; same rule
    /// as OnShow, but with no manager it does nothing instead of closing.
    /// </summary>
    public void RefreshRegisterState()
    {
        if (UEGlobal.GetBattleMan() != null)
        {
            UEBattleMan.TeamPlatform_STATE battleState = UEGlobal.GetBattleMan().GetBattleState(UEBattleMan.BATTLE_INSTANCEID);

            if (JoinBtn != null)
            {
                JoinBtn.Show(battleState == UEBattleMan.TeamPlatform_STATE.UnRegister);
            }

            if (CancelBtn != null)
            {
                CancelBtn.Show(battleState != UEBattleMan.TeamPlatform_STATE.UnRegister);
            }
        }
    }

    void ExchangeClickHandler()
    {
        // The shop is chosen on DlgExchange, fetched separately after DlgExchangeMain opens, and
        // only if both dialogs are available.
        DlgExchangeMain exchangeMain = UEGlobal.GetUIMan().OpenDialog<DlgExchangeMain>();
        if (exchangeMain != null)
        {
            DlgExchange exchange = UEGlobal.GetUIMan().GetDialog<DlgExchange>();
            if (exchange != null)
            {
                //竞技场ID=7054
                exchange.SelectShop(7054);
            }
        }
    }

    void PrizeClickHandler()
    {
        // The award dialog builds its win and loss tables from the field config for BATTLE_ID.
        DlgBattleAward awards = UEGlobal.GetUIMan().OpenDialog<DlgBattleAward>();
        if (awards != null)
        {
            awards.SetInfo(UEBattleMan.BATTLE_ID);
        }
    }

    void HelpClickHandler()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgBattleInfo>();
    }

    void ShowHoverHandler()
    {
        // Shows the hover of the ticket item; nothing happens when the instance has no premise
        // item.
        if (mConfig != null && mConfig.premise_item != null)
        {
            UIUtility.ShowIvtrItemHover(
                (uint)mConfig.premise_item.id,
                DlgEquipHover.From.Other);
        }
    }

    public override void OnClose()
    {
        base.OnClose();
        if (MapTexture != null)
        {
            // The texture is detached from the widget before the asset is released.
            MapTexture.mainTexture = null;

            UEUITools.ReleaseAsset(TexturePath, MapTextureLoaded);
        }

    }

    /// <summary>
    /// Opens the mode-select dialog first, then fills it only while unregistered with a valid
    /// selected_batch; otherwise a notice is shown. After InitModelSelect, SelectModeCell replays a
    /// click on the current batch so it goes through ModeCellOnSelect and gets highlighted.
    /// </summary>
    private void ModeSelectHandler()
    {
        DlgBattleModeSelect modeselect = UIManager.Instance.OpenDialog<DlgBattleModeSelect>();
        UEBattleMan batMan = UEGlobal.GetBattleMan();
        if(batMan != null && batchinfos != null)
        {
            if(batMan.GetBattleState(UEBattleMan.BATTLE_ID) != UEBattleMan.TeamPlatform_STATE.UnRegister)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("BATTLE_ALREADY_REGISTER"), DlgTipMan.MessageType.ERROR);
            }
            else if(selected_batch < 0)
            {
                //等级不够
                UEGlobal.ShowNotify(UEGlobal.GetString("BATTLE_LEVEL_NOT_ENOUGH"), DlgTipMan.MessageType.ERROR);
            }
            else if(selected_batch >= batchinfos.Length)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("BATTLE_ERROR"), DlgTipMan.MessageType.ERROR);
            }
            else if(modeselect != null)
            {
                modeselect.InitModelSelect(
                    this,
                    ModeCellOnCreate,
                    ModeCellOnSelect
                    );

                if(selected_batch >= 0 && selected_batch < batchinfos.Length)
                {
                    modeselect.SelectModeCell(selected_batch);
                }
            }
        }
    }

    /// <summary>
    /// Fills the per-batch arrays and picks the default batch. Returns early, leaving batchinfos
    /// null, if either config, batch_infos, the host player or the host treasure is missing.
    /// </summary>
    private void ModeSelectInit()
    {
        if(mConfig == null || battle_config == null)
        {
            return;
        }
        if(battle_config.batch_infos == null)
        {
            return;
        }

        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
        if(hostPlayer == null || hostTreasure == null)
        {
            return;
        }

        if (conditions == null)
        {
            conditions = new Condition[battle_config.batch_infos.Length];
        }
        if (ticketneednum == null)
        {
            ticketneednum = new int[battle_config.batch_infos.Length];
        }
        if (vitalneednum == null)
        {
            vitalneednum = new int[battle_config.batch_infos.Length];
        }
        if(isticket == null)
        {
            isticket = new bool[battle_config.batch_infos.Length];
        }

        batchinfos = battle_config.batch_infos;

        // The host's ticket count is read once and compared against each batch's own need; it
        // stays 0 without a ticket item or pack set.
        int ticketnum = 0;
        if (mConfig.premise_item != null)
        {
            ticketnum = UEGlobal.GetHostPackSet() == null ? 0 : UEGlobal.GetHostPackSet().GetItemNum((uint)mConfig.premise_item.id, true);
        }

        for (int i = 0; i < batchinfos.Length; i++)
        {
            bool isticketenough = false;
            bool isvitalenough = false;
            bool islelvenough = false;

            // Ticket need is (int)(cost * coef), truncated: cost 2 with coef 1.5 gives 3, and cost
            // 3 with coef 1.25 gives 3.75, so 3. With 3 tickets the host can pay both batches with
            // tickets.
            if (mConfig.premise_item != null)
            {
                //获取此难度需要的门票数量
                ticketneednum[i] = (int)(mConfig.premise_item.cost * batchinfos[i].coef);
                //是否足够
                if (mConfig.premise_item.cost > 0)
                {
                    if (ticketnum >= ticketneednum[i])
                    {
                        isticket[i] = true;
                        isticketenough = true;
                    }
                    else
                    {
                        isticketenough = false;
                        isticket[i] = false;
                    }
                }
            }
            else
            {
                //如果需要的门票道具是null，则只需要体力
                isticket[i] = false;
                ticketneednum[i] = 0;
            }

            // Vital need truncates the same way: min_vital_req 10 with coef 1.5 gives 15, which
            // CurVital must reach or exceed.
            vitalneednum[i] = (int)(mConfig.min_vital_req * batchinfos[i].coef);
            //判断体力是否足够
            if (hostTreasure.CurVital >= vitalneednum[i])
            {
                isvitalenough = true;
            }

            if(hostPlayer.Level >= batchinfos[i].level)
            {
                islelvenough = true;
            }

            //是否可以进入
            if (!islelvenough)
            {
                // Priority: level comes first, so a batch the host is too low for is
                // LevelNotEnough even with enough tickets; tickets come next, and vital only when
                // tickets fall short.
                conditions[i] = Condition.LevelNotEnough;
            }
            else if(isticketenough)
                //如果门票足够，则不需要体力
            {
                conditions[i] = Condition.FulFillTick;
            }
            else if(isvitalenough)
            {
                conditions[i] = Condition.FulFillVital;
            }
            else
            {
                conditions[i] = Condition.VitalNotEnough;
            }
        }

        // Cleared so a selection from an earlier call doesn't carry over; the scan below sets it
        // only for a usable batch.
        selected_batch = -1;

        //判断选择默认是可选难度中最高的
        UEBattleMan battleman = UEGlobal.GetBattleMan();
        if (battleman != null)
        {
            // While unregistered a default is chosen and written back to the manager; once
            // registered, the manager's stored batch is shown instead, so the panel reflects what
            // was sent.
            if(battleman.GetBattleState(UEBattleMan.BATTLE_ID) == UEBattleMan.TeamPlatform_STATE.UnRegister)
            {
                // Scans from the last index down and stops at the first usable batch. For example,
                // conditions [FulFillVital, FulFillTick, LevelNotEnough] select index 1, shown
                // with its ticket need because isticket[1] is true.
                for (int i = conditions.Length - 1; i >= 0; i--)
                {
                    if (conditions[i] == Condition.FulFillVital || conditions[i] == Condition.FulFillTick)
                    {
                        selected_batch = i;
                        //找到可选的
                        if (isticket[i])
                        {
                            //需要门票
                            UpdateModeInfomation(
                                isticket[i],
                                ticketneednum[i],
                                batchinfos[i].coef,
                                i
                                );
                        }
                        else
                        {
                            //需要体力
                            UpdateModeInfomation(
                                isticket[i],
                                vitalneednum[i],
                                batchinfos[i].coef,
                                i
                                );
                        }
                        break;
                    }
                }
                //遍历了一遍所有的困难都没找到可用的，则显示最低的
                if (selected_batch == -1)
                {
                    // No usable batch: batch 0's cost is displayed only as information.
                    if (isticket[0])
                    {
                        //需要门票
                        UpdateModeInfomation(isticket[0],
                            ticketneednum[0],
                            batchinfos[0].coef,
                            0
                            );
                    }
                    else
                    {
                        //需要体力
                        UpdateModeInfomation(isticket[0],
                            vitalneednum[0],
                            batchinfos[0].coef,
                            0
                            );
                    }
                    // UpdateModeInfomation has just set selected_batch to 0, so it is put back to
                    // -1 to keep registration blocked.
                    selected_batch = -1;
                }

                // Stored on the manager so the registered branch below can restore the same batch
                // the next time this runs.
                battleman.selected_batch = selected_batch;
            }
            else
            {
                // Registered: the batch the manager kept from the earlier selection decides what
                // cost line is shown.
                selected_batch = battleman.selected_batch;

                if(selected_batch == -1)
                {
                    UpdateModeInfomation(
                        isticket[0],
                        ticketneednum[0],
                        batchinfos[0].coef,
                        0
                        );
                }
                else if(isticket[selected_batch])
                {
                    UpdateModeInfomation(
                        isticket[selected_batch],
                        ticketneednum[selected_batch],
                        batchinfos[selected_batch].coef,
                        selected_batch
                        );
                }
                else
                {
                    UpdateModeInfomation(
                        isticket[selected_batch],
                        vitalneednum[selected_batch],
                        batchinfos[selected_batch].coef,
                        selected_batch
                        );
                }
            }
        }
    }

    /// <summary>
    /// Create callback passed to DlgBattleModeSelect.InitModelSelect. It fills a cell with the
    /// ticket or vital need (chosen by isticket), the batch coef and its unlock level; a null cell
    /// or an index outside batchinfos leaves the cell untouched.
    /// </summary>
    private void ModeCellOnCreate(
        DlgBattleModeCell cell,
        int index
        )
    {
        if(cell == null || batchinfos == null)
        {
            return;
        }
        if(index < 0 || index >= batchinfos.Length)
        {
            return;
        }
        if(isticket[index])
        {
            cell.InitCellUI(
                isticket[index],
                ticketneednum[index],
                batchinfos[index].coef,
                batchinfos[index].level
                );
        }
        else
        {
            cell.InitCellUI(
                isticket[index],
                vitalneednum[index],
                batchinfos[index].coef,
                batchinfos[index].level
                );
        }
    }

    /// <summary>
    /// Select callback, reached through real cell clicks and through SimulateCellClick. It only
    /// acts while unregistered: a usable batch is highlighted, the other cells are cleared, the
    /// cost line is updated, and the index is stored in both selected_batch fields.
    /// </summary>
    private void ModeCellOnSelect(
        DlgBattleModeCell cell, 
        int index
        )
    {
        if(cell == null || batchinfos == null)
        {
            return;
        }
        if(index < 0 || index >= batchinfos.Length)
        {
            return;
        }
        UEBattleMan battlemana = UEGlobal.GetBattleMan();
        if(battlemana != null && battlemana.GetBattleState(UEBattleMan.BATTLE_ID) == UEBattleMan.TeamPlatform_STATE.UnRegister)
        {
            //没有报名的时候可以选择难度
            if(conditions[index] == Condition.FulFillTick
                || conditions[index] == Condition.FulFillVital)
            {
                // Cells turn off click-to-check, so the highlight is set explicitly here and only
                // for usable batches.
                cell.SetSelectEffect(true);
                DlgBattleModeSelect battleparent = cell.modeselect_parent;
                if(battleparent != null)
                {
                    battleparent.UnCheckOtherCellBut(index);
                }
                if(isticket[index])
                {
                    UpdateModeInfomation(
                        isticket[index],
                        ticketneednum[index],
                        batchinfos[index].coef,
                        index);
                }
                else
                {
                    UpdateModeInfomation(
                        isticket[index],
                        vitalneednum[index],
                        batchinfos[index].coef,
                        index);
                }

                selected_batch = index;
                battlemana.selected_batch = index;
            }
            else
            {
                // Unusable batches give a notice matching their condition, either level or vital.
                switch(conditions[index])
                {
                    case Condition.LevelNotEnough:
                        {
                            UEGlobal.ShowNotify(UEGlobal.GetString("BATTLE_LEVEL_NOT_ENOUGH"), DlgTipMan.MessageType.ERROR);
                        }
                        break;
                    case Condition.VitalNotEnough:
                        {
                            UEGlobal.ShowNotify(UEGlobal.GetString("BATTLE_VITAL_NOT_ENOUGH"), DlgTipMan.MessageType.ERROR);
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Public; rewrites the cost area. isusingticket picks the item text and icon or the vital
    /// ones, num is shown as given, and coef gets one decimal, so 1.5 shows as "1.5" and 2 as
    /// "2.0".
    /// </summary>
    public void UpdateModeInfomation(
        bool isusingticket,
        int num,
        float coef,
        int batchindex
        )
    {
        // Every call moves selected_batch, so a caller that only displays a batch without
        // selecting it has to reset it afterwards, as ModeSelectInit does when no batch is usable.
        selected_batch = batchindex;

        if(isusingticket)
        {
            if(CostTipLabel != null)
            {
                //提示消耗道具
                CostTipLabel.text = UEGlobal.GetString("BATTLE_COST_ITEM3");
            }

            if(CostLabel != null)
            {
                //消耗门票数量
                CostLabel.text = num.ToString();
            }
            if(CostVitalSp != null)
            {
                CostVitalSp.gameObject.SetActive(false);
            }
            if(CostItemSp != null)
            {
                CostItemSp.gameObject.SetActive(true);
            }
        }
        else
        {
            if(CostTipLabel != null)
            {
                CostTipLabel.text = UEGlobal.GetString("BATTLE_COST_VITAL3");
            }

            if(CostLabel != null)
            {
                CostLabel.text = num.ToString();
            }
            if(CostVitalSp != null)
            {
                CostVitalSp.gameObject.SetActive(true);
            }
            if(CostItemSp != null)
            {
                CostItemSp.gameObject.SetActive(false);
            }
        }

        if(RewardAndCostRatio != null)
        {
            RewardAndCostRatio.text = string.Format(UEGlobal.GetString("BATTLE_COEF2"), coef.ToString("0.0"));
        }
    }
}
