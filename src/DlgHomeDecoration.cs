/*
 * Drives the home decoration panel. OnInit wires its buttons, then Refresh reads the furniture
 * currently selected in the cell manager, loads its FURNITURE_CONFIG into mConfig, and shows the
 * matching bought, buy, compose or upgrade nodes with red or green cost labels. Tick calls Refresh
 * once per mCounter period. While a compose animation started by PlayComposeAnim is running, Tick
 * instead plays one UI effect and refreshes when the compose counter fills. The side buttons
 * toggle sibling dialogs and their highlights, and the action buttons forward to UEHomeCellMan.
 * Closing runs SpecialClose, which restores the game camera and player, releases preview furniture
 * and calls UEC2SCmd.EndDecoration.
 */
using com.u3d.bases.localization;
using com.u3d.bases.display;
using com.u3d.bases.debug;
using com.calsania.csprotobuf;
using com.u3d.bases.item;

public class DlgHomeDecoration : DlgPanel
{
    /// <summary>
    /// Check box that mirrors the home camera state; switchCameraBtnOnclick sets it to checked
    /// whenever the camera is not in 3D state.
    /// </summary>
    public DlgCheckBox switchCameraBtn;
    public DlgButton SpecCloseBtn;

    public DlgButton livableBtn;
    public UnityEngine.GameObject livableBtnHighLight;
    public DlgButton storeBtn;
    public UnityEngine.GameObject storeBtnHighLight;
    public DlgButton shopBtn;
    public UnityEngine.GameObject shopBtnHighLight;
    public DlgButton MaidBtn;
    public UnityEngine.GameObject MaidBtnHighLight;
    public DlgButton ShoppingCartBtn;
    public UnityEngine.GameObject ShoppingCartBtnHighLight;
    /// <summary>
    /// Every highlight that HideAllHightLightObj clears together; it must be assigned before OnInit
    /// runs, because that loop reads its Length.
    /// </summary>
    public UnityEngine.GameObject[] HighLightObjects;

    public DlgButton RotateBtn;
    public DlgButton DeleteBtn;

    public UnityEngine.GameObject NormalNode;
    public UILabel tryNumLabel;
    
    public DlgButton infoButton;
    public UILabel selectedFurnitureLabel;
	public UILabel state_haveBuy_Label;
	public UILabel state_needBuy_Label;
	public UILabel state_needCompose_Label;
    public UILabel FurnitureLivableLabel;

    public UnityEngine.GameObject CoinBuyNode;
    public DlgInventoryItem CoinItem;
    public DlgButton CoinItemBtn;
    public UISprite CashSprite;
    public UILabel priceLabel;
    public DlgButton AddLinkBtn;
    public DlgButton BuyBtn;
    public UnityEngine.GameObject CashComplementTip;

    public UnityEngine.GameObject ComposeAndUpgradeNode;
    public DlgGridView mGridView;
    public UISprite composeIcon;
    public UnityEngine.GameObject ComposeNode;
    public DlgButton ComposeBtn;
    public UILabel CostNumLabel;
    public UnityEngine.GameObject UpgradeNode;
    public DlgButton UpgradeBtn;

    public UnityEngine.GameObject ForbidInHouseNode;
    public UnityEngine.GameObject FuctionAddVital;

    /// <summary>
    /// Link operation that AddLinkBtnOnclick runs for buy_type 0 or 2.
    /// </summary>
    public int linkId = 187;
    /// <summary>
    /// Drives the periodic Refresh in Tick while no compose animation is running; OnInit replaces
    /// it and sets its period to 1000.
    /// </summary>
    private UECounter mCounter = new UECounter();
    //动画部分
    public int TweenID = 2;
    /// <summary>
    /// Config of the selected furniture, set by Refresh; the grid callbacks, GetMixtureNum and
    /// AddLinkBtnOnclick read it. When nothing is selected, Refresh returns without clearing it, so
    /// they still see the last loaded config.
    /// </summary>
    private FURNITURE_CONFIG mConfig = null;
    /// <summary>
    /// True from PlayComposeAnim until mComposeCounter fills in Tick; while it is set, the periodic
    /// refresh is paused.
    /// </summary>
    private bool isComposeAnimation = false;
    /// <summary>
    /// Makes PlayEffect fire at most once per compose animation; PlayComposeAnim clears it again.
    /// </summary>
    private bool playEffectOnce = false;
    public UnityEngine.Transform EffectNode;
    private UECounter mEffectCounter = new UECounter();
    public string EffectPath = "Effect&UI&Prefabs&UI_DianJin_Jin_BaoGuang";
    /// <summary>
    /// Period for mEffectCounter, copied only in OnInit, so a later change has no effect until the
    /// panel is initialised again.
    /// </summary>
    public int effectTime = 800;
    private UECounter mComposeCounter = new UECounter();
    /// <summary>
    /// Period for mComposeCounter, also copied only in OnInit. With the defaults, the effect plays
    /// at 800 into the animation and the panel refreshes at 3000; if this were smaller than
    /// effectTime, the animation would end before the effect counter filled and no effect would
    /// play.
    /// </summary>
    public int ComposeTime = 3000;

    /// <summary>
    /// Builds fresh counters, wires each button that is assigned, sets CoinItem to item 2523, and
    /// rewinds the tween before the first Refresh. A null button is simply left unwired.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
        
        mCounter = new UECounter();
        mCounter.period = 1000;
        mCounter.Reset(true);

        mEffectCounter = new UECounter();
        mEffectCounter.period = (uint)effectTime;
        mEffectCounter.Reset(false);

        mComposeCounter = new UECounter();
        mComposeCounter.period = (uint)ComposeTime;
        mComposeCounter.Reset(false);

        if (livableBtn != null)
        {
            livableBtn.SetOnClickCallback(livableBtnOnclick);
        }
        if (storeBtn != null)
        {
            storeBtn.SetOnClickCallback(StoreBtnOnclick);
        }
        if ( shopBtn != null )
        {
            shopBtn.SetOnClickCallback(ShopBtnOnclick);
        }
        if (RotateBtn != null)
        {
            RotateBtn.SetOnClickCallback(RotateBtnOnclick);
        }
        if (MaidBtn != null)
        {
            MaidBtn.SetOnClickCallback(MaidBtnOnclick);
        }
        if (ShoppingCartBtn != null)
        {
            ShoppingCartBtn.SetOnClickCallback(ShoppingCartBtnOnclick);
        }
        if (DeleteBtn != null)
        {
            DeleteBtn.SetOnClickCallback(DeleteBtnOnclick);
        }
        if (switchCameraBtn != null)
        {
            switchCameraBtn.SetOnClickCallback(switchCameraBtnOnclick);
        }
        if (SpecCloseBtn != null)
        {
            SpecCloseBtn.SetOnClickCallback(SpecCloseBtnOnclick);
        }
		if (BuyBtn != null)
        {
            BuyBtn.SetOnClickCallback(BuyBtnOnclick);
        }
        if (AddLinkBtn != null)
        {
            AddLinkBtn.SetOnClickCallback(AddLinkBtnOnclick);
        }
        if (infoButton != null)
        {
            infoButton.SetOnClickCallback(InfoBtnOnclick);
        }
        if (ComposeBtn != null)
        {
            ComposeBtn.SetOnClickCallback(ComposeBtnOnclick);
        }
        if (CoinItem != null)
        {
            CoinItem.SetItem(2523u);
        }
        if (CoinItemBtn != null)
        {
            CoinItemBtn.SetOnClickCallback(CoinItemBtnOnclick);
        }
        if (UpgradeBtn != null)
        {
            UpgradeBtn.SetOnClickCallback(UpgradeBtnOnclick);
        }

        // Starts with no highlight lit and no compose animation, so the first Refresh below runs
        // on the normal path.
        HideAllHightLightObj();
        isComposeAnimation = false;
        playEffectOnce = false;
        UEUITools.ResetTween(this, TweenID, true);
        Refresh();
    }

    /// <summary>
    /// Lets callers see whether the compose sequence is still running; Tick clears the flag once
    /// mComposeCounter fills.
    /// </summary>
    public bool IsComposeAnimation()
    {
        return isComposeAnimation;
    }

    /// <summary>
    /// Starts the compose sequence by restarting both counters, re-arming the effect and rewinding
    /// the tween before playing it; Tick drives everything after that. Calling this mid-animation
    /// restarts the timing.
    /// </summary>
    public void PlayComposeAnim()
    {
        mEffectCounter.Reset(false);
        mComposeCounter.Reset(false);
        playEffectOnce = false;
        UEUITools.ResetTween(this, TweenID, true);
        isComposeAnimation = true;
        UEUITools.PlayTween(gameObject, TweenID);
    }
    
    //初始化grid cell
    private void OnInitGridCell(DlgGridCell cell, int cellIndex)
    {
        // Grid init callback: a cell that is a DlgHomeComposeCell receives the current mConfig and
        // its index, and any other cell type is left as it is.
        DlgHomeComposeCell gi = cell as DlgHomeComposeCell;
        if (gi != null)
        {
            gi.Init(mConfig, cellIndex);
        }
    }

    //点击grid cell
    private void OnSelectGridCell(DlgGridCell cell, int cellIndex)
    {
        // Ignores a click whose index lies outside mixture or whose mixture entry is negative.
        // This check also applies on the upgrade path, even though the item id there comes from
        // the upgrade cost list.
        if (mConfig == null || mConfig.mixture == null || mConfig.mixture.Length <= cellIndex || mConfig.mixture[cellIndex] < 0)
        {
            return;
        }
        uint itemId = 0;
        UEHomeFunitureUpgradeMan FurnitureUpgradeMan = UEGlobal.GetHomeFunitureUpgradeMan();
        if (FurnitureUpgradeMan != null)
        {
            // For upgradable furniture, the hovered item is the cost entry at this index, which
            // matches the cell count Refresh takes from cost.Length; otherwise it is the mixture
            // entry. If the upgrade manager is missing, itemId stays 0 and is passed on as it is.
            if (FurnitureUpgradeMan.CanUpgradeBase(mConfig.id))
            {
                FURNITURE_UPGRADE_CONFIG.UpgradeConfig.FurnitureCost cost = FurnitureUpgradeMan.GetUpgradeCost(mConfig.id);
                itemId = cost.cost[cellIndex].tid;
            }
            else
            {
                itemId = (uint)mConfig.mixture[cellIndex];
            }
        }
        UIUtility.ShowIvtrItemHover(itemId, DlgEquipHover.From.Other);
    }

    /// <summary>
    /// Spawns the effect prefab under EffectNode; Tick calls this once per compose animation.
    /// </summary>
    public void PlayEffect()
    {
        UEGlobal.AddUIEffect(EffectPath, EffectNode);
    }

    protected override void Tick()
    {
        base.Tick();

        // While the compose animation runs, the periodic refresh is suspended, so the panel keeps
        // its old state until the animation finishes.
        if (isComposeAnimation)
        {
            // The effect counter stops advancing once the effect has played; with effectTime 800,
            // the effect fires once, at 800 into the animation.
            if (!playEffectOnce && mEffectCounter != null)
            {
                mEffectCounter.IncCounter(UEGlobal.GetRealTickTime());
                if (mEffectCounter.IsFull())
                {
                    playEffectOnce = true;
                    PlayEffect();
                    mEffectCounter.Reset(false);
                }
            }

            if ( mComposeCounter != null )
            {
                mComposeCounter.IncCounter(UEGlobal.GetRealTickTime());
                // When the compose time is reached, the tween is rewound and Refresh shows the
                // furniture's new state; clearing the flag hands control back to the periodic
                // refresh.
                if (mComposeCounter.IsFull())
                {
                    //资源替换动画部分
                    UEUITools.ResetTween(this, TweenID, true);
                    Refresh();
                    isComposeAnimation = false;    
                    mComposeCounter.Reset(false);
                }
            }
        }
        else
        {
            if (mCounter != null)
            {
                mCounter.IncCounter(UEGlobal.GetRealTickTime());

                // With period 1000, the panel re-reads manager state each time 1000 of real tick
                // time has accumulated.
                if (mCounter.IsFull())
                {
                    Refresh();
                    mCounter.Reset(false);
                }
            }
        }
    }    
    
    /// <summary>
    /// Rebuilds the panel from manager state. It does nothing unless the cell, homeland, furniture
    /// and upgrade managers all exist and a current house XML is loaded.
    /// </summary>
    public void Refresh()
    {
        UEHomeLandMan HomeManager = UEGlobal.GetHomelandMan();
        UEHomeCellMan CellMan = UEGlobal.GetHomeCellMan();
        UEHomeFurnitureMan FurnitureMan = UEGlobal.GetFurnitureMan();
        UEHomeFunitureUpgradeMan FurnitureUpgradeMan = UEGlobal.GetHomeFunitureUpgradeMan();
        if (CellMan == null || HomeManager == null || FurnitureMan == null || HomeManager.GetCurrentHouseXML() == null || FurnitureUpgradeMan == null)
        {
            return;
        }

        if (tryNumLabel != null)
        {
            // Shows the preview furniture count that the furniture manager reports.
            tryNumLabel.text = string.Format(UEGlobal.GetString("HOME_DECORATION_TRYING_NUM"),FurnitureMan.GetmPreviewHomeFurnitureDicNum());
        }

        UEHomeFurnitureObjBase tmpHomeFurniture = CellMan.GetCurrentSelectFurnitureForUI();
        if (tmpHomeFurniture == null)
        {
            // The hide branch runs only when these five nodes are all assigned; the method returns
            // either way when nothing is selected.
            if (NormalNode != null && ComposeAndUpgradeNode != null 
                && CoinBuyNode != null && ForbidInHouseNode != null 
                && UpgradeNode != null)
            {
                NormalNode.SetActive(false);
                CoinBuyNode.SetActive(false);
                ForbidInHouseNode.SetActive(false);
                FuctionAddVital.SetActive(false);

                ComposeAndUpgradeNode.SetActive(false);
                ComposeNode.SetActive(false);
                UpgradeNode.SetActive(false);
            }
            return;
        }
        uint fid = tmpHomeFurniture.TID;
        DataMan dataMan = UEGlobal.GetDataMan();
        if (dataMan == null)
        {
            return;
        }
        DATA_TYPE dret;
        // The config is looked up by the selected object's TID; a result that is not a
        // FURNITURE_CONFIG becomes null through the 'as' cast and stops the refresh here.
        mConfig = dataMan.GetData(fid, ID_SPACE.ID_SPACE_CONFIG, out dret) as FURNITURE_CONFIG;

        if (mConfig == null)
        {
            return;
        }

        if (RotateBtn != null)
        {
            // Rotation is offered only for furniture that is not single-fixed, and only when the
            // cell manager's selected id is above 0.
            RotateBtn.Show(!tmpHomeFurniture.isSingleFixed() && CellMan.CurrrentSelectFurnitureId> 0);
        }
        // bCanUpgrade decides both which node is shown and how the grid is filled further down.
        bool bCanUpgrade = FurnitureUpgradeMan.CanUpgradeBase(mConfig.id);
        if (state_haveBuy_Label != null && state_needBuy_Label != null && state_needCompose_Label != null
            && CoinBuyNode != null && ComposeAndUpgradeNode != null
            && UpgradeNode != null)
        {
            // Bought furniture shows only the have-bought label. Unbought furniture shows the
            // upgrade node if it can be upgraded; otherwise it shows the compose node for buy_type
            // 3, or the coin-buy node for buy_type 0, 1 or 2. A buy_type outside 0 to 3 leaves
            // both of those nodes hidden.
            if (tmpHomeFurniture.isBuy)
            {
                state_haveBuy_Label.gameObject.SetActive(true);
                state_needBuy_Label.gameObject.SetActive(false);
                state_needCompose_Label.gameObject.SetActive(false);
                ComposeAndUpgradeNode.SetActive(false);
                ComposeNode.SetActive(false);
                CoinBuyNode.SetActive(false);
                UpgradeNode.SetActive(false);
            }
            else
            {
                state_haveBuy_Label.gameObject.SetActive(false);
                state_needBuy_Label.gameObject.SetActive(false);
                state_needCompose_Label.gameObject.SetActive(false);
                if (bCanUpgrade)
                {
                    ComposeAndUpgradeNode.SetActive(true);
                    ComposeNode.SetActive(false);
                    UpgradeNode.SetActive(true);
                    CoinBuyNode.SetActive(false);
                }
                else
                {
                    ComposeAndUpgradeNode.SetActive(true);
                    UpgradeNode.SetActive(false);
                    ComposeNode.SetActive(mConfig.buy_type == 3);
                    CoinBuyNode.SetActive(mConfig.buy_type == 0 || mConfig.buy_type == 1 || mConfig.buy_type == 2);
                    if (mConfig.buy_type == 3)
                    {
                        state_needBuy_Label.gameObject.SetActive(false);
                        state_needCompose_Label.gameObject.SetActive(true);
                    }
                    else
                    {
                        state_needBuy_Label.gameObject.SetActive(true);
                        state_needCompose_Label.gameObject.SetActive(false);
                    }
                }
            }
        }
        if (ForbidInHouseNode != null)
        {
            ForbidInHouseNode.SetActive(!CellMan.CanPutFurnitureInCurrentHouseForUI());
        }

        if (FuctionAddVital != null)
        {
            FuctionAddVital.SetActive(mConfig.furniture_interact_event == 1);
        }
        
        // This block runs after the state branch and overrides its choice for
        // state_needCompose_Label. The label shows whenever need_livable is above 0, even for
        // bought furniture, and is hidden at 0 even for buy_type 3. For example, need_livable 50
        // against a host livable of 40 shows it in red.
        if (state_needCompose_Label != null)
        {
            state_needCompose_Label.text = string.Format(UEGlobal.GetString("HOME_DECORATION_NEED_LIVABLE"), mConfig.need_livable);
            state_needCompose_Label.color = HomeManager.GetHostHomeLivable() < mConfig.need_livable ? UnityEngine.Color.red : UnityEngine.Color.green;
            state_needCompose_Label.gameObject.SetActive(mConfig.need_livable > 0);
        }
        
        if ( composeIcon != null )
        {
            UEUITools.SetSpriteName(composeIcon,UIUtility.GetIconName(mConfig.icon_id));
        }

        // Count of item 2523 in the host pack, used to colour the price and the compose cost. It
        // stays 0 when the pack set is missing, which colours any positive coin price red.
        int gameCoins = 0;
        if ( UEGlobal.GetHostPackSet() != null )
        {
            gameCoins = UEGlobal.GetHostPackSet().GetItemNum(2523u, true);
        }
       
        if ( NormalNode != null )
        {
            NormalNode.SetActive(true);
        }

        if ( selectedFurnitureLabel != null )
        {
            selectedFurnitureLabel.text = mConfig.name;
        }

        if ( FurnitureLivableLabel != null )
        {
            FurnitureLivableLabel.text = string.Format(UEGlobal.GetString("HOME_DECORATION_LIVABLE"), mConfig.livable_value);
        }

        // The price display needs all four widgets and the host treasure; if any is missing, the
        // price label is left untouched.
        if (CashSprite != null && CashComplementTip != null  && CoinItem != null && priceLabel != null)
        {
            UEHostTreasure ht = UEGlobal.GetHostTreasure();
            if (ht != null)
            {
                priceLabel.text = mConfig.price.ToString();

                // buy_type 0 compares the count of item 2523 with the price.
                if (mConfig.buy_type == 0)
                {
                    CoinItem.gameObject.SetActive(true);
                    CashSprite.gameObject.SetActive(false);
                    CashComplementTip.gameObject.SetActive(false);
                    priceLabel.color = gameCoins < mConfig.price ? UnityEngine.Color.red : UnityEngine.Color.green;
                }
                else if (mConfig.buy_type == 1)
                {
                    // buy_type 1 asks the host treasure, through CheckCash, whether the full price
                    // is covered; a only receives the ref output and is not read afterwards.
                    CoinItem.gameObject.SetActive(false);
                    CashSprite.gameObject.SetActive(true);
                    CashComplementTip.gameObject.SetActive(false);
                    long a = 0;
                    bool bEnoughCash = ht.CheckCash((long)mConfig.price, ref a, false,false);
                    priceLabel.color = bEnoughCash ? UnityEngine.Color.green : UnityEngine.Color.red;
                }
                else if (mConfig.buy_type == 2)
                {
                    // buy_type 2 spends item 2523 first and checks cash only for the shortfall. A
                    // price of 500 with 300 coins checks cash for 200, while 500 coins or more
                    // counts as enough without any cash check.
                    CoinItem.gameObject.SetActive(true);
                    CashSprite.gameObject.SetActive(false);
                    CashComplementTip.gameObject.SetActive(true);
                    long a = 0;
                    bool bEnoughCash = false;
                    if (mConfig.price <= gameCoins)
                    {
                        bEnoughCash = true;
                    }
                    else
                    {
                        bEnoughCash = ht.CheckCash((long)(mConfig.price - gameCoins), ref a, false,false);
                    }
                    priceLabel.color = bEnoughCash ? UnityEngine.Color.green : UnityEngine.Color.red;
                }
            }
        }

        // For upgradable furniture, the cell count is the length of the upgrade cost list, or 0 if
        // the list or its cost array is missing; otherwise it is the number of positive mixture
        // entries. Init and UpdateView run on every Refresh.
        if (mGridView != null)
        {
            int cellCount = 0;
            if (bCanUpgrade)
            {
                if (FurnitureUpgradeMan.GetUpgradeCost(mConfig.id) != null && FurnitureUpgradeMan.GetUpgradeCost(mConfig.id).cost != null)
                {
                    cellCount = FurnitureUpgradeMan.GetUpgradeCost(mConfig.id).cost.Length;
                }
            }
            else
            {
                cellCount = GetMixtureNum();
            }
            mGridView.Init(cellCount, OnInitGridCell, OnSelectGridCell);
            mGridView.UpdateView();
        }

        if (CostNumLabel != null)
        {
            // Shows mixture_price as the compose cost, in red when the count of item 2523 is below
            // it.
            CostNumLabel.text = mConfig.mixture_price.ToString();
            CostNumLabel.color = gameCoins < mConfig.mixture_price ? UnityEngine.Color.red : UnityEngine.Color.green;
        }
    }

    //图纸
    private int GetMixtureNum()
    {
        // Counts mixture entries above 0, skipping zero and negative ones; for mixture {101, 0,
        // 205} it returns 2. It expects mConfig and its mixture array to be non-null.
        int count = 0;
        for (int i = 0; i < mConfig.mixture.Length; i++)
        {
            if (mConfig.mixture[i] > 0)
            {
                count++;
            }
        }
        return count;
    }

    //家具说明
    public void InfoBtnOnclick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgFurnitureExplain>();
    }

    //家具合成
    public void ComposeBtnOnclick()
    {
        // Composing goes through the cell manager and happens only if CanCurrentFurinitureCompose,
        // called with true, passes.
        UEHomeCellMan CellMan = UEGlobal.GetHomeCellMan();
        if (CellMan != null)
        {
            if (CellMan.CanCurrentFurinitureCompose(true))
            {
                CellMan.OnComposeCurrentFuriniture();
            }
        }
    }

    //家具升级
    public void UpgradeBtnOnclick()
    {
        // No check is made here before upgrading; the cell manager acts on the current furniture.
        UEHomeCellMan CellMan = UEGlobal.GetHomeCellMan();
        if (CellMan != null)
        {
            CellMan.OnUpgradeCurrentFuriniture();
        }
    }

    //弹出铜钱或礼金获得方式
    public void AddLinkBtnOnclick()
    {
        // Does nothing until Refresh has loaded mConfig. buy_type 1 opens the charge dialog on its
        // CHARGE tab, 0 and 2 run link operation linkId (187 by default), and buy_type 3 or any
        // other value does nothing.
        if (mConfig != null)
        {
            if (mConfig.buy_type == 1)
            {
                DlgChargeMain dlg = UEGlobal.GetUIMan().OpenDialog<DlgChargeMain>();
                if (dlg != null)
                {
                    dlg.ClickTab(DlgChargeMain.ChargeTab.CHARGE);
                }
            }
            else if (mConfig.buy_type == 0 || mConfig.buy_type == 2)
            {
                if (UEGlobal.GetLinkOperateMan() != null)
                {
                    UEGlobal.GetLinkOperateMan().LinkOperate(linkId, string.Empty);
                }
            }
        }
    }

    //购买家具
    public void BuyBtnOnclick()
    {
        // Buying the selected furniture is handed to the cell manager; the panel shows the result
        // on a later Refresh.
        UEHomeCellMan CellMan = UEGlobal.GetHomeCellMan();
        if ( CellMan != null)
        {
            CellMan.OnBuyCurrentFuriniture();
        }
    }

    //删除家具
    public void DeleteBtnOnclick()
    {
        UEHomeCellMan CellMan = UEGlobal.GetHomeCellMan();
        if (CellMan != null)
        {
            CellMan.OnDeleteFuriniture();
        }
    }

    //退出界面
    public void SpecCloseBtnOnclick()
    {
        // Asks for confirmation only when preview furniture exists, because SpecialClose releases
        // it on closing; with none, the panel closes at once.
        if (UEGlobal.GetFurnitureMan() != null && UEGlobal.GetFurnitureMan().GetmPreviewHomeFurnitureDicNum() > 0)
        {
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, UEGlobal.GetString("HOME_DECORATION_QUIT_TIP"), string.Empty, CallbackClose, null, null, null, false,false,false);
        }
        else
        {
            Close();
        }
    }

    //退出回调
    public void CallbackClose(DlgMsgBox.MB_BUTTON btn, object uiDataDungeon = null, object info2 = null, object info3 = null)
    {
        // Only the OK button closes the panel; any other answer leaves it open.
        if (btn == DlgMsgBox.MB_BUTTON.OK)
        {
           Close();
        }
    }

    //隐藏全部按钮的高亮状态
    private void HideAllHightLightObj()
    {
        // Clears every highlight in HighLightObjects and skips null slots; each tab button calls
        // this before lighting its own highlight.
        for (int i = 0; i < HighLightObjects.Length; i++)
        {
            if (HighLightObjects[i] != null)
            {
                HighLightObjects[i].SetActive(false);
            }
        }
    }

    //侍女按钮点击
    public void MaidBtnOnclick()
    {
        // Each tab button follows one toggle pattern. It closes the other side dialogs; then, if
        // its own dialog is open, it closes it and clears its highlight, or else it opens the
        // dialog, clears all highlights and lights its own.
        UEGlobal.GetUIMan().CloseDialog<DlgHomeFurnitureStore>();
        UEGlobal.GetUIMan().CloseDialog<DlgHomeFurnitureShop>();
        UEGlobal.GetUIMan().CloseDialog<DlgHomePoint>();

        DlgMaidMain dlgMaid = UEGlobal.GetUIMan().GetDialog<DlgMaidMain>();
        if (dlgMaid != null)
        {
            dlgMaid.Close();
            if (MaidBtnHighLight != null)
            {
                MaidBtnHighLight.SetActive(false);
            }
        }
        else
        {
            UEGlobal.GetUIMan().OpenDialog<DlgMaidMain>();
            HideAllHightLightObj();
            if (MaidBtnHighLight != null)
            {
                MaidBtnHighLight.SetActive(true);
            }
        }
    }

    //开启激情面板
    public void livableBtnOnclick()
    {
        // Toggles DlgHomePoint in the same way, after closing the store and shop dialogs.
        UEGlobal.GetUIMan().CloseDialog<DlgHomeFurnitureStore>();
        UEGlobal.GetUIMan().CloseDialog<DlgHomeFurnitureShop>();
        DlgHomePoint dlg = UEGlobal.GetUIMan().GetDialog<DlgHomePoint>();
        if (dlg != null)
        {
            dlg.Close();
            if (livableBtnHighLight != null)
            {
                livableBtnHighLight.SetActive(false);
            }
        }
        else
        {
            UEGlobal.GetUIMan().OpenDialog<DlgHomePoint>();
            HideAllHightLightObj();
            if (livableBtnHighLight != null)
            {
                livableBtnHighLight.SetActive(true);
            }
        }
    }

    //购物车按钮点击
    public void ShoppingCartBtnOnclick()
    {
        // Closes the store, shop and point dialogs even when the cart is then refused.
        UEGlobal.GetUIMan().CloseDialog<DlgHomeFurnitureStore>();
        UEGlobal.GetUIMan().CloseDialog<DlgHomeFurnitureShop>();
        UEGlobal.GetUIMan().CloseDialog<DlgHomePoint>();
       
        DlgShoppingCartMain dlgShoppingCart = UEGlobal.GetUIMan().GetDialog<DlgShoppingCartMain>();
        if (dlgShoppingCart != null)
        {
            dlgShoppingCart.Close();
            if (ShoppingCartBtnHighLight != null)
            {
                ShoppingCartBtnHighLight.SetActive(false);
            }
        }
        else
        {
            UEHomeFurnitureMan fman = UEGlobal.GetFurnitureMan();
            if ( fman != null)
            {
                // With no preview furniture, the cart stays closed, an error notice is shown and
                // the highlights are left as they are; if the furniture manager is missing,
                // nothing opens either.
                if (fman.GetmPreviewHomeFurnitureDicNum() == 0)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("HOME_DECORATION_SHOPPINGCART_EMPTY"), DlgTipMan.MessageType.ERROR);
                    return;
                }

                UEGlobal.GetUIMan().OpenDialog<DlgShoppingCartMain>();
                HideAllHightLightObj();
                if (ShoppingCartBtnHighLight != null)
                {
                    ShoppingCartBtnHighLight.SetActive(true);
                }
            }
        }
    }

    //家具仓库按钮点击
    public void StoreBtnOnclick()
    {
        // The store and shop dialogs get an Init call after OpenDialog, which the other tabs do
        // not make.
        UEGlobal.GetUIMan().CloseDialog<DlgHomeFurnitureShop>();
        UEGlobal.GetUIMan().CloseDialog<DlgHomePoint>();

        DlgHomeFurnitureStore dlgStore = UEGlobal.GetUIMan().GetDialog<DlgHomeFurnitureStore>();
        if (dlgStore != null)
        {
            dlgStore.Close();
            if (storeBtnHighLight != null)
            {
                storeBtnHighLight.SetActive(false);
            }
        }
        else
        {
            dlgStore = UEGlobal.GetUIMan().OpenDialog<DlgHomeFurnitureStore>();
            if (dlgStore != null)
            {
                dlgStore.Init();
            }
            HideAllHightLightObj();
            if (storeBtnHighLight != null)
            {
                storeBtnHighLight.SetActive(true);
            }
        }
    }

    //家具商城按钮点击
    public void ShopBtnOnclick()
    {
        UEGlobal.GetUIMan().CloseDialog<DlgHomeFurnitureStore>();
        UEGlobal.GetUIMan().CloseDialog<DlgHomePoint>();

        DlgHomeFurnitureShop dlgShop = UEGlobal.GetUIMan().GetDialog<DlgHomeFurnitureShop>();
        if (dlgShop != null)
        {
            dlgShop.Close();
            if (shopBtnHighLight != null)
            {
                shopBtnHighLight.SetActive(false);
            }
        }
        else
        {
            // Init runs only when OpenDialog returned a dialog, but the highlight is set either
            // way.
            dlgShop = UEGlobal.GetUIMan().OpenDialog<DlgHomeFurnitureShop>();
            if (dlgShop != null)
            {
                dlgShop.Init();
            }
            HideAllHightLightObj();
            if (shopBtnHighLight != null)
            {
                shopBtnHighLight.SetActive(true);
            }
        }
    }

    //家具旋转按钮点击
    public void RotateBtnOnclick()
    {
        if (UEGlobal.GetHomeCellMan() != null)
        {
            UEGlobal.GetHomeCellMan().OnRotateFuriniture();
        }
    }

    //铜钱Hover
    public void CoinItemBtnOnclick()
    {
        // Hover for item 2523, the same item that CoinItem shows and Refresh counts.
        UIUtility.ShowIvtrItemHover(2523u, DlgEquipHover.From.Other);
    }

    /// <summary>
    /// OnClose and Close each run SpecialClose after their base call, so the teardown happens on
    /// either path.
    /// </summary>
    public override void OnClose()
    {
        base.OnClose();
        SpecialClose();
    }

    public override void Close()
    {
        base.Close();
        SpecialClose();
    }

    /// <summary>
    /// Leaves decoration mode by restoring the camera, input picking, furniture, gift highlights
    /// and the host player, then closing the side dialogs.
    /// </summary>
    public void SpecialClose()
    {
        if (UEGlobal.GetCamCtrlMan() != null)
        {
            // Switches back to the game camera controller and resets it, which undoes any home
            // camera state set by switchCameraBtnOnclick.
            UEGlobal.GetCamCtrlMan().SetCurCamCtrl(UECameraCtrl.CTRL_TYPE.GAME, true);
            UEGlobal.GetCamCtrlMan().GetGameCamCtrl().Reset();
        }

        //摄像机控制权交给UICamera
        EasyTouch.SetCustomPickHandler(null);

        // Ends any move in progress, then deletes the furniture queued in NeedDeleteFurnitureId
        // before setting the field to -1. The deletion must come first because it reads the field,
        // and the reset keeps a later close from acting on the same id.
        UEHomeCellMan CellMan = UEGlobal.GetHomeCellMan();
        if (CellMan != null)
        {
            CellMan.FurnitureMoveEnd();
            CellMan.DeleteFuriniture(UEGlobal.GetHomeCellMan().NeedDeleteFurnitureId, false);
            CellMan.NeedDeleteFurnitureId = -1;
            CellMan.RecoverSelectFurnitureForUI();
        }

        if (UEGlobal.GetFurnitureMan() != null)
        {
            UEGlobal.GetFurnitureMan().ReleasePreviewHomeFurniture(false);//释放未保存家具动态物体
            // After the previews are released, delayed deletions are processed and the
            // illegal-furniture state is reset.
            UEGlobal.GetFurnitureMan().DeleteDelayFurniture();
            UEGlobal.GetFurnitureMan().ResetIllLegalFurniture();
        }
       
        //重置家园礼物点高亮状态
        UEHomeLandMan HomeManager = UEGlobal.GetHomelandMan();
        if (HomeManager != null)
        {
            HomeManager.ResetAllHomeGiftHigh();
        }

        UEHostPlayer rolePlayer = UEGlobal.GetHostPlayer();
        if (rolePlayer != null)
        {
            rolePlayer.ShowHead(true);
            rolePlayer.ResetPos();//重置位置
        }

        // The side dialogs opened by the store, shop and livable buttons close with the panel; the
        // maid and shopping-cart dialogs are not closed here.
        UEGlobal.GetUIMan().CloseDialog<DlgHomeFurnitureStore>();
        UEGlobal.GetUIMan().CloseDialog<DlgHomeFurnitureShop>();
        UEGlobal.GetUIMan().CloseDialog<DlgHomePoint>();

        // Called last, after local state is restored; DlgHomeDecorationPush.DecorationBtnOnclick
        // calls the matching BeginDecoration.
        UEC2SCmd.EndDecoration();
    }

    //切换摄像机
    public void switchCameraBtnOnclick()
    {
        // Toggles the home camera state and syncs the check box, checked when the camera is not in
        // 3D state. Nothing happens unless the current controller is a home camera.
        if (UEGlobal.GetCamCtrlMan() != null)
        {
            UEHomeCamCtrl ObjHomeCL = UEGlobal.GetCamCtrlMan().GetCurCtrlAsHome();
            if (ObjHomeCL != null)
            {
                ObjHomeCL.ChangeState();
                switchCameraBtn.SetChecked(!ObjHomeCL.is3DState(), true);
            }
        }
    }
}
