/*
 * Runs the wing panel: a scroll list of wing cells and, for the selected wing, one of four left
 * pages picked from its unlock state (locked, upgrade, break or OK). OnInit, OnSelectCell, UIInit
 * and OnShow route a wing into LockedSet, UpgradeSet, BreakSet or OKSet, which record
 * mCurSelWingID and mNowPage for later handlers. Buttons become UEC2SCmd requests or RequestWing
 * calls, and public entry points such as EffectFly, StopLoopEffect and UpgradeBack play effects
 * from outside. Tick drives the bless animation, the delayed refresh after a break, cooldown
 * button states, the time-limit countdown and the auto-upgrade loop. Several methods recompute the
 * shared cellData flags before rebuilding the list.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// OnInit, OnShow and Tick override DlgPanel hooks. OnInit runs first and loads mWing, which every
/// other method then reads.
/// </summary>
public class DlgWing : DlgPanel
{
    private const string UPGRADEEFFECT = "Effect&UI&Prefabs&UI_ZuoQiShengJi";
    //左侧信息
    public List<GameObject> AttrRootLocked;//未解锁时的属性类型集合
    public List<UILabel> AttrNameLocked;//未解锁时的属性值集合
    public List<UILabel> AttrValueLocked;//未解锁时属性值集合
    public UILabel UnlockCondition1;//解锁条件1
    public UILabel UnlockCondition2;//解锁条件2
    public DlgButton UnlockBtn;//解锁按钮
    //二阶界面
    public UILabel UnlockStageLabel;// 解锁后的阶位
    /// <summary>
    /// These upgrade-page lists are parallel and indexed by one row number. UpgradeSet fills row
    /// AttrUIID of each while checking only AttrRootUpgrade.Count, and UpgradeBack uses the same
    /// row number to reach AttrProgressBarUpgrade and ProgressBarEffectNodeUpgrade.
    /// </summary>
    public List<GameObject> AttrRootUpgrade;//二阶信息的属性类型集合
    public List<UILabel> AttrNameUpgrade;//二阶信息的属性值集合
    public List<UILabel> AttrBaseUpgrade;//二阶信息的属性值集合
    public List<UILabel> AttrValueUpgrade;//二阶信息的属性值集合
    public List<UIProgressBar> AttrProgressBarUpgrade;//二阶信息的属性值集合
    public List<GameObject> ProgressBarEffectNodeUpgrade;//进度条特效节点
    public DlgButton UpgradeBtn;//升级按钮
    public DlgCheckBox AutoUpgradeCheckBox;//自动升级
    //升级界面
    public List<DlgInventoryItem> IvtrItemLst;//升级所需物品列表
    public List<DlgInventoryItem> IvtrItemLstTween; // 升级所需物品列表，用于材料表特效
    public List<DlgButton> BuyItemBtns; // 便捷购买按钮
    public List<UILabel> ItemNumLst;//升级所需物品数量列表
    public List<GameObject> ItemChooseLst;//升级所需物品特殊显示列表
    public GameObject UpgradeEffectNode;//升级特效节点
    public UILabel GoldLabelUpgrade;//需求的金钱数量
    public GameObject MateriaRoot;//物品材料特效触发父节点
    /// <summary>
    /// Indexed by mCurItemIndex in FireCellTween, so it needs an entry for every material slot that
    /// can be the current one.
    /// </summary>
    public List<GameObject> ItemEffectNodeLst;//材料底部特效节点列表
    public UILabel UpgradeStageLabel;//二阶底部的解锁阶数
    public DlgSimpleGridView ItemGridView; // 升级材料GridView
    public GameObject AutoBuyNode; // 自动购买节点
    public DlgCheckBox AutoBuyCheckBox; // 自动购买复选框
    public DlgSimpleTreasure SimpleTreasure;//左下角
    //突破界面
    public DlgButton BreakBtn;//突破按钮
    public UILabel BreakStone;//突破石头数量
    public UILabel Gold;//消耗金额1.0修改保留字段
    public DlgButton BuyBreakStone;//快速购买突破石头
    public UILabel BreakGoldLabel;//突破石头所需金钱数量
    /// <summary>
    /// Bless holds the raw value while BlessBar holds bless / 100, so a bless of 35 shows as a bar
    /// value of 0.35. EffectFly places its particle targets along the bar from these fractions.
    /// </summary>
    public GameObject BlessObj;//祝福值Obj
    public UISprite BreakItemIcon; // 突破石图标
    public DlgButton BreakItemBtn; // 突破石物品按钮
    public UILabel Bless;//祝福值
    public GameObject EffectNode;//祝福值特效节点
    public UIProgressBar BlessBar;//祝福值进度条
    public GameObject EffectNodeBar;//祝福值特效节点Bar
    //激活界面
    public List<GameObject> AttrRootOK;//激活信息的属性类型集合
    public List<UILabel> AttrNameOK;//激活信息的属性值集合
    public List<UILabel> AttrValueOK;//激活信息的属性值集合
    public UILabel OKStageLabel;//最终阶
    //右侧信息
    public DlgScrollView ScrollView;//坐骑选择窗口
    public DlgWingViewPort WingViewPort;//展示坐骑窗口
    //右侧控制按钮
    public DlgButton SwitchShapeBtn;//变身按钮
    //左侧页面节点
    public GameObject LockedRoot;
    public GameObject ReinforceRoot;
    public GameObject BreakRoot;
    public GameObject OkRoot;
    //右侧页面节点
    public GameObject ModelRoot;
    public UILabel SwitchLabel;//变身按钮的状态
    public GameObject PropertyRoot;
    public GameObject SkinRoot;
    public GameObject RuneRoot;
    //背景节点
    public GameObject BgRoot;
    public Vector3 EffectBreakPos = new Vector3(0, 300, -150);
    public Vector3 EffectUpgradePos = new Vector3(0, 300, 0);

    public DlgButton HelpBtn; // 帮助按钮
    /// <summary>
    /// Set by EffectFly while the bless particle flies and cleared by OnSelectCell. While it is
    /// true, BreakSet leaves BlessBar.value alone so the animated bar is not overwritten, and Tick
    /// runs the fly timeline.
    /// </summary>
    public bool FireEffect { get; set; }
    //短时坐骑
    public DlgButton LimitTimeActiveBtn;
    public GameObject LimitTimeObj;//特定宠物短时激活信息
    public UILabel LimitActiveTitleLabel;
    public UILabel LimitActiveContentLabel;

    /// <summary>
    /// Effect attached under mBreakLoopEffectNode once in OnInit. After that only the node is
    /// toggled: shown on the break page and hidden elsewhere.
    /// </summary>
    public string BREAKLOOPEFFECT = string.Empty;
    /// <summary>
    /// Seconds that must pass, measured on BelraVex.BelraVexRoot.RealTime.RealTime, after the last
    /// sent auto upgrade before Tick calls UpgradeChecked again. Setting mLastAutoUpgrade back to 0
    /// makes the next check immediate.
    /// </summary>
    public float WINGAUTOUPGRADETIME = 0.2f;

    /// <summary>
    /// Effect resource paths handed to UIManager.AddEffect or UEGlobal.AddUIEffect. JINGYANEFFECT
    /// is the flying particle, the two PROGRESSEFFECT paths go on an attribute bar after an
    /// upgrade, RANDEFFECT goes under a material slot, and BLESSEFFECT goes on the bless bar.
    /// </summary>
    private string JINGYANEFFECT = "Effect&UI&Prefabs&UI_JingYanHuoDe";
    private Vector3 mDeltaEffectPos = Vector3.zero;
    private string PROGRESSEFFECT_VALUE = "Effect&UI&Prefabs&UI_JinDuTiao_Kuang_Tou";
    private string RANDEFFECT = "Effect&UI&Prefabs&UI_DianJin_Jin_BaoGuang";
    private string PROGRESSEFFECT_NODE = "Effect&UI&Prefabs&UI_JinDuTiao_Kuang";
    private string BLESSEFFECT = "Effect&UI&Prefabs&UI_JingDuTiao";

    /// <summary>
    /// Host user's wing data, read once in OnInit. Every page setter, command and config lookup
    /// goes through it.
    /// </summary>
    UEHostWing mWing;
    /// <summary>
    /// Id of the wing shown on the left pages and sent with every command. OnSelectCell and each
    /// page setter assign it.
    /// </summary>
    public int mCurSelWingID;
    /// <summary>
    /// One of the WING_PAGE values, set by the page setters. RefreshData, SetLimitActiveShow and
    /// FastBuyCallBack branch on it.
    /// </summary>
    public int mNowPage;//当前坐骑阶位
    /// <summary>
    /// UI wing rows, searched by tid for a cell's display name and for the viewport's scale and
    /// yOffset.
    /// </summary>
    List<UIDataWing> mWingXml; // 存储左侧显示列表的xml表

    /// <summary>
    /// One entry per scroll cell. It is reloaded from mWing.GetWingCellData in OnInit and on each
    /// GetCurSelectIndex call, and the page setters and cell callbacks recompute its isActive and
    /// isTimeActive flags in place.
    /// </summary>
    public List<WingCell> cellData = new List<WingCell>();
    private int mCurSelectCell; // 当前选择项

    //3阶激活信息
    private GameObject mUpragdeEffectNode;
    //进阶粒子特效
    private GameObject mBreakEffectNodeBegin;
    //进阶粒子特效终点
    private GameObject mBreakEffectNodeEnd;
    //进阶粒子特效终点第2点
    private GameObject mBreakEffectNodeEndSecond;
    //运动时间
    private float mFlyBegin;
    //进度显示
    private bool mProgressInrc;

    //祝福值插值
    private float mBlessDelta;
    /// <summary>
    /// True during the second phase of the fly timeline in Tick, when the particle is moved on
    /// toward mBreakEffectNodeEndSecond and the bar effect is shown.
    /// </summary>
    private bool mFireSecond;

    /// <summary>
    /// Holder for BREAKLOOPEFFECT under UpgradeEffectNode. UITweenPlay and RefreshData show it on
    /// the break page, and StopLoopEffect hides it.
    /// </summary>
    private GameObject mBreakLoopEffectNode;
    /// <summary>
    /// StopLoopEffect arms this flag together with mFireBreakTime. Once more than 2 seconds have
    /// passed, Tick refreshes the panel and disarms it.
    /// </summary>
    private bool mFireBreak;
    private float mFireBreakTime;
    /// <summary>
    /// Countdown for a running time-limited activation. UpdateTimeStamp creates it, Tick advances
    /// it until it is full and then drops it.
    /// </summary>
    private UECounter mCounter;

    /// <summary>
    /// Starts with no fly animation running and a bless baseline of 0, which EffectFly measures its
    /// first delta from.
    /// </summary>
    public DlgWing()
    {
        FireEffect = false;
        mLastBless = 0f;
    }

    /// <summary>
    /// Order matters here. mWing must be loaded before the initial selection at the end, and the
    /// effect holders must exist before EffectFly, Tick or StopLoopEffect touch them.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
		
        // mWing is null when there is no host user, and the cell setup below reads it, so a host
        // user must exist before the panel initialises.
        mWing = UEGlobal.GetHostUser() != null?UEGlobal.GetHostUser().HostWing : null;
        mWingXml = UIDataUtil.GetLstWing();

        // Each widget callback is wired only when its widget is assigned. Unassigned buttons
        // simply stay inert.
        if (UnlockBtn != null)
        {
            UnlockBtn.SetOnClickCallback(OnUnlockClick);
        }

        if (BuyBreakStone != null)
        {
            BuyBreakStone.SetOnClickCallback(FastBuyCallBack);
        }

        if (BreakBtn != null)
        {
            BreakBtn.SetOnClickCallback(OnBreakClick);
        }

        if (UpgradeBtn != null)
        {
            UpgradeBtn.SetOnClickCallback(OnUpgradeClick);
        }
        if (BreakItemBtn != null)
        {
            BreakItemBtn.SetOnClickCallback(BreakHover);
        }

        if (AutoUpgradeCheckBox != null)
        {
            AutoUpgradeCheckBox.SetOnCheckCallback(UpgradeChecked);
        }
        if (LimitTimeActiveBtn != null)
        {
            LimitTimeActiveBtn.SetOnClickCallback(LimitTimeActive);
        }
        if (SwitchShapeBtn != null)
        {
            SwitchShapeBtn.SetOnClickCallback(OnSwitchShapeClick);
        }

        if(ItemGridView != null)
        {
            ItemGridView.Init(null, OnItemCallBack);
        }

        if(HelpBtn != null)
        {
            HelpBtn.SetOnClickCallback(OnHelpBtnClicked);
        }

        if(AutoBuyCheckBox != null)
        {
            AutoBuyCheckBox.SetOnCheckCallback(OnAutoBuyChecked);
            AutoBuyCheckBox.SetChecked(false, true);
        }

        // 升级便捷购买
        BuyItemBtns[(int)WingUpgradeIndex.item1].SetOnClickCallback(FastBuyCallBackItem1);
        BuyItemBtns[(int)WingUpgradeIndex.item2].SetOnClickCallback(FastBuyCallBackItem2);
        BuyItemBtns[(int)WingUpgradeIndex.item3].SetOnClickCallback(FastBuyCallBackItem3);
        BuyItemBtns[(int)WingUpgradeIndex.item4].SetOnClickCallback(FastBuyCallBackItem4);
        BuyItemBtns[(int)WingUpgradeIndex.item5].SetOnClickCallback(FastBuyCallBackItem5);
        // Builds the effect holders. mBreakEffectNodeBegin under EffectNode carries the flying
        // particle, and the two end nodes under BlessBar are its first and second targets.
        // mBreakLoopEffectNode under UpgradeEffectNode holds the break loop. BlessBar and
        // UpgradeEffectNode are used unchecked, so they must be assigned whenever EffectNode is.
        UIManager kUIMan = UEGlobal.GetUIMan();
        if (kUIMan != null)
        {
            if (EffectNode != null)
            {
                if (JINGYANEFFECT != null)
                {
                    mBreakEffectNodeBegin = UEMonoTools.NewGameObject();
                    mBreakEffectNodeBegin.transform.parent = EffectNode.transform;
                    mBreakEffectNodeBegin.transform.localPosition = Vector3.zero;
                    mBreakEffectNodeBegin.transform.localScale = new Vector3(1, 1, 1);
                    mBreakEffectNodeBegin.layer = 16;

                    mBreakEffectNodeEnd = UEMonoTools.NewGameObject();
                    mBreakEffectNodeEnd.transform.parent = BlessBar.transform;
                    mBreakEffectNodeEnd.transform.localPosition = Vector3.zero;
                    mBreakEffectNodeEnd.transform.localScale = new Vector3(1, 1, 1);
                    mBreakEffectNodeEnd.layer = 16;

                    mBreakEffectNodeEndSecond = UEMonoTools.NewGameObject();
                    mBreakEffectNodeEndSecond.transform.parent = BlessBar.transform;
                    mBreakEffectNodeEndSecond.transform.localPosition = Vector3.zero;
                    mBreakEffectNodeEndSecond.transform.localScale = new Vector3(1, 1, 1);
                    mBreakEffectNodeEndSecond.layer = 16;

                    kUIMan.AddEffect(JINGYANEFFECT, mBreakEffectNodeBegin.transform);

                    mBreakLoopEffectNode = UEMonoTools.NewGameObject();
                    mBreakLoopEffectNode.transform.parent = UpgradeEffectNode.transform;
                    mBreakLoopEffectNode.transform.localPosition = Vector3.zero;
                    mBreakLoopEffectNode.transform.localScale = new Vector3(1, 1, 1);
                    mBreakLoopEffectNode.layer = 16;

                    kUIMan.AddEffect(BREAKLOOPEFFECT, mBreakLoopEffectNode.transform);

                    // Both visible holders start hidden. EffectFly shows the particle, and
                    // UITweenPlay or RefreshData shows the loop node on the break page.
                    mBreakEffectNodeBegin.SetActive(false);
                    mBreakLoopEffectNode.SetActive(false);
                }
            }

        }

        // cellLength is the number of entries GetLevelOkID returns, and it sizes the scroll list.
        // FirstCanDo is the last wing still in upgrade or break, taken from GetFirstCanDo.
        cellData = mWing.GetWingCellData();
        int cellLength = mWing.GetLevelOkID().Count;
        int FirstCanDo = GetFirstCanDo();
        if(ScrollView != null)
        {
            ScrollView.Init(cellLength, OnCreateScrollCell, OnSelectCell);
            if (FirstCanDo >= cellLength)
                ScrollView.UpdateView(FirstCanDo - 1);
            else
                ScrollView.UpdateView(FirstCanDo);
        }

        // GetFirstCanDo returns a position in mWing.mInfo.lstUnlock that is used here as a
        // cellData index, which assumes both lists share order. With no wing in progress it
        // returns lstUnlock.Count, and when that reaches cellLength the last cell is used instead.
        // Example: five unlocks, all OK, and cellLength 5 give 5, so cell 4 is shown and scrolled
        // to.
        if(FirstCanDo >= cellLength)
        {
            UIInit(cellData[FirstCanDo - 1].wingID);
            ScrollView.ScrollToCell(FirstCanDo - 1,false);
        }
        else
        {
            UIInit(cellData[FirstCanDo].wingID);
            ScrollView.ScrollToCell(FirstCanDo,false);
        }
    }

    /// <summary>
    /// Shows the page for one wing id from server data. A wing with an unlock entry goes to the
    /// page matching its state, and any other wing goes to the locked page. Nothing happens while
    /// mWing.mInfo is null. In both branches the time-limit offer and button are refreshed for that
    /// id afterwards.
    /// </summary>
    public void UIInit(int id)
    {
        if (mWing.mInfo != null)
        {
            // 网络同步，决定当前应该显示左侧栏显示Cell中的哪一个，并显示详细信息
            if (mWing.mInfo.lstUnlock.Count > 0 && mWing.GetUnlockInfo(id) != null)
            {
                var info = mWing.GetUnlockInfo(id);
                // The state is cast to WING_STATE. A state other than BREAK, UPGRADE or OK
                // switches no page and leaves the previous roots as they were.
                if ((WING_STATE)info.state == WING_STATE.WING_STATE_BREAK)
                {
                    BreakSet(info);
                }
                else if ((WING_STATE)info.state == WING_STATE.WING_STATE_UPGRADE)
                {
                    UpgradeSet(info);
                }
                else if ((WING_STATE)info.state == WING_STATE.WING_STATE_OK)
                {
                    OKSet(info);
                }
                SetLimitActiveShow(info.id);
                UpdateTimeLimitBtn((uint)info.id);
            }
            else
            {
                LockedSet(id);
                SetLimitActiveShow(id);
                UpdateTimeLimitBtn((uint)id);
            }
        }
    }

    /// <summary>
    /// 未解锁时传入坐骑表中ID
    /// </summary>
    /// <param name="id"></param>
    public void LockedSet(int id)
    {
        // Switches the left side to the locked page. The shape switch button is only offered on
        // the OK page.
        LockedRoot.SetActive(true);
        ReinforceRoot.SetActive(false);
        BreakRoot.SetActive(false);
        OkRoot.SetActive(false);
        if (SwitchShapeBtn != null)
            SwitchShapeBtn.gameObject.SetActive(false);
        // A missing wing or upgrade config returns right after the page switch. The attribute
        // rows, conditions and stage label keep whatever was shown before.
        WING_CONFIG wingConfig = UEDataUtil.GetWingConfig((uint)id);
        if (wingConfig == null)
            return;
        WING_UPGRADE_CONFIG upgradeConfig = UEDataUtil.GetWingUpgradeConfig(wingConfig.upgrade_tid);
        if (upgradeConfig == null)
            return;
        // Walks every attr_item slot but fills UI rows only for open ones, packed in order, and
        // uses the slot index for the name key. Example: with slots 0, 3 and 9 open, rows 0, 1 and
        // 2 get WING_ATTR1, WING_ATTR4 and WING_ATTR10. Open slots beyond the number of rows are
        // dropped.
        int AttUIid = 0;
        for (int i = 0; i < upgradeConfig.attr_item.Length; i++)
        {
            if (upgradeConfig.attr_item[i].is_open_attr > 0)
            {
                if (AttUIid < AttrRootLocked.Count)
                {
                    AttrRootLocked[AttUIid].SetActive(true);
                    AttrNameLocked[AttUIid].text = UEGlobal.GetString(string.Format("WING_ATTR{0}", i + 1));
                    // Slots 0 to 7 are shown as whole numbers. Slots from 8 on are stored in
                    // twentieths of a percent, so base 100 plus max 50 = 150 shows as 7.5%. The
                    // locked page shows base plus max, the full value also shown on the OK page.
                    if (i < 8)
                        AttrValueLocked[AttUIid].text = (upgradeConfig.attr_item[i].attr_base + upgradeConfig.attr_item[i].attr_max_num).ToString();
                    else
                    {
                        float v = (upgradeConfig.attr_item[i].attr_base + upgradeConfig.attr_item[i].attr_max_num) / 20f;
                        AttrValueLocked[AttUIid].text = string.Format("{0}%", v.ToString("0.##"));
                    }
                    AttUIid++;
                }
            }
        }
        // Rows left over after the last open attribute are hidden, so a wing with fewer attributes
        // does not show stale rows.
        if (AttUIid < AttrRootLocked.Count)
        {
            for (int i = AttUIid; i < AttrRootLocked.Count; i++)
            {
                AttrRootLocked[i].SetActive(false);
            }
        }
        //解锁条件
        UEHostTask taskMan = UEGlobal.GetHostTaskMan();
        UEHostPlayer player = UEGlobal.GetHostPlayer();

        // Unlock conditions use two labels. When a required front wing is not yet OK, label 1 says
        // so and label 2 shows the first unmet of level and task. UnlockBtn stays hidden on this
        // path.
        if(wingConfig.unlock_front_id > 0 && !mWing.IsFrontOK(wingConfig.unlock_front_id))
        {
            UnlockCondition1.gameObject.SetActive(true);
            UnlockBtn.gameObject.SetActive(false);
            UnlockCondition1.text = UEGlobal.GetString("WING_UNLOCK_FRONT_OK");
            // Level is checked before the task, so label 2 names only the first unmet requirement.
            // Example: level 30 required, player at 25 and task unfinished: only the level text
            // shows.
            if (player != null && player.Level < wingConfig.unlock_level)
            {
                UnlockCondition2.gameObject.SetActive(true);
                UnlockBtn.gameObject.SetActive(false);
                UnlockCondition2.text = string.Format(UEGlobal.GetString("WING_UNLOCK_LEVEL"), wingConfig.unlock_level);
            }
            else if (wingConfig.unlock_task_id > 0 && taskMan != null && taskMan.GetTaskCompleteCount(wingConfig.unlock_task_id) < wingConfig.unlock_task_cnt)
            {
                UnlockCondition2.gameObject.SetActive(true);
                UnlockBtn.gameObject.SetActive(false);
                var pTask = UEGlobal.GetTaskMan().GetTaskTempByID(wingConfig.unlock_task_id);
                if (pTask != null)
                {
                    UnlockCondition2.text = string.Format(UEGlobal.GetString("WING_UNLOCK_TASK"),
                                                           UEGlobal.GetTaskMan().GetTaskNameStringByID(pTask.taskName, wingConfig.unlock_task_id));
                }
            }
            else
            {
                UnlockCondition2.gameObject.SetActive(false);
            }
        }
        else
        {
            // With no unmet front requirement, label 2 stays hidden and label 1 shows the first
            // unmet of level then task. UnlockBtn appears only when neither is unmet.
            UnlockCondition2.gameObject.SetActive(false);
            if (player != null && player.Level < wingConfig.unlock_level)
            {
                UnlockCondition1.gameObject.SetActive(true);
                UnlockBtn.gameObject.SetActive(false);
                UnlockCondition1.text = string.Format(UEGlobal.GetString("WING_UNLOCK_LEVEL"), wingConfig.unlock_level);
            }
            else if (wingConfig.unlock_task_id > 0 && taskMan != null && taskMan.GetTaskCompleteCount(wingConfig.unlock_task_id) < wingConfig.unlock_task_cnt)
            {
                UnlockCondition1.gameObject.SetActive(true);
                UnlockBtn.gameObject.SetActive(false);
                var pTask = UEGlobal.GetTaskMan().GetTaskTempByID(wingConfig.unlock_task_id);
                if (pTask != null)
                {
                    UnlockCondition1.text = string.Format(UEGlobal.GetString("WING_UNLOCK_TASK"),
                                                           UEGlobal.GetTaskMan().GetTaskNameStringByID(pTask.taskName, wingConfig.unlock_task_id));
                }
            }
            else
            {
                UnlockCondition1.gameObject.SetActive(false);
                UnlockBtn.gameObject.SetActive(true);
            }
        } 
        //解锁后的阶位
        List<UIDataWing> list = UIDataUtil.GetLstWing();
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i].tid == id)
            {
                UnlockStageLabel.text = UEHostWing.GetWingStageString((uint)list[i].level);
                UnlockStageLabel.gameObject.SetActive(true);
                break;
            }
        }
        //标记当前页面
        mNowPage = (int)WING_PAGE.WING_PAGE_ONE;
        mCurSelWingID = id;
    }

    public void UpgradeSet(UEHostWing.WingInfo.UnLock info)
    {
        //页面布局并开启相应节点
        LockedRoot.SetActive(false);
        ReinforceRoot.SetActive(true);
        BreakRoot.SetActive(false);
        OkRoot.SetActive(false);
        if (SwitchShapeBtn != null)
            SwitchShapeBtn.gameObject.SetActive(false);
        // The upgrade config is looked up by the unlock entry's id, not by mCurSelWingID.
        WING_UPGRADE_CONFIG upgradeConfig = mWing.GetUpgradeConfigByID(info.id);
        if (upgradeConfig == null)
            return;
        //金钱需求
        if (GoldLabelUpgrade != null)
        {
            GoldLabelUpgrade.text = upgradeConfig.up_need_money.ToString();
        }
        //物品需求
        for (int i = 0; i < ItemChooseLst.Count; i++)
        {
            ItemChooseLst[i].SetActive(false);
        }
        // For each material slot with a tid: show the icon, write "have/need", and dim it to 0.3
        // alpha. The buy shortcut shows only when the bag is short and the item has a price.
        // Example: have 2, need 5, price 10 shows the button, while price 0 hides it.
        int ItemUIID = 0;
        for (int i = 0; i < IvtrItemLst.Count; i++)
        {
            // up_req_item is indexed by UI slot, so IvtrItemLst cannot have more entries than the
            // config array. Slots with tid 0 are skipped here and hidden by the loop after.
            if (upgradeConfig.up_req_item[i].up_req_item_tid > 0)
            {
                IvtrItemLst[i].gameObject.SetActive(true);
                IvtrItemLst[i].SetItem((uint)upgradeConfig.up_req_item[i].up_req_item_tid);

                // 升级物品表特效用
                if(IvtrItemLstTween.Count > i)
                {
                    if(IvtrItemLstTween[i] != null)
                    {
                        IvtrItemLstTween[i].SetItem((uint)upgradeConfig.up_req_item[i].up_req_item_tid);
                    }
                }

                // With no pack set, the bag count is taken as 0, so every slot reads as short.
                var bagnum = UEGlobal.GetHostPackSet() != null ? UEGlobal.GetHostPackSet().GetItemNum((uint)upgradeConfig.up_req_item[i].up_req_item_tid) : 0;             
                ItemNumLst[i].text = string.Format("[b]{0}/{1}", bagnum,(uint)upgradeConfig.up_req_item[i].up_req_item_num);
                IvtrItemLst[i].GetComponent<UIWidget>().alpha = 0.3f;

                int price = UEGlobal.GetItemPrice((int)upgradeConfig.up_req_item[i].up_req_item_tid);
                // 小于最大值，并且有购买价格，则显示购买按钮
                if(bagnum < upgradeConfig.up_req_item[i].up_req_item_num && price > 0)
                {
                    BuyItemBtns[i].gameObject.SetActive(true); 
                }
                else
                {
                    BuyItemBtns[i].gameObject.SetActive(false);
                }

                // The slot at info.item_index is the material the next upgrade consumes. It is
                // highlighted at full alpha, stored in mCurItemIndex for FireCellTween, and
                // AutoBuyNode is shown only if that material can be bought.
                if (info.item_index == i)
                {
                    ItemChooseLst[info.item_index].SetActive(true);
                    IvtrItemLst[i].GetComponent<UIWidget>().alpha = 1f;
                    // 当前物品索引
                    mCurItemIndex = info.item_index;
                    if (price > 0)
                    {
                        if (AutoBuyNode != null)
                        {
                            AutoBuyNode.SetActive(true);
                        }
                    }
                    else
                    {
                        if (AutoBuyNode != null)
                        {
                            AutoBuyNode.SetActive(false);
                        }
                    }
                }
                ItemUIID++;
            }
        }
        // ItemUIID counts the shown slots, so this pass runs only when at least one slot had no
        // tid, and it hides exactly those slots.
        if (ItemUIID < IvtrItemLst.Count)
        {
            for (int i = 0; i < IvtrItemLst.Count; i++)
            {
                if (upgradeConfig.up_req_item[i].up_req_item_tid <= 0)
                    IvtrItemLst[i].gameObject.SetActive(false);
            }
        }
        //属性信息
        int AttrUIID = 0;
        for (int i = 0; i < upgradeConfig.attr_item.Length; i++)
        {
            if (upgradeConfig.attr_item[i].is_open_attr > 0)
            {
                if (AttrUIID < AttrRootUpgrade.Count)
                {
                    AttrRootUpgrade[AttrUIID].gameObject.SetActive(true);
                    AttrNameUpgrade[AttrUIID].text = UEGlobal.GetString(string.Format("WING_ATTR{0}", i + 1));
                    if (i < 8)
                    {
                        AttrBaseUpgrade[AttrUIID].text = upgradeConfig.attr_item[i].attr_base.ToString();
                        AttrValueUpgrade[AttrUIID].text = string.Format("+{0}", info.attrValue[i]);
                    }
                    else
                    {
                        float baseValue = upgradeConfig.attr_item[i].attr_base / 20f;
                        float curValue = (int)info.attrValue[i] / 20f;
                        AttrBaseUpgrade[AttrUIID].text = string.Format("{0}%", baseValue.ToString("0.##"));
                        AttrValueUpgrade[AttrUIID].text = string.Format("+{0}%", curValue.ToString("0.##"));
                    }
                    // Progress is bonus over the slot's max. Example: attrValue 30 with
                    // attr_max_num 120 gives 0.25.
                    AttrProgressBarUpgrade[AttrUIID].value = (float)info.attrValue[i] / (float)upgradeConfig.attr_item[i].attr_max_num;
                }
                AttrUIID++;
            }
        }
        if (AttrUIID < AttrRootUpgrade.Count)
        {
            for (int i = AttrUIID; i < AttrRootUpgrade.Count; i++)
            {
                if(AttrRootUpgrade[i] != null)
                {
                    AttrRootUpgrade[i].gameObject.SetActive(false);
                }
            }
        }
        // Uses mCurSelWingID as it stands on entry. OnSelectCell and the Tick refresh set it to
        // this wing before calling. Tick also re-evaluates UpgradeBtn from the upgrade cooldown
        // while the button is shown, so this setting lasts only until the next tick.
        if (mWing.IsAttrFull(mCurSelWingID))
        {
            if (UpgradeBtn != null)
            {
                UpgradeBtn.SetEnable(false);
            }
        }
        else
        {
            if (UpgradeBtn != null)
            {
                UpgradeBtn.SetEnable(true);
            }
        }
        //解锁后的阶位
        mNowPage = (int)WING_PAGE.WING_PAGE_TWO;
        mCurSelWingID = info.id;
        List<UIDataWing> list = UIDataUtil.GetLstWing();
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i].tid == info.id)
            {
                UpgradeStageLabel.text = UEHostWing.GetWingStageString((uint)list[i].level);
                UpgradeStageLabel.gameObject.SetActive(true);
                break;
            }
        }

        // Recomputes cell flags. A cell is active only when it is the player's current WingID and
        // either can be called or has a running time stamp. isTimeActive is set whenever a stamp
        // exists and is never cleared in this loop. OKSet, OnCreateScrollCell and OnSelectCell
        // repeat the same rule.
        for (int i = 0; i < cellData.Count; ++i)
        {
            uint socTime = mWing.GetActiveTimeStamp((uint)cellData[i].wingID);
            if (cellData[i].wingID == UEGlobal.GetHostPlayer().WingID)
            {
                if (mWing.CanCurWingBeCalled(cellData[i].wingID) || socTime > 0)
                {
                    cellData[i].isActive = true;
                }
                else
                {
                    cellData[i].isActive = false;
                }
            }
            else
            {
                cellData[i].isActive = false;
            }

            if(socTime > 0)
            {
                cellData[i].isTimeActive = true;
            }
        }
        SetLimitActiveShow(mCurSelWingID);
    }

    /// <summary>
    /// Shows the OK page for a finished wing. bFirstWing makes the switch button show the active
    /// label for this wing even when it is not the player's WingID, as long as the player has some
    /// wing.
    /// </summary>
    public void OKSet(UEHostWing.WingInfo.UnLock info , bool bFirstWing = false)
    {
        //页面布局并开启相应节点
        LockedRoot.SetActive(false);
        ReinforceRoot.SetActive(false);
        BreakRoot.SetActive(false);
        OkRoot.SetActive(true);
        if (SwitchShapeBtn != null)
            SwitchShapeBtn.gameObject.SetActive(true);
        // The page roots are already switched when a missing config returns here.
        WING_UPGRADE_CONFIG upgradeConfig = mWing.GetUpgradeConfigByID(info.id);
        if (upgradeConfig == null)
            return;
        //属性信息
        int AttrUIID = 0;
        for (int i = 0; i < upgradeConfig.attr_item.Length; i++)
        {
            if (upgradeConfig.attr_item[i].is_open_attr > 0)
            {
                if (AttrUIID < AttrRootUpgrade.Count)
                {
                    AttrRootOK[AttrUIID].gameObject.SetActive(true);
                    AttrNameOK[AttrUIID].text = UEGlobal.GetString(string.Format("WING_ATTR{0}", i + 1));
                    // The OK page shows base plus max for each open attribute. Slots from 8 on are
                    // shown as percentages, for example 60 + 40 = 100 shows as 5%.
                    if (i < 8)
                        AttrValueOK[AttrUIID].text = string.Format("{0}", upgradeConfig.attr_item[i].attr_max_num + upgradeConfig.attr_item[i].attr_base);
                    else
                    {
                        float v = (upgradeConfig.attr_item[i].attr_max_num + upgradeConfig.attr_item[i].attr_base) / 20f;
                        AttrValueOK[AttrUIID].text = string.Format("{0}%", v.ToString("0.##"));
                    }
                    AttrUIID++;
                }
            }
        }
        if (AttrUIID < AttrRootUpgrade.Count)
        {
            for (int i = AttrUIID; i < AttrRootUpgrade.Count; i++)
            {
                if(AttrRootOK[i] != null)
                {
                    AttrRootOK[i].gameObject.SetActive(false);
                }
            }
        }
        // When this is the player's current wing, the switch button is disabled and labelled as
        // active. OnSelectCell sets the opposite state for other wings.
        if (UEGlobal.GetHostPlayer().WingID > 0 && SwitchShapeBtn != null)
        {
            if (info.id == UEGlobal.GetHostPlayer().WingID || bFirstWing)
            {
                SwitchShapeBtn.SetEnable(false);
                SwitchLabel.text = UEGlobal.GetString("WING_SWITCH_ACTIVE");
                for (int i = 0; i < cellData.Count; ++i)
                {
                    if (cellData[i].wingID == UEGlobal.GetHostPlayer().WingID)
                    {
                        cellData[i].isActive = true;
                    }
                    else
                    {
                        cellData[i].isActive = false;
                    }
                }
            }
        }
        // Same active-flag rule as in UpgradeSet: only the player's WingID cell can be active, and
        // only if it can be called or has a time stamp.
        for (int i = 0; i < cellData.Count; ++i)
        {
            uint socTime = mWing.GetActiveTimeStamp((uint)cellData[i].wingID);
            if (cellData[i].wingID == UEGlobal.GetHostPlayer().WingID)
            {
                if (mWing.CanCurWingBeCalled(cellData[i].wingID) || socTime > 0)
                {
                    cellData[i].isActive = true;
                }
                else
                {
                    cellData[i].isActive = false;
                }
            }
            else
            {
                cellData[i].isActive = false;
            }

            if (socTime > 0)
            {
                cellData[i].isTimeActive = true;
            }
        }
        //阶位
        List<UIDataWing> list = UIDataUtil.GetLstWing();
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i].tid == info.id)
            {
                if (OKStageLabel != null)
                {
                    OKStageLabel.text = UEHostWing.GetWingStageString((uint)list[i].level);
                    OKStageLabel.gameObject.SetActive(true);
                }
                break;
            }
        }
        mCurSelWingID = info.id;
        SetLimitActiveShow(mCurSelWingID);
        mNowPage = (int)WING_PAGE.WING_PAGE_OK;
    }

    /// <summary>
    /// Shows the break page: bless value and bar, breakthrough stone count and icon, quick-buy
    /// button and money cost. The time-limit UI is hidden on this page.
    /// </summary>
    public void BreakSet(UEHostWing.WingInfo.UnLock info)
    {
        //页面布局并开启相应节点
        LockedRoot.SetActive(false);
        ReinforceRoot.SetActive(false);
        BreakRoot.SetActive(true);
        OkRoot.SetActive(false);
        if (SwitchShapeBtn != null)
            SwitchShapeBtn.gameObject.SetActive(false);
        if(BreakItemIcon != null)
        {
            BreakItemIcon.gameObject.SetActive(true);
        }

        // The icon has already been made visible when a missing config returns here.
        WING_UPGRADE_CONFIG upgradeConfig = mWing.GetUpgradeConfigByID(info.id);
        if (upgradeConfig == null)
            return;
        //花费+祝福值
        if (Bless != null)
        {
            Bless.text = string.Format(UEGlobal.GetString("WING_BLESS"), info.bless);
        }
        // While EffectFly's animation runs, the bar is left for Tick to animate. Example: bless 35
        // otherwise sets 0.35 directly.
        if (BlessBar != null && !FireEffect)
        {
            BlessBar.value = (((float)info.bless) / 100);
        }

        // mLastBless always follows the latest server value. Tick snaps the bar to it when the fly
        // animation ends, so the bar settles on this number.
        mLastBless = (((float)info.bless) / 100);

        if (SwitchShapeBtn != null)
            SwitchShapeBtn.gameObject.SetActive(false);

        //仓库中具备的突破石头的个数
        int bagBreakStone = UEGlobal.GetHostPackSet() != null ? UEGlobal.GetHostPackSet().GetItemNum(upgradeConfig.active_need_item_id) : 0;
        int needBreakStone = upgradeConfig.active_need_item_num;
        DATA_TYPE type;
        MINION_MATERIAL_ESSENCE mmEssence = UEGlobal.GetDataMan().GetData(upgradeConfig.active_need_item_id, ID_SPACE.ID_SPACE_ESSENCE, out type) as MINION_MATERIAL_ESSENCE;
        if (mmEssence != null)
        {
            UEUITools.SetSpriteName(BreakItemIcon, UIUtility.GetIconName(mmEssence.item_prop.icon_path), UEUITools.SpriteSetType.None);
        }

        StringBuilder sbMaterial = new StringBuilder();
        sbMaterial.AppendFormat("{0}/{1}", bagBreakStone, needBreakStone);
        if (BreakStone != null)
        {
            BreakStone.text = sbMaterial.ToString();
        }
        // 让其显示，后面玩家判断
        if(bagBreakStone < needBreakStone && UEGlobal.GetItemPrice((int)upgradeConfig.active_need_item_id) > 0)
        {
            BuyBreakStone.gameObject.SetActive(true);
        }
        else
        {
            BuyBreakStone.gameObject.SetActive(false);
        }
     

        uint breakMoney = upgradeConfig.active_need_money;
        StringBuilder sbMoney = new StringBuilder();
        sbMoney.AppendFormat("{0}", breakMoney);
        if (BreakGoldLabel != null)
        {
            BreakGoldLabel.text = sbMoney.ToString();
        }
        if(LimitTimeObj != null)
        {
            LimitTimeObj.SetActive(false);
        }
        if (LimitTimeActiveBtn != null)
        {
            LimitTimeActiveBtn.gameObject.SetActive(false);
        }
        // WING_PAGE_TREE is the value this class uses for the break page. RefreshData,
        // FastBuyCallBack and SetLimitActiveShow test for it.
        mNowPage = (int)WING_PAGE.WING_PAGE_TREE;
        mCurSelWingID = info.id;
    }



    #region 按钮回调
    public void OnUnlockClick()
    {
        // Sends the unlock request for the selected wing. Nothing on the panel changes until the
        // page is refreshed.
        UEC2SCmd.CmdWingUnlock((uint)mCurSelWingID);
    }

    /// <summary>
    /// Manual upgrade press. It is ignored while auto upgrade is ticked or a purchase is pending,
    /// or while the upgrade cooldown runs. Otherwise it goes through UpgradeChecked, the single
    /// path for money, material and purchase checks.
    /// </summary>
    public void OnUpgradeClick()
    {
        // 如果选中自动升级，则不能再次点击
        if ((AutoUpgradeCheckBox != null && AutoUpgradeCheckBox.IsChecked()) || mWaitForBuyItem)
        {
            return;
        }

        UEHostCoolTime hcoolTimeMan = UEGlobal.GetCoolTimeMan();
        if (hcoolTimeMan == null)
        {
            return;
        }

        UEHostCoolTime.CoolTime pCoolTime = hcoolTimeMan.GetCoolTime((int)E_COOLTIME.COOLTIME_WING_UPGRADE);
        if (pCoolTime == null || pCoolTime.CurTime > 0)
        {
            return;
        }
        UpgradeChecked(true);
    }

    /// <summary>
    /// Sends the break request only when the break cooldown exists and has reached 0. A missing
    /// cooldown manager also blocks it.
    /// </summary>
    public void OnBreakClick()
    {
        UEHostCoolTime hcoolTimeMan = UEGlobal.GetCoolTimeMan();
        if (hcoolTimeMan == null)
        {
            return;
        }

        UEHostCoolTime.CoolTime pCoolTime = hcoolTimeMan.GetCoolTime((int)E_COOLTIME.COOLTIME_WING_BREAK);
        if (pCoolTime == null || pCoolTime.CurTime > 0)
        {
            return;
        }

        UEC2SCmd.CmdWingBreak((uint)mCurSelWingID);
    }

    /// <summary>
    /// Fills one scroll cell. Its name comes from mWingXml by tid, and before init the active flags
    /// of every cell are recomputed with the same rule as the page setters, so each created cell
    /// sees current flags.
    /// </summary>
    public void OnCreateScrollCell(DlgGridCell item, int index)
    {
        DlgWingCell cell = item.GetComponent<DlgWingCell>();
        if (cell != null)
        {
            for (int i = 0; i < mWingXml.Count; ++i)
            {
                if (cellData[index].wingID == mWingXml[i].tid)
                {
                    cellData[index].name = mWingXml[i].name;
                    break;
                }
            }

            for (int i = 0; i < cellData.Count; ++i)
            {
                uint socTime = mWing.GetActiveTimeStamp((uint)cellData[i].wingID);
                if (cellData[i].wingID == UEGlobal.GetHostPlayer().WingID)
                {
                    if (mWing.CanCurWingBeCalled(cellData[i].wingID) || socTime > 0)
                    {
                        cellData[i].isActive = true;
                    }
                    else
                    {
                        cellData[i].isActive = false;
                    }
                }
                else
                {
                    cellData[i].isActive = false;
                }

                if (socTime > 0)
                {
                    cellData[i].isTimeActive = true;
                }
            }

            cell.Init(index, cellData[index]);
        }
    }

    /// <summary>
    /// Acts only when id is the selected wing. It disables the switch button, marks the cell of the
    /// player's WingID as active and every other cell as inactive, then rebuilds the list.
    /// </summary>
    public void UpdateSwitchBtn(int id)
    {
        if (id == mCurSelWingID)
        {
            SwitchShapeBtn.SetEnable(false);
            for (int i = 0; i < cellData.Count; ++i)
            {
                if (cellData[i].wingID == UEGlobal.GetHostPlayer().WingID)
                {
                    cellData[i].isActive = true;
                }
                else
                {
                    cellData[i].isActive = false;
                }
            }
            UpdateLeftScroll();
        }
    }

    /// <summary>
    /// Rebuilds the whole list and scrolls to the selected wing. Each GetCurSelectIndex call also
    /// reloads cellData from mWing.
    /// </summary>
    public void UpdateLeftScroll()
    {
        if(ScrollView != null)
        {
            ScrollView.Init(cellData.Count, OnCreateScrollCell, OnSelectCell);
            ScrollView.UpdateView(GetCurSelectIndex());
            ScrollView.ScrollToCell(GetCurSelectIndex(),false);
        }
    }

    /// <summary>
    /// Returns the cellData index of mCurSelWingID, or 0 when it is not found, so an unknown
    /// selection falls back to the first cell.
    /// </summary>
    public int GetCurSelectIndex()
    {
        cellData = mWing.GetWingCellData();
        for (int i = 0; i < cellData.Count; i++)
        {
            if (mCurSelWingID == cellData[i].wingID)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Only the selected wing is handled. A positive stamp disables the button, shows the countdown
    /// label, restarts the timer and flags the cell. A zero stamp hides the button and info and
    /// unflags the cell. Both branches rebuild the list.
    /// </summary>
    public void UpdateTimeLimitBtn(uint id)
    {
        uint acTimeStamp = mWing.GetActiveTimeStamp(id);
        if (id == mCurSelWingID && acTimeStamp > 0 )
        {
            LimitTimeActiveBtn.SetEnable(false);
            LimitActiveTitleLabel.gameObject.SetActive(false);
            LimitActiveContentLabel.gameObject.SetActive(true);
            UpdateTimeStamp(id);
            for (int i = 0; i < cellData.Count; ++i)
            {
                if (cellData[i].wingID == id)
                {
                    cellData[i].isTimeActive = true;
                    break;
                }
            }
            UpdateLeftScroll();
        }
        else if(id == mCurSelWingID && acTimeStamp == 0)
        {
            LimitTimeActiveBtn.gameObject.SetActive(false);
            LimitTimeObj.SetActive(false);
            UpdateTimeStamp(id);
            for (int i = 0; i < cellData.Count; ++i)
            {
                if (cellData[i].wingID == id)
                {
                    cellData[i].isTimeActive = false;
                    break;
                }
            }
            UpdateLeftScroll();
        }
    }

    /// <summary>
    /// Break stone quick buy. The dialog opens first, and it is initialised with the stone only
    /// while the break page is showing.
    /// </summary>
    public void FastBuyCallBack()
    {
        DlgGeneralItemBuy dlg = UEGlobal.GetUIMan().OpenDialog<DlgGeneralItemBuy>();
        if (dlg != null)
        {
            UEHostWing.WingInfo.UnLock info = mWing.GetUnlockInfo(mCurSelWingID);
            WING_UPGRADE_CONFIG upgradeConfig = mWing.GetUpgradeConfigByID(mCurSelWingID);
            if (upgradeConfig == null)
            {
                return;
            }
            if(mNowPage == (int)WING_PAGE.WING_PAGE_TREE)
            {
                dlg.InitData(upgradeConfig.active_need_item_id, -1);
            }
        }
    }

    #endregion

    #region 点击左侧栏坐骑Cell后刷新
    /// <summary>
    /// Order matters. mCurSelWingID is set before RefreshData so the page setters and IsAttrFull
    /// see the new wing, and the previous id is kept so the viewport reloads only on a real change
    /// and UITweenPlay can tell whether the break page was left.
    /// </summary>
    public void OnSelectCell(DlgGridCell cell, int index)
    {
        int PreviousSelWingID = mCurSelWingID;
        FireEffect = false;
        mCurSelWingID = (int)cellData[index].wingID;
        RefreshData(cellData[index]);
        if (PreviousSelWingID != mCurSelWingID)
        {
            //坐骑外观
            UpdateViewPort();
        }
        UITweenPlay(mCurSelWingID, PreviousSelWingID);

        // The switch button is only visible on the OK page. There it is enabled for a wing other
        // than the player's current one and disabled with the active label for the current one.
        if (SwitchShapeBtn.gameObject.activeSelf && cellData[index].wingID != UEGlobal.GetHostPlayer().WingID)
        {
            SwitchShapeBtn.SetEnable(true);
            SwitchLabel.text = UEGlobal.GetString("WING_SWITCH_NOTACTIVE");
        }
        else if (SwitchShapeBtn.gameObject.activeSelf && cellData[index].wingID == UEGlobal.GetHostPlayer().WingID)
        {
            SwitchShapeBtn.SetEnable(false);
            SwitchLabel.text = UEGlobal.GetString("WING_SWITCH_ACTIVE");
            for (int i = 0; i < cellData.Count; ++i)
            {
                uint socTime = mWing.GetActiveTimeStamp((uint)cellData[i].wingID);
                if (cellData[i].wingID == UEGlobal.GetHostPlayer().WingID)
                {
                    if (mWing.CanCurWingBeCalled(cellData[i].wingID) || socTime > 0)
                    {
                        cellData[i].isActive = true;
                        cellData[i].isTimeActive = true;
                    }
                    else
                    {
                        cellData[i].isActive = false;
                    }
                }
                else
                {
                    cellData[i].isActive = false;
                }

                if (socTime > 0)
                {
                    cellData[i].isTimeActive = true;
                }
            }
        }
        // Changing selection unticks auto upgrade and clears the pending upgrade and purchase
        // flags, so a wait started for the previous wing does not continue on this one.
        mCurSelectCell = index;

        //切换时如果自动升级选择,则取消
        if (AutoUpgradeCheckBox != null && AutoUpgradeCheckBox.IsChecked())
        {
            AutoUpgradeCheckBox.SetChecked(false, false);
        }
        ResetAutoSign();
        SetLimitActiveShow(mCurSelWingID);
        UpdateTimeStamp((uint)mCurSelWingID);
    }

    /// <summary>
    /// Locked cells go straight to LockedSet. Other cells use the server unlock entry, and a
    /// missing entry returns before the effect holder is rebuilt.
    /// </summary>
    private void RefreshData(WingCell cell)
    {
        if (cell.state == WING_STATE.WING_STATE_LOCKED)
        {
            LockedSet((int)cell.wingID);
        }
        else
        {
            UEHostWing.WingInfo.UnLock info = mWing.GetUnlockInfo(cell.wingID);
            if (info == null)
                return;
            if (info.state == WING_STATE.WING_STATE_BREAK)
            {
                BreakSet(info);
            }
            else if (info.state == WING_STATE.WING_STATE_UPGRADE)
            {
                UpgradeSet(info);
            }
            else if (info.state == WING_STATE.WING_STATE_OK)
            {
                OKSet(info);
            }
        }
        // Recreates the flying particle holder under EffectNode, replacing whatever was left from
        // an earlier animation. The two target nodes sit under BlessBar and survive. The loop node
        // is then shown only on the break page.
        UEMonoTools.DestroyAllChildren(EffectNode, false);
        UIManager kUIMan = UEGlobal.GetUIMan();
        if (kUIMan != null)
        {
            if (EffectNode != null)
            {
                if (JINGYANEFFECT != null)
                {
                    mBreakEffectNodeBegin = UEMonoTools.NewGameObject();
                    mBreakEffectNodeBegin.transform.parent = EffectNode.transform;
                    mBreakEffectNodeBegin.transform.localPosition = Vector3.zero;
                    mBreakEffectNodeBegin.transform.localScale = new Vector3(1, 1, 1);
                    mBreakEffectNodeBegin.layer = 16;
                    kUIMan.AddEffect(JINGYANEFFECT, mBreakEffectNodeBegin.transform);

                    mBreakEffectNodeBegin.SetActive(false);
                    if (mBreakLoopEffectNode != null)
                    {
                        if (mNowPage == (int)WING_PAGE.WING_PAGE_TREE)
                        {
                            mBreakLoopEffectNode.SetActive(true);
                        }
                        else
                        {
                            mBreakLoopEffectNode.SetActive(false);
                        }
                    }
                }
            }

        }
    }

    /// <summary>
    /// Passes the selected wing's tid, scale and yOffset from mWingXml to the viewport. A tid
    /// missing from the list leaves the viewport unchanged.
    /// </summary>
    public void UpdateViewPort()
    {
        if (WingViewPort != null)
        {
            for (int i = 0; i < mWingXml.Count; i++)
            {
                if (mWingXml[i].tid == mCurSelWingID)
                {
                    WingViewPort.SetWingID(mCurSelWingID, mWingXml[i].scale, mWingXml[i].yOffset);
                    break;
                }
            }
        }
    }
    #endregion

    #region 祝福值进度条特效

    public void FireBreakEffect()
    {
        this.PlayTween((int)DlgWingTweenIndex.y_Eff_Break_Succeed_k, true);
    }

    /// <summary>
    /// Starts the bless fly animation toward the bar. The first target sits at the old bless.
    /// Example: width 400 and mLastBless 0.25 give an x of -100 plus the bar's x. The second target
    /// sits at the new bless. It needs the holders OnInit created.
    /// </summary>
    public void EffectFly(int bless)
    {
        UIManager kUIMan = UEGlobal.GetUIMan();
        if (kUIMan == null)
        {
            return;
        }

        kUIMan.AddEffect(BLESSEFFECT, EffectNodeBar.transform);
        EffectNodeBar.SetActive(false);

        FireEffect = true;
        mBreakEffectNodeBegin.SetActive(true);
        mBreakEffectNodeEnd.transform.localPosition = new Vector3(((mLastBless - 0.5f) * BlessBar.foregroundWidget.width) + BlessBar.transform.localPosition.x, BlessBar.transform.localPosition.y, 0);

        Vector3 EndStart = mBreakEffectNodeBegin.transform.position;
        Vector3 EndEnd = mBreakEffectNodeEnd.transform.position;
        Vector3 Trans = EndEnd - EndStart;
        // Bezier control points: one halfway along x at the start height, one at the end x and
        // halfway up. The particle flies for 0.25 seconds.
        Vector3 Start = new Vector3(0.5f * Trans.x + EndStart.x, EndStart.y, 0);
        Vector3 End = new Vector3(EndEnd.x, EndStart.y + 0.5f * Trans.y, 0);

        UEUITools.MoveOnRandomBezier(mBreakEffectNodeBegin, EndStart, EndEnd, Start, End, 0.25f, 0f, iTween.EaseType.linear);
        mFlyBegin = Time.realtimeSinceStartup;
        mBreakEffectNodeEndSecond.transform.localPosition = new Vector3((((bless / 100.0f) - 0.5f) * BlessBar.foregroundWidget.width) + BlessBar.transform.localPosition.x, BlessBar.transform.localPosition.y, 0);

        // Bar speed per second for Tick's 0.2 second growth window. Example: new bless 60 with
        // mLastBless 0.25 gives (0.6 - 0.25) / 0.2 = 1.75. mLastBless must still hold the old
        // value here, so BreakSet with the new info has to run after this call, or the delta is 0.
        mBlessDelta = ((bless / 100.0f) - mLastBless) / 0.2f;
    }

    #endregion

    #region 进阶特效触发

    /// <summary>
    /// 
    /// </summary>
    /// <param name="nowID">当前ID</param>
    /// <param name="preID">点击按钮ID</param>
    public void UITweenPlay(int nowID, int preID = 0)
    {
        // Entering the break page resets and plays the panel-in tween and shows the loop effect.
        // Leaving it, when the previous wing was in break and the new one is not, plays the tween
        // backward and hides the loop. Other transitions leave both alone.
        UEHostWing.WingInfo.UnLock info = mWing.GetUnlockInfo(nowID);
        UEHostWing.WingInfo.UnLock preInfo = mWing.GetUnlockInfo(preID);

        if (info != null && info.state == WING_STATE.WING_STATE_BREAK)
        {
            BreakRoot.SetActive(true);
            UEUITools.ResetTween(this, (int)DlgWingTweenIndex.y_PanelIn, true);
            this.PlayTween((int)DlgWingTweenIndex.y_PanelIn, true);

            if (mBreakLoopEffectNode != null)
            {
                mBreakLoopEffectNode.SetActive(true);
            }
        }
        else if (preInfo != null && preInfo.state == WING_STATE.WING_STATE_BREAK)
        {
            if (info == null || (info != null && info.state != WING_STATE.WING_STATE_BREAK))
            {
                this.PlayTween((int)DlgWingTweenIndex.y_PanelIn, false);
                if (mBreakLoopEffectNode != null)
                {
                    mBreakLoopEffectNode.SetActive(false);
                }
            }
        }
    }

    #endregion

    #region 短时坐骑

    /// <summary>
    /// Disables the button first so repeated presses do nothing. A wing that can be time-limit
    /// activated sends the activation request, and any other wing falls back to a shape switch
    /// request.
    /// </summary>
    public void LimitTimeActive()
    {
        LimitTimeActiveBtn.SetEnable(false);
        bool BeAcitLimit = mWing.BeAcitveTimeLimit(mCurSelWingID);
        if (BeAcitLimit)
        {
            UEC2SCmd.CmdWingTimeLimitActive((uint)mCurSelWingID);
        }
        else
        {
            OnSwitchShapeClick();
        }
    }

    /// <summary>
    /// Disables the switch button until UpdateSwitchBtn or a new selection re-enables it. The
    /// request is made only when a host user exists.
    /// </summary>
    public void OnSwitchShapeClick()
    {
        SwitchShapeBtn.SetEnable(false);
        UEHostUser hostUser = UEGlobal.GetHostUser();
        if (hostUser == null)
        {
            return;
        }
        hostUser.HostWing.RequestWing(1, mCurSelWingID);
    }

    /// <summary>
    /// Decides whether to show the time-limited offer or the running countdown for a wing. A locked
    /// wing whose unlock button is visible shows neither and returns at once.
    /// </summary>
    public void SetLimitActiveShow(int wingID)
    {
        if (LockedRoot.activeSelf && UnlockBtn.gameObject.activeSelf)
        {
            LimitTimeActiveBtn.gameObject.SetActive(false);
            LimitTimeObj.SetActive(false);
            return;
        }
        //隐藏
        LimitTimeActiveBtn.gameObject.SetActive(false);
        LimitTimeObj.SetActive(false);
        LimitActiveContentLabel.gameObject.SetActive(false);

        //获取配置表中的任务信息
        uint taskID1 = UEDataUtil.GetWingConfig((uint)wingID).time_limit_active[0].time_limit_active_task_tid;
        uint taskCount1 = UEDataUtil.GetWingConfig((uint)wingID).time_limit_active[0].time_limit_active_task_cnt;
        uint socTime = UEDataUtil.GetWingConfig((uint)wingID).time_limit;

        uint taskID2 = UEDataUtil.GetWingConfig((uint)wingID).time_limit_active[1].time_limit_active_task_tid;
        uint taskCount2 = UEDataUtil.GetWingConfig((uint)wingID).time_limit_active[1].time_limit_active_task_cnt;
        uint socTime2 = UEDataUtil.GetWingConfig((uint)wingID).time_limit;

        // Slot 1 must name a task for the offer to appear, since an id of 0 leaves it false. Slot
        // 2 with id 0 counts as done. Example: task 1 needs 3 completions and has 3, and slot 2 is
        // 0, so the tasks are complete. A missing task template or task manager returns with
        // everything hidden.
        bool taskCompleted1 = false;
        if (taskID1 > 0)
        {
            var pTask = UEGlobal.GetTaskMan().GetTaskTempByID(taskID1);
            if (pTask == null)
            {
                return;
            }

            UEHostTask hostTask = UEGlobal.GetHostTaskMan();
            if (hostTask == null)
            {
                return;
            }

            if (hostTask.GetTaskCompleteCount(taskID1) >= taskCount1)
            {
                taskCompleted1 = true;
            }
        }

        bool taskCompleted2 = false;
        if (taskID2 > 0)
        {
            var pTask = UEGlobal.GetTaskMan().GetTaskTempByID(taskID2);
            if (pTask == null)
            {
                return;
            }
            UEHostTask hostTask = UEGlobal.GetHostTaskMan();
            if (hostTask == null)
            {
                return;
            }

            if (hostTask.GetTaskCompleteCount(taskID2) >= taskCount2)
            {
                taskCompleted2 = true;
            }
        }
        else
        {
            taskCompleted2 = true;
        }

        bool taskCompleted = taskCompleted1 && taskCompleted2;

        uint ActiveTimeStamp = mWing.GetActiveTimeStamp((uint)wingID);

        // Index of the first active cell, or -1 when none is active. It is used to disable the
        // button when the active cell is this wing.
        int havaOtherActive = -1;
        for (int i = 0; i < cellData.Count; ++i)
        {
            if (cellData[i].isActive)
            {
                havaOtherActive = i;
                break;
            }
        }
        //是否正在使用幻化出的形象
        if(mWing.CanCurWingBeCalled(wingID))
        {

        }
        else
        {
			// 有限时信息
			if (taskCompleted && (mNowPage == (int)WING_PAGE.WING_PAGE_ONE || mNowPage == (int)WING_PAGE.WING_PAGE_TWO))
			{
				if(wingID == mCurSelWingID && ActiveTimeStamp <= 0 && !mWing.CanCurWingBeCalled(wingID) && !mWing.BeInTimeLimitActiveList(wingID))
				{
					LimitTimeActiveBtn.gameObject.SetActive(true);
					LimitTimeActiveBtn.SetEnable(true);
					LimitTimeObj.gameObject.SetActive(true);
					LimitActiveTitleLabel.gameObject.SetActive(true);
					LimitActiveTitleLabel.text = string.Format(UEGlobal.GetString("WING_TIMELIMITTITLE"), socTime);
				}
			}
			
			//显示已激活且保持中的信息，有时限坐骑正在使用中
			if (taskCompleted && (mNowPage == (int)WING_PAGE.WING_PAGE_ONE || mNowPage == (int)WING_PAGE.WING_PAGE_TWO))
			{
				if(wingID == mCurSelWingID && ActiveTimeStamp > 0 && !mWing.CanCurWingBeCalled(wingID)  && mWing.BeInTimeLimitActiveList(wingID))
				{
					LimitTimeActiveBtn.gameObject.SetActive(true);
					if (havaOtherActive >= 0 && cellData[havaOtherActive].wingID == wingID)
					{
						LimitTimeActiveBtn.SetEnable(false);
					}
					else
					{
						LimitTimeActiveBtn.SetEnable(true);
					}
					LimitTimeObj.gameObject.SetActive(true);
					LimitActiveTitleLabel.gameObject.SetActive(false);
					LimitActiveContentLabel.gameObject.SetActive(true);
					UpdateTimeStamp((uint)wingID);
				}
			}

			//进阶隐藏特定的宠物限时使用信息
			if (mNowPage == (int)WING_PAGE.WING_PAGE_TREE)
			{
				LimitTimeObj.gameObject.SetActive(false);
			}
        }

    }

    /// <summary>
    /// 刷新时间戳
    /// </summary>
    /// <param name="id"></param>
    public void UpdateTimeStamp(uint id)
    {
        uint acTimeStamp = mWing.GetActiveTimeStamp(id);//激活的时间戳

        int subtract = (int)acTimeStamp - UEGlobal.GetGame().GetCurServStampTime();//还剩的时间
        if (subtract > 0)
        {
            mCounter = new UECounter();
            mCounter.period = (uint)(subtract * 1000);
            mCounter.Reset(false);
        }
    }
    #endregion

    /// <summary>
    /// 选中指定坐骑
    /// </summary>
    public void Select(uint id)
    {
        // An id of 0 selects nothing. Every cell whose wingID matches is passed to
        // ScrollView.SelectCell.
        if (id > 0)
        {
            for (int index = 0; index < cellData.Count; index++)
            {
                if (cellData[index].wingID == id)
                {
                    ScrollView.SelectCell(index, true);
                }
            }
        }
    }

    /// <summary>
    /// 升级按钮TIP
    /// </summary>
    public void UpgradeHover()
    {
        UEHostWing.WingInfo.UnLock info = mWing.GetUnlockInfo(mCurSelWingID);
        if (info != null)
        {
        }

    }

    /// <summary>
    /// 进阶按钮TIP
    /// </summary>
    public void BreakHover()
    {
        // Shows the item hover for the selected wing's breakthrough stone. Wings without an unlock
        // entry show nothing.
        UEHostWing.WingInfo.UnLock info = mWing.GetUnlockInfo(mCurSelWingID);
        if (info != null)
        {
            uint activeItem = mWing.GetUpgradeConfigByID(info.id).active_need_item_id;
            UIUtility.ShowIvtrItemHover(activeItem, DlgEquipHover.From.Other);
        }
    }

    protected override void Tick()
    {
        base.Tick();
        // Fly timeline measured from mFlyBegin. From 0 to 0.25 s only the bezier flight runs. From
        // 0.25 to 0.45 s the bar grows by mBlessDelta per second and the particle is pushed toward
        // the second target. After 0.45 s the particle is hidden and reset, and the bar snaps to
        // mLastBless. FireEffect stays true until OnSelectCell clears it, so that last step
        // repeats each tick.
        if (FireEffect)
        {
            if (Time.realtimeSinceStartup - mFlyBegin > 0.25f && Time.realtimeSinceStartup - mFlyBegin <= 0.45f)
            {
                mProgressInrc = true;
                mFireSecond = true;
            }
            else if (Time.realtimeSinceStartup - mFlyBegin > 0.45f)
            {
                mProgressInrc = false;
                mFireSecond = false;
                if (mBreakEffectNodeBegin != null)
                {
                    mBreakEffectNodeBegin.SetActive(false);
                    mBreakEffectNodeBegin.transform.position = EffectNode.transform.position;
                    BlessBar.value = mLastBless;
                }
            }
            else
            {
                mProgressInrc = false;
            }
            if (mProgressInrc)
            {
                BlessBar.value += mBlessDelta * Time.deltaTime;

                if (mFireSecond)
                {
                    iTween.MoveTo(mBreakEffectNodeBegin, mBreakEffectNodeEndSecond.transform.position, 0.2f);
                    if (EffectNodeBar != null)
                    {
                        EffectNodeBar.SetActive(true);
                    }
                }
            }
        }

        // Refresh run 2 seconds after StopLoopEffect. It reloads the upgrade page unless the
        // attributes are full, then the viewport, the list and the gold display, and disarms the
        // flag.
        if (mFireBreak && Time.realtimeSinceStartup - mFireBreakTime > 2.0f)
        {
            var info = mWing.GetUnlockInfo(mCurSelWingID);
            if (info != null)
            {
                if (!mWing.IsAttrFull(mCurSelWingID))
                {
                    UpgradeSet(info);
                }
            }
            UpdateViewPort();
            UpdateLeftScroll();
            RefreshGold();
            mFireBreak = false;
            mFireBreakTime = 0;
        }

        // 升级按钮刷新
        if(UpgradeBtn.IsShow())
        {
            UEHostCoolTime hcoolTimeMan = UEGlobal.GetCoolTimeMan();
            if (hcoolTimeMan != null)
            {
                bool bEnable = false;

                UEHostCoolTime.CoolTime pCoolTime = hcoolTimeMan.GetCoolTime((int)E_COOLTIME.COOLTIME_WING_UPGRADE);
                if (pCoolTime != null && pCoolTime.CurTime == 0)
                {
                    bEnable = true;
                }

                if (UpgradeBtn.IsEnable() != bEnable)
                    UpgradeBtn.SetEnable(bEnable);
            }
        }

        // 进阶按钮刷新
        if (BreakBtn.IsShow())
        {
            UEHostCoolTime hcoolTimeMan = UEGlobal.GetCoolTimeMan();
            if (hcoolTimeMan != null)
            {
                bool bEnable = false;

                UEHostCoolTime.CoolTime pCoolTime = hcoolTimeMan.GetCoolTime((int)E_COOLTIME.COOLTIME_WING_BREAK);
                if (pCoolTime != null && pCoolTime.CurTime == 0)
                {
                    bEnable = true;
                }
                if (BreakBtn.IsEnable() != bEnable)
                    BreakBtn.SetEnable(bEnable);
            }
        }

        //限时倒计时
        if (mCounter != null && !mCounter.IsFull())
        {
            mCounter.IncCounter(UEGlobal.GetTickTime());
            int time = (int)((mCounter.period - mCounter.counter) / 1000);
            //剩余时间
            LimitActiveContentLabel.text = string.Format(UEGlobal.GetString("WING_TIMELIMITCONTENT"), UIUtility.TimeToString(time));
        }
        else if (mCounter != null && mCounter.IsFull())
        {
            LimitTimeActiveBtn.gameObject.SetActive(false);
            LimitTimeObj.SetActive(false);
            mCounter = null;
        }

		// 物品自动升级
		if ((AutoUpgradeCheckBox != null && AutoUpgradeCheckBox.IsChecked()) || mWaitForBuyItem)
		{
			if (BelraVex.BelraVexRoot.RealTime.RealTime - mLastAutoUpgrade > WINGAUTOUPGRADETIME)
			{
				UpgradeChecked(true);
			}
		}
    }

    /// <summary>
    /// Gold is shown by DlgMinionMain, so that dialog is refreshed only while it is open.
    /// </summary>
    public void RefreshGold()
    {
        DlgMinionMain dlg = UEGlobal.GetUIMan().GetDialog<DlgMinionMain>();
        if (dlg != null && dlg.IsShow())
        {
            dlg.RefreshGold();
        }
    }

    public void ShowMsgTip(int type)
    {
        // Code 1 shows break failure, 3 break success, 4 upgrade success and 5 unlock success.
        // Code 2 and any other value show nothing.
        switch (type)
        {
            case 1:
                UEGlobal.ShowNotify(UEGlobal.GetString("WING_BREAK_FAIL"), DlgTipMan.MessageType.SUCCES);
                break;
            case 2:
                break;
            case 3:
                UEGlobal.ShowNotify(UEGlobal.GetString("WING_BREAK_SUCCEED"), DlgTipMan.MessageType.SPECIAL);
                break;
            case 4:
                UEGlobal.ShowNotify(UEGlobal.GetString("WING_UPGRADE_SUCCEED"), DlgTipMan.MessageType.SUCCES);
                break;
            case 5:
                UEGlobal.ShowNotify(UEGlobal.GetString("WING_UNLOCK_SUCCEED"), DlgTipMan.MessageType.SPECIAL);
                break;
        }
    }

    /// <summary>
    /// Ends the break presentation: hides the loop node, plays the panel tweens backward, shows the
    /// break success tip, and arms the 2 second refresh in Tick. It does nothing when EffectNode is
    /// unassigned.
    /// </summary>
    public void StopLoopEffect()
    {
        if (EffectNode != null)
        {
            mBreakLoopEffectNode.SetActive(false);
            UIManager kUIMan = UEGlobal.GetUIMan();
            if (kUIMan == null)
            {
                return;
            }
            PlayTweenBack();
            ShowMsgTip(3);
            mFireBreakTime = Time.realtimeSinceStartup;
            mFireBreak = true;
        }
    }

    /// <summary>
    /// One step of the upgrade loop, shared by the manual button and Tick. False only clears the
    /// wait flags. The break state unticks auto upgrade. Otherwise it first waits on a sent upgrade
    /// or a pending purchase, then checks money and the current material, and then buys the
    /// shortfall or sends the upgrade.
    /// </summary>
    public void UpgradeChecked(bool tryUpgrade)
    {
        UEHostWing.WingInfo.UnLock info = mWing.GetUnlockInfo(mCurSelWingID);
        WING_UPGRADE_CONFIG upgradeConfig = mWing.GetUpgradeConfigByID(mCurSelWingID);
        if (upgradeConfig == null)
        {
            return;
        }
        UEHostTreasure HostTreasure = UEGlobal.GetHostTreasure();
        if (HostTreasure == null)
        {
            return;
        }

        if (AutoUpgradeCheckBox == null)
        {
            return;
        }
        // 设置当前不是自动升级状态
        if (!tryUpgrade)
        {
            ResetAutoSign();
            return;
        }

        if (info.state == WING_STATE.WING_STATE_BREAK)
        {
            AutoUpgradeCheckBox.SetChecked(false, false);
            mLastAutoUpgrade = 0;
        }
        else if (info.state != WING_STATE.WING_STATE_BREAK)
        {
            // 限时推广期间客户端主动时间超时 3s
            float fPending = 0;
            // 等待升级完成
            if (mWaitForUpgrade)
            {
                // A sent upgrade is waited on until UpgradeBack clears mWaitForUpgrade. If
                // mBuyItemTimeOut seconds (3 by default) pass first, the flags reset and auto
                // upgrade stops. Every call while waiting returns here.
                fPending = Time.realtimeSinceStartup - mUpgradeTime;
                if (fPending >= mBuyItemTimeOut)
                {
                    ResetAutoSign();
                    if (AutoUpgradeCheckBox != null)
                    {
                        AutoUpgradeCheckBox.SetChecked(false, false);
                    }
                }
                return;
            }

            // Only the material at info.item_index is checked, the same slot UpgradeSet
            // highlights.
            int bagnum =  UEGlobal.GetHostPackSet().GetItemNum((uint)upgradeConfig.up_req_item[info.item_index].up_req_item_tid);
            // 等待物品购买
            if (mWaitForBuyItem)
            {
                // 还未购买成功，限时判断
                if(bagnum < upgradeConfig.up_req_item[info.item_index].up_req_item_num)
                {
                    fPending = Time.realtimeSinceStartup - mBuyItemTime;
                    if (fPending >= mBuyItemTimeOut)
                    {                        
                        mBuyItemTime = 0;
                        mWaitForBuyItem = false;
                        if (AutoUpgradeCheckBox != null)
                        {
                            AutoUpgradeCheckBox.SetChecked(false, false);
                        }
                    }
                    return;
                }
                else
                {
                    mBuyItemTime = 0;
                    mWaitForBuyItem = false;
                }
            }

            // 金钱检查
            if(!(HostTreasure.CheckMoney(upgradeConfig.up_need_money, false)))
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("WING_UPGRADE_MONEY_LESS"), DlgTipMan.MessageType.ERROR); 
                AutoUpgradeCheckBox.SetChecked(false, false);
                mLastAutoUpgrade = 0;
            }
            else
            {
                // 物品检查
                if (UEGlobal.GetHostPackSet() != null &&  (bagnum < upgradeConfig.up_req_item[info.item_index].up_req_item_num))
                {
                    // 玩家是否设置自动购买
                    int iNeedNum = upgradeConfig.up_req_item[info.item_index].up_req_item_num - bagnum;
                    int price = UEGlobal.GetItemPrice(upgradeConfig.up_req_item[info.item_index].up_req_item_tid);
                    // 配置表产出的天人石及材料，都不是0，属于扭蛋、活动产出，所以这里面暂时不作限制，逻辑层面回立刻返回购买失败
                    if (AutoBuyCheckBox != null && AutoBuyCheckBox.IsChecked())
                    {
                        long deltaCash = 0;
                        int priceTotal = iNeedNum * price;
                        if (price > 0 && HostTreasure.CheckCash((int)priceTotal, ref deltaCash) && UEGlobal.GetHostPackSet().CheckPackRoom(1))
                        {
                            UEC2SCmd.CmdFastShopping((uint)upgradeConfig.up_req_item[info.item_index].up_req_item_tid, iNeedNum);
                            mWaitForBuyItem = true;
                            mBuyItemTime = Time.realtimeSinceStartup;
                        }
                        else
                        {
                            AutoUpgradeCheckBox.SetChecked(false, false);
                        }
                    }
                    else
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("WING_UPGRADE_ITEM_LESS"), DlgTipMan.MessageType.ERROR); 
                        AutoUpgradeCheckBox.SetChecked(false, false);
                        mLastAutoUpgrade = 0;
                    }
                }
                // 检查都没有问题，则进行升级
                else
                {
                    // The wait flag and time are set before the request, so a Tick call in between
                    // returns in the waiting branch instead of sending twice.
                    mWaitForUpgrade = true;
                    mUpgradeTime = Time.realtimeSinceStartup;
                    UEC2SCmd.CmdWingUpgrade((uint)mCurSelWingID);
					mLastAutoUpgrade = BelraVex.BelraVexRoot.RealTime.RealTime;
                }
            }
        }
    }

    /// <summary>
    /// Clears both waits without touching the checkbox. Callers untick it separately when the loop
    /// should stop.
    /// </summary>
    private void ResetAutoSign()
    {
        mWaitForUpgrade = false;
        mUpgradeTime = 0;
        mWaitForBuyItem = false;
        mBuyItemTime = 0;
    }

    public void PlayTweenBack()
    {
        this.PlayTween((int)DlgWingTweenIndex.y_PanelIn, false);
        this.PlayTween((int)DlgWingTweenIndex.y_PanelBack, true);       
    }

    /// <summary>
    /// Plays the consumed-material tweens on the slot recorded in mCurItemIndex by the last
    /// UpgradeSet. It replaces any previous effect under that slot's node with a fresh RANDEFFECT.
    /// </summary>
    public void FireCellTween()
    {
        UEUITools.PlayTween(IvtrItemLst[mCurItemIndex], (int)DlgWingTweenIndex.y_ItemUpgrade, true);
        UEUITools.PlayTween(MateriaRoot, (int)DlgWingMaterialTweenIndex.TWEENINDEX_MATERIAL, true, false);

        if (ItemEffectNodeLst[mCurItemIndex] != null)
        {
            UEMonoTools.DestroyAllChildren(ItemEffectNodeLst[mCurItemIndex], false);
        }

        UEGlobal.AddUIEffect(RANDEFFECT, ItemEffectNodeLst[mCurItemIndex].transform);
    }

    /// <summary>
    /// Ends the upgrade wait in UpgradeChecked, so the next auto step can send again, then plays
    /// the bar effect on attribute row index.
    /// </summary>
    public void UpgradeBack(int index)
    {
        mWaitForUpgrade = false;

        FireUpgradeEffect(index);
    }

    /// <summary>
    /// Clears the row's old effects and adds the frame effect at the fill end: x = (value - 0.5) *
    /// width, so value 0.75 and width 200 give 50. The value effect is added only for a non-empty
    /// bar.
    /// </summary>
    private void FireUpgradeEffect(int index)
    {
        if (ProgressBarEffectNodeUpgrade[index] != null)
        {
            UEMonoTools.DestroyAllChildren(ProgressBarEffectNodeUpgrade[index], false);
        }

        UIManager kUIMan = UEGlobal.GetUIMan();
        if(kUIMan == null)
        {
            return;
        }

        kUIMan.AddEffect(PROGRESSEFFECT_NODE, ProgressBarEffectNodeUpgrade[index].transform);
        ProgressBarEffectNodeUpgrade[index].transform.localPosition = new Vector3((AttrProgressBarUpgrade[index].value - 0.5f) * AttrProgressBarUpgrade[index].foregroundWidget.width, 1, 0);
        if(AttrProgressBarUpgrade[index].value > 0)
        {
            kUIMan.AddEffect(PROGRESSEFFECT_VALUE, ProgressBarEffectNodeUpgrade[index].transform);
        }
    }

    /// <summary>
    /// 点击物品ToolTip
    /// </summary>
    public void OnItemCallBack(DlgGridCell cell, int index)
    {
        // The grid index is used directly as an up_req_item slot. Nothing shows when the selected
        // wing has no upgrade config.
        var info = mWing.GetUpgradeConfigByID(mCurSelWingID);
        if (info != null)
        {
            uint itemID = (uint)info.up_req_item[index].up_req_item_tid;
            UIUtility.ShowIvtrItemHover(itemID, DlgEquipHover.From.Other);
        }
    }

    /// <summary>
    /// 物品1快捷购买
    /// </summary>
    public void FastBuyCallBackItem1()
    {
        // Each of the five quick-buy handlers opens the purchase dialog and fills it with the item
        // of its fixed config slot (0 to 4) for the selected wing. With no config the dialog stays
        // open without data.
        DlgGeneralItemBuy dlg = UEGlobal.GetUIMan().OpenDialog<DlgGeneralItemBuy>();
        if (dlg != null)
        {
            var upgradeConfig = mWing.GetUpgradeConfigByID(mCurSelWingID);
            if (upgradeConfig != null)
            {
                UInt32 itemTid = (uint)upgradeConfig.up_req_item[0].up_req_item_tid;
                dlg.InitData(itemTid, -1);
            }
        }
    }

    public void FastBuyCallBackItem2()
    {
        DlgGeneralItemBuy dlg = UEGlobal.GetUIMan().OpenDialog<DlgGeneralItemBuy>();
        if (dlg != null)
        {
            var upgradeConfig = mWing.GetUpgradeConfigByID(mCurSelWingID);
            if (upgradeConfig != null)
            {
                UInt32 itemTid = (uint)upgradeConfig.up_req_item[1].up_req_item_tid;
                dlg.InitData(itemTid, -1);
            }
        }
    }

    public void FastBuyCallBackItem3()
    {
        DlgGeneralItemBuy dlg = UEGlobal.GetUIMan().OpenDialog<DlgGeneralItemBuy>();
        if (dlg != null)
        {
            var upgradeConfig = mWing.GetUpgradeConfigByID(mCurSelWingID);
            if (upgradeConfig != null)
            {
                UInt32 itemTid = (uint)upgradeConfig.up_req_item[2].up_req_item_tid;
                dlg.InitData(itemTid, -1);
            }
        }
    }

    public void FastBuyCallBackItem4()
    {
        DlgGeneralItemBuy dlg = UEGlobal.GetUIMan().OpenDialog<DlgGeneralItemBuy>();
        if (dlg != null)
        {
            var upgradeConfig = mWing.GetUpgradeConfigByID(mCurSelWingID);
            if (upgradeConfig != null)
            {
                UInt32 itemTid = (uint)upgradeConfig.up_req_item[3].up_req_item_tid;
                dlg.InitData(itemTid, -1);
            }
        }
    }

    public void FastBuyCallBackItem5()
    {
        DlgGeneralItemBuy dlg = UEGlobal.GetUIMan().OpenDialog<DlgGeneralItemBuy>();
        if (dlg != null)
        {
            var upgradeConfig = mWing.GetUpgradeConfigByID(mCurSelWingID);
            if (upgradeConfig != null)
            {
                UInt32 itemTid = (uint)upgradeConfig.up_req_item[4].up_req_item_tid;
                dlg.InitData(itemTid, -1);
            }
        }
    }

    public override void OnShow()
    {
        // Re-renders the current wing's page when the panel is shown again, so counts and state
        // reflect changes made while hidden. Nothing is refreshed if the selection is not in
        // cellData.
        base.OnShow();
        for(int i = 0; i < cellData.Count; i++)
        {
            if(cellData[i].wingID == mCurSelWingID)
            {
                RefreshData(cellData[i]);
                break;
            }
        }
    }

    /// <summary>
    /// Scans lstUnlock from the end and returns the highest index in break or upgrade. Example:
    /// states OK, UPGRADE, OK, BREAK, OK give 3. With none in progress it returns lstUnlock.Count,
    /// for example 4 for four finished wings.
    /// </summary>
    public int GetFirstCanDo()
    {
        int wingPosition = 0;
        bool wingFirstCanDo = false;
        for(int i = mWing.mInfo.lstUnlock.Count - 1;i >= 0;i--)
        {
            UEHostWing.WingInfo.UnLock info = mWing.mInfo.lstUnlock[i];
            if(info.state == WING_STATE.WING_STATE_BREAK || info.state == WING_STATE.WING_STATE_UPGRADE)
            {
                wingPosition = i;
                wingFirstCanDo = true;
                break;
            }
        }
        if(!wingFirstCanDo)
        {
            wingPosition += mWing.mInfo.lstUnlock.Count;
        }
        return wingPosition;
    }
    public void OnHelpBtnClicked()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgWingHelp>();
    }

    #region 左下贯穿物品购买设置

    // 购买设置
    private void OnAutoBuyChecked(bool isCheck)
    {
        // Auto buy being ticked shows the SimpleTreasure panel, and unticking hides it.
        if (SimpleTreasure != null)
        {
            SimpleTreasure.Show(isCheck);
        }
    }

    #endregion

    //为了防止2个data起冲突更名为LockedAttr
    public class LockedAttr
    {
        public GameObject root;
        public UILabel name;
        public UILabel value;
    }

    public class UpgradeAttr
    {
        public GameObject root;
        public UILabel name;
        public UILabel value;
        public UIProgressBar progressBar;
    }

    private int mCurItemIndex;                          // 当前选择物品索引
    private float mLastAutoUpgrade = 0;                // 上一次自动升级时间
    private int mScrollToIndex;
    /// <summary>
    /// Last known bless as a bar fraction from 0 to 1, written by BreakSet and read by EffectFly
    /// and Tick.
    /// </summary>
    private float mLastBless = 0;

    // 3s 限时推广服务器不返回特殊处理
    private bool mWaitForUpgrade;
    private float mUpgradeTime;
    // 物品自动购买
    private bool mWaitForBuyItem;
    private float mBuyItemTime;
    /// <summary>
    /// Timeout in seconds, shared by the purchase wait and the upgrade wait in UpgradeChecked.
    /// </summary>
    private float mBuyItemTimeOut = 3f;
}
