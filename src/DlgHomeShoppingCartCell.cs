/*
 * Draws one shopping-cart row for a furniture id: name, icon, price or compose materials, and the
 * delete, compose and upgrade buttons. Init stores the id, binds the buttons, rebuilds three
 * timers and then calls Refresh to read the furniture config from the furniture manager. Tick
 * drives two modes. While a compose animation runs, it fires a UI effect once after effectTime and
 * ends the animation after ComposeTime. Otherwise it calls Refresh every 500 ms so the row follows
 * changes in the manager. The compose grid is filled by OnInitGridCell and answers selection
 * through OnSelectGridCell.
 */
using UnityEngine;

/// <summary>
/// 家园装饰购物车列表格子
/// </summary>
public class DlgHomeShoppingCartCell : DlgScrollCell
{
    /// <summary>
    /// 物品名字
    /// </summary>
    public UILabel itemNameLabel;

    /// <summary>
    /// 物品图标
    /// </summary>
    public UISprite itemSprite;

    /// <summary>
    /// 动画的物品图标
    /// </summary>
    public UISprite itemTweenSprite;

    /// <summary>
    /// 价格
    /// </summary>
    public UILabel priceLabel;

    /// <summary>
    /// 元宝标志
    /// </summary>
    public UISprite CashSprite;

    /// <summary>
    /// 家园币标志
    /// </summary>
    public UISprite HomeCoinSprite;

    /// <summary>
    /// 代币券标记
    /// </summary>
    public GameObject CashComplementTip;

    /// <summary>
    /// 删除按钮
    /// </summary>
    public DlgButton deleteBtn;

    /// <summary>
    /// 家具唯一ID
    /// </summary>
    public int Mid;

    /// <summary>
    /// 合成节点
    /// </summary>
    public GameObject ComposeNode;

    /// <summary>
    /// 合成表格
    /// </summary>
    public DlgGridView mGridView;

    /// <summary>
    /// 升级按钮
    /// </summary>
    public DlgButton UpgradeBtn;
   
    /// <summary>
    /// 合成按钮
    /// </summary>
    public DlgButton ComposeBtn;

    /// <summary>
    /// 已合成标签
    /// </summary>
    public UILabel haveComposedLabel;

    /// <summary>
    /// 是否正在播放合成效果
    /// </summary>
    bool isComposeAnimation = false;

    /// <summary>
    /// 动画ID
    /// </summary>
    public int TweenID = 2;

    /// <summary>
    /// 该格子的配置信息
    /// </summary>
    FURNITURE_CONFIG mConfig;

    /// <summary>
    /// Set once the effect has fired during the current compose animation, so Tick plays it only
    /// once; cleared by Init and PlayTween.
    /// </summary>
    bool playEffectOnce = false;

    /// <summary>
    /// Counts up to effectTime during a compose animation; its period is set in Init, so a new
    /// instance counts with the default period until then.
    /// </summary>
    UECounter mEffectCounter = new UECounter();

    public UnityEngine.Transform EffectNode;
    /// <summary>
    /// Resource path passed as-is to UEGlobal.AddUIEffect by PlayEffect.
    /// </summary>
    public string EffectPath = "Effect&UI&Prefabs&UI_DianJin_Jin_BaoGuang";
    /// <summary>
    /// Delay from the start of a compose animation until the effect plays.
    /// </summary>
    public int effectTime = 800;//毫秒

    /// <summary>
    /// Measures the whole compose animation; when it fills, Tick clears isComposeAnimation and
    /// periodic refreshing resumes.
    /// </summary>
    UECounter mComposeCounter = new UECounter();
    /// <summary>
    /// Example: with 800 and 3000, the effect plays about 0.8 s into the animation and refreshing
    /// resumes about 3 s in.
    /// </summary>
    public int ComposeTime = 3000;//毫秒

    /// <summary>
    /// 初始化界面行为,绑定listener
    /// </summary>
    public void Init(int mid)
    {
        DataMan pDataMan = UEGlobal.GetDataMan();
        if (pDataMan == null)
        {
            return;
        }
        // Mid must be set before Refresh, since Refresh and every button callback look up the
        // furniture by it.
        Mid = mid;
        Refresh();

        if (this.deleteBtn != null)
        {
            deleteBtn.SetOnClickCallback(deleteBtnOnClick);
        }

        if (this.ComposeBtn != null)
        {
            ComposeBtn.SetOnClickCallback(ComposeBtnOnclick);
        }

        if (this.UpgradeBtn != null)
        {
            this.UpgradeBtn.SetOnClickCallback(UpgradeBtnOnclick);
        }

        // Counters are replaced rather than reset so that periods edited on this cell since the
        // last Init take effect.
        mEffectCounter = new UECounter();
        mEffectCounter.period = (uint)effectTime;
        mEffectCounter.Reset(false);

        mComposeCounter = new UECounter();
        mComposeCounter.period = (uint)ComposeTime;
        mComposeCounter.Reset(false);

        // Fixed 500 ms period for the idle refresh in Tick.
        mTickCounter = new UECounter();
        mTickCounter.period = 500;
        mTickCounter.Reset(false);

        isComposeAnimation = false;
        playEffectOnce = false;

        //控制预览家具tween显示
        bool isPreviewFurniture = false;
        UEHomeFurnitureMan man = UEGlobal.GetFurnitureMan();
        if (man != null)
        {
            // A row counts as a preview when the manager has no object for its id; ResetTween gets
            // true only when an object exists.
            isPreviewFurniture = (man.GetFurnitureObj(Mid) == null);
        }
        UEUITools.ResetTween(this, TweenID, !isPreviewFurniture, false);
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public void Refresh()
    {
        if (UEGlobal.GetFurnitureMan() != null)
        {
            UEHomeFurnitureObjBase obj = UEGlobal.GetFurnitureMan().GetFurnitureObj(Mid);
            if (obj != null)
            {
                // mConfig is cached here for the compose grid callbacks; it is only replaced when
                // an object is found, so a vanished object leaves the old config in place.
                mConfig = obj.mFurnitureConfig;
                if (mConfig != null)
                {
                    if (this.itemNameLabel != null)
                    {
                        this.itemNameLabel.text = mConfig.name;
                    }
                    if (this.itemSprite != null)
                    {
                        UEUITools.SetSpriteName(this.itemSprite, UIUtility.GetIconName(mConfig.icon_id), UEUITools.SpriteSetType.None);
                    }
                    if(this.itemTweenSprite != null)
                    {
                        UEUITools.SetSpriteName(this.itemTweenSprite, UIUtility.GetIconName(mConfig.icon_id), UEUITools.SpriteSetType.None);
                    }

                    if (this.CashSprite != null && this.HomeCoinSprite != null && this.priceLabel != null)
                    {
                        this.priceLabel.text = mConfig.price.ToString();
                        // buy_type 0 and 2 both show the price with the home-coin icon, 1 shows it
                        // with the cash icon, and 3 hides the price and shows the compose node;
                        // any other value leaves the current visibility as it is.
                        if (mConfig.buy_type == 0)
                        {
                            //家园币购买
                            this.priceLabel.gameObject.SetActive(true);
                            this.HomeCoinSprite.gameObject.SetActive(true);
                            this.CashSprite.gameObject.SetActive(false);
                            ComposeNode.gameObject.SetActive(false);
                        }
                        else if (mConfig.buy_type == 1)
                        {
                            //元宝购买
                            this.priceLabel.gameObject.SetActive(true);
                            this.HomeCoinSprite.gameObject.SetActive(false);
                            this.CashSprite.gameObject.SetActive(true);
                            ComposeNode.gameObject.SetActive(false);
                        }
                        else if (mConfig.buy_type == 2)
                        {
                            //家园币或代币券购买
                            this.priceLabel.gameObject.SetActive(true);
                            this.HomeCoinSprite.gameObject.SetActive(true);
                            this.CashSprite.gameObject.SetActive(false);
                            ComposeNode.gameObject.SetActive(false);
                        }
                        else if(mConfig.buy_type == 3)
                        {
                            //材料合成
                            this.priceLabel.gameObject.SetActive(false);
                            this.HomeCoinSprite.gameObject.SetActive(false);
                            this.CashSprite.gameObject.SetActive(false);
                            ComposeNode.gameObject.SetActive(true);
                        }
                    }

                    int nodeNum = 0;
                    bool upgrade = false;
                    UEHomeFunitureUpgradeMan upgradeMan = UEGlobal.GetHomeFunitureUpgradeMan();
                    if(upgradeMan != null)
                    {
                        // For upgradable furniture the grid has one cell per upgrade-cost entry
                        // and the upgrade button is shown. Otherwise it has one cell per positive
                        // mixture entry and the compose button is shown. With no upgrade manager
                        // the grid is empty and compose is shown.
                        if(upgradeMan.CanUpgradeBase(mConfig.id))
                        {
                            upgrade = true;
                            if(upgradeMan.GetUpgradeCost(mConfig.id) != null && upgradeMan.GetUpgradeCost(mConfig.id).cost != null)
                            {
                                nodeNum = upgradeMan.GetUpgradeCost(mConfig.id).cost.Length;
                            }
                        }
                        else
                        {
                            nodeNum = GetMixtureNum();
                        }
                    }

                    if(this.UpgradeBtn != null && this.ComposeBtn != null)
                    {
                        this.UpgradeBtn.Show(upgrade);
                        this.ComposeBtn.Show(!upgrade);
                    }

                    if (this.mGridView != null)
                    {
                        // The grid is rebuilt on every Refresh, which includes each 500 ms idle
                        // tick.
                        this.mGridView.Init(nodeNum, OnInitGridCell, OnSelectGridCell);
                        this.mGridView.UpdateView(-1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 判断家具是否已经购买
    /// </summary>
    public bool IsFurnitureExist()
    {
        // True when the manager has an object for Mid.
        bool result = false;
        if (UEGlobal.GetFurnitureMan() != null)
        {
            UEHomeFurnitureObjBase obj = UEGlobal.GetFurnitureMan().GetFurnitureObj(Mid);
            if (obj != null)
            {
                result = true;
            }
        }

        return result;
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    public void PlayTween()
    {
        if (mEffectCounter != null && mComposeCounter != null)
        {
            // Both counters start from zero, so a repeated call restarts the effect delay and the
            // full animation time.
            mEffectCounter.Reset(false);
            mComposeCounter.Reset(false);
        }

        playEffectOnce = false;
        UEUITools.ResetTween(this, TweenID, true, false);
        // Switches Tick from idle refreshing to the animation timers until mComposeCounter fills.
        isComposeAnimation = true;
        UEUITools.PlayTween(this.gameObject, TweenID,true);
    }

    /// <summary>
    /// 播放特效给码农用
    /// </summary>
    public void PlayEffect()
    {
        UEGlobal.AddUIEffect(EffectPath, EffectNode, null, null);
    }

    protected override void Tick()
    {
        base.Tick();

        // The two modes exclude each other: no Refresh runs during the animation, and the 500 ms
        // counter does not advance while the animation plays.
        if (isComposeAnimation)
        {
            if (!playEffectOnce)
            {
                if (mEffectCounter != null)
                {
                    // Counters advance by the real tick time, so frame-rate changes do not stretch
                    // the delays.
                    mEffectCounter.IncCounter(UEGlobal.GetRealTickTime());
                    if (mEffectCounter.IsFull())
                    {
                        playEffectOnce = true;
                        PlayEffect();
                        mEffectCounter.Reset(false);
                    }
                }
            }

            if (mComposeCounter != null)
            {
                mComposeCounter.IncCounter(UEGlobal.GetRealTickTime());
                if (mComposeCounter.IsFull())
                {
                    isComposeAnimation = false;
                    mComposeCounter.Reset(false);
                }
            }
        }
        else
        {
            if(mTickCounter != null)
            {
                mTickCounter.IncCounter(UEGlobal.GetRealTickTime());
                if (mTickCounter.IsFull())
                {
                    Refresh();
                    mTickCounter.Reset(false);
                }
            }
        }
    }
    /// <summary>
    /// 创建cell传递数据
    /// </summary>
    void OnInitGridCell(DlgGridCell cell, int cellIndex)
    {
        DlgHomeComposeCell composeCell = cell as DlgHomeComposeCell;
        if (composeCell != null)
        {
            // Each grid cell receives the whole config plus its index and reads its own entry from
            // it.
            composeCell.Init(mConfig, cellIndex);
        }
    }

    /// <summary>
    /// 选择cell触发的回调
    /// </summary>
    void OnSelectGridCell(DlgGridCell cell, int cellIndex)
    {
        // Guards the direct index into mixture: out-of-range or negative entries show nothing.
        // Zero passes this check and is shown as item 0.
        if (mConfig == null || mConfig.mixture == null || mConfig.mixture.Length <= cellIndex || mConfig.mixture[cellIndex]<0)
        {
            return;
        }
        uint itemID = (uint)(mConfig.mixture[cellIndex]);

        UIUtility.ShowIvtrItemHover(itemID, DlgEquipHover.From.Other);
    }

    /// <summary>
    /// 获取家具的合成子项数量
    /// </summary>
    int GetMixtureNum()
    {
        int nMixtureNum = 0;
        if (mConfig == null || mConfig.mixture == null)
        {
            return nMixtureNum;
        }

        // Counts only entries greater than zero. Example: mixture {101, 0, 205} gives 2.
        for (int i = 0; i < mConfig.mixture.Length; ++i)
        {
            if (mConfig.mixture[i] > 0)
            {
                nMixtureNum++;
            }
        }

        return nMixtureNum;
    }

    #region bottomBtns
    /// <summary>
    /// 升级按钮
    /// </summary>
    public void UpgradeBtnOnclick()
    {
        UEHomeCellMan homeCellMan = UEGlobal.GetHomeCellMan();
        if(homeCellMan != null)
        {
            // Passes no furniture id from this row; the cell manager decides which furniture is
            // upgraded.
            homeCellMan.OnUpgradeCurrentFuriniture();
        }
    }

    /// <summary>
    /// 合成按钮回调
    /// </summary>
    public void ComposeBtnOnclick()
    {
        if (UEGlobal.GetFurnitureMan() != null && UEGlobal.GetHomelandMan() != null && UEGlobal.GetHomeCellMan() != null)
        {
            UEHomeFurnitureObjBase obj = UEGlobal.GetFurnitureMan().GetFurnitureObj(Mid);
            // Compose runs only when the furniture object exists and the homeland manager reports
            // that its TID can be composed.
            if (obj != null && UEGlobal.GetHomelandMan().isFurnitureCanCompose(obj.TID, true))
            {
                UEGlobal.GetHomeCellMan().ComposeFuriniture(Mid);
            }
        }
    }

    /// <summary>
    /// 家具删除按钮回调
    /// </summary>
    public void deleteBtnOnClick()
    {
        if (UEGlobal.GetFurnitureMan() != null && UEGlobal.GetHomelandMan() != null && UEGlobal.GetHomeCellMan() != null)
        {
            UEHomeFurnitureObjBase obj = UEGlobal.GetFurnitureMan().GetFurnitureObj(Mid);
            if (obj != null)
            {
                // Only UEHomeFurnitureNormal objects are checked; other object types, or a missing
                // object, go straight to deletion.
                UEHomeFurnitureNormal objNormal = obj as UEHomeFurnitureNormal;
                if (objNormal != null)
                {
                	if (!objNormal.CanSelectFurnitureInDecoration())
					{
						UEGlobal.ShowNotify(UEGlobal.GetString("HOME_DECORATION_DELETE_FORBID_FALL_TYPE"), DlgTipMan.MessageType.ERROR, false);
						return;
					}
                }
            }

            // Deletion goes through the cell manager, after which the cart dialog is refreshed so
            // its row count and totals drop the removed item.
            UEGlobal.GetHomeCellMan().DeleteFuriniture(Mid, false);
            DlgHomeShoppingCart dlg = UEGlobal.GetUIMan().GetDialog<DlgHomeShoppingCart>();
            if (dlg != null)
            {
                dlg.Refresh();
            }
        }
    }
    #endregion

    /// <summary>
    /// Idle refresh timer used by Tick outside compose animations; its period is set in Init.
    /// </summary>
    UECounter mTickCounter = new UECounter();
}
