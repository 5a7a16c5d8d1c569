using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// 坐骑界面
/// </summary>
public class DlgMount : DlgPanel
{
    /// <summary>
    /// Each value has its own list of page objects (LockedGroup, ReinforceGroup, BreakGroup,
    /// UpFullGroup). The values start at 1, so the field mNowPage starts as 0, which matches no
    /// member, and the first SwitchPage call always goes ahead.
    /// </summary>
    public enum PageState
    {
        Locked = 1,
        Reinforce = 2,
        Break = 3,
        UpFull = 4,
    }
    /// <summary>
    /// Result of GetMountShineResult, which picks one of the three progress layouts in
    /// SetProgressLabel: NOSHINE uses ProgressRoot[0], SHINE uses ProgressRoot[1] and FOUR uses
    /// ProgressRoot[2]. DEFAULT is returned only when the mount config is missing, and
    /// SetProgressLabel then returns before showing anything.
    /// </summary>
    public enum MOUNTPROGRESS : int
    {
        MOUNTPROGRESS_DEFAULT = 0,
        MOUNTPROGRESS_FOUR = 1,
        MOUNTPROGRESS_SHINE = 2,
        MOUNTPROGRESS_NOSHINE = 3,
    }
    public DlgScrollView ScrollView;
    public DlgGridView StarGridView;
    public DlgScrollView MountEquipPropScrollView;
    public DlgGridView MountEquipSlotGridView;
    public DlgSimpleTabView tabSwitchView;
    public DlgMountEquipSelect mountEquipSelectTip;
    /// <summary>
    /// Number of cells LockedSet builds in unlockGirdView for a locked mount.
    /// </summary>
    public const int unlockCellMaxNum = 3;
    /// <summary>
    /// Tween group played forward when the selected mount enters the breakthrough state and
    /// backward when it leaves it or finishes a breakthrough; UpgradeSet and upFull reset it on
    /// AttrAddListRoot.
    /// </summary>
    public const int fullStarTweenID = 9;
    /// <summary>
    /// Tween group that PlayTweenBack plays forward once a breakthrough completes.
    /// </summary>
    public const int BreakOkTweenID = 10;
    public DlgButton ButtonLottery;
    public DlgButton AttrBtn;
    public DlgButton SwitchShapeBtn;
    public UILabel SwitchLabel;
    public DlgButton UpgradeBtn;
    public DlgButton UnlockBtn;
    public DlgButton BreakBtn;
    public DlgCheckBox AutoUpgradeCheckBox;
    /// <summary>
    /// Each of these four lists holds the objects that belong to one PageState; ClearPage hides all
    /// four lists and SwitchPage then shows only the list for the new page. Null entries are
    /// skipped.
    /// </summary>
    public List<GameObject> LockedGroup;
    public List<GameObject> ReinforceGroup;
    public List<GameObject> BreakGroup;
    public List<GameObject> UpFullGroup;
    public GameObject NoMountEquipTip;
    public UILabel BattleNum;
    public UILabel MountUpgradeStone;
    public UILabel MountBreakStone;
    public UILabel MountGold;
    public UILabel UpgradeStoneTitle;
    public UILabel BreakGoldLabel;
    public UILabel Bless;
    public UILabel UpgradeTitle;
    public GameObject EffectNode;
    public DlgButton BuyUpgradeStone;
    public DlgButton BuyBreakStone;
    public GameObject BlessProgressbar;
    public DlgMountViewPort MountViewPort;
    public GameObject ModelRoot;
    /// <summary>
    /// Real time of the last auto-upgrade request. Tick sends another request once more than
    /// MOUNTAUTOUPGRADETIME has passed, and it is set back to 0 whenever auto upgrade stops.
    /// </summary>
    private float mLastAutoUpgrade = 0f;
    public UISprite UpgradeItemIcon;
    public UISprite BreakItemIcon;
    public DlgGridView unlockGirdView;
    private UEHostMount mMount = null;
    /// <summary>
    /// Id of the mount whose data fill the right-hand pages. Almost every handler reads it, and
    /// mCurSelectCell holds that mount's index in the left list.
    /// </summary>
    public int mCurSelMountID = 0;
    private int mCurSelectCell = 0;
    public PageState mNowPage;
    /// <summary>
    /// In every layout, slots 0 and 1 belong to the first milestone; each later milestone has an
    /// even slot shown while it is not yet reached and an odd slot shown once it is. The FOUR
    /// layout uses eight slots for four milestones (1, unlock_stage, activate_effect_stage, max
    /// stage), and the other two layouts use six slots for three. The Sprite lists are UILabels
    /// whose text holds the stage number.
    /// </summary>
    public List<GameObject> ProgressRoot;
    public List<UILabel> ProgressRootLabel1;
    public List<UILabel> ProgressRootSprite1;
    public List<UILabel> ProgressRootLabel2;
    public List<UILabel> ProgressRootSprite2;
    public List<UILabel> ProgressRootLabel3;
    public List<UILabel> ProgressRootSprite3;
    public UIProgressBar ProgressBar;
    public GameObject AttrRoot;
    public GameObject EffectNodeProgressBar;
    public GameObject GradeTipRoot;
    public GameObject AttrAddListRoot;
    public GameObject UpgradeEffectNode;
    private List<GameObject> mEffectList = new List<GameObject>();
    /// <summary>
    /// Effect paths passed to UIManager.AddEffect: the loop effect hangs under mBreakLoopEffectNode
    /// and the one-shot effect under BreakEffectNode.
    /// </summary>
    public string BREAKLOOPEFFECT = string.Empty;
    public string BREAKEFFECT = string.Empty;
    private const string UPGRADEEFFECT = "Effect&UI&Prefabs&UI_ZuoQiShengJi";
    private Vector3 mDeltaEffectPos = Vector3.zero;
    public DlgButton LimitTimeActiveBtn;
    public GameObject LimitTimeObj;
    public UILabel LimitActiveTitleLabel;
    public UILabel LimitActiveContentLabel;
    public DlgButton UpgradeItemBtn;
    public DlgButton BreakItemBtn;
    public DlgButton HelpBtn;
    public GameObject BreakEffectNode;
    public UILabel BlessCounterLabel;    
    /// <summary>
    /// Effect attached to mBreakEffectNodeBegin, the node that EffectFly sends flying from
    /// EffectNode to the progress bar.
    /// </summary>
    string JINGYANEFFECT = "Effect&UI&Prefabs&UI_JingYanHuoDe";
    /// <summary>
    /// mBreakEffectNodeBegin flies, mBreakEffectNodeEnd marks the old bless position on the bar and
    /// mBreakEffectNodeEndSecond marks the new one; OnInit creates all three and RefreshData
    /// recreates the first.
    /// </summary>
    private GameObject mUpragdeEffectNode;
    private GameObject mBreakEffectNodeBegin;
    private GameObject mBreakEffectNodeEnd;
    private GameObject mBreakEffectNodeEndSecond;
    /// <summary>
    /// Real time at which EffectFly started the flight; Tick uses it to split the animation into
    /// phases at 0.25 s and 0.45 s.
    /// </summary>
    private float mFlyBegin;
    /// <summary>
    /// True only in the 0.25 to 0.45 s window of the fly animation, while Tick raises the progress
    /// bar by mBlessDelta per second.
    /// </summary>
    private bool mProgressInrc = false;
    /// <summary>
    /// Bar growth per second, chosen so the bar covers the bless change in the 0.2 s growth window.
    /// </summary>
    private float mBlessDelta = 0;
    /// <summary>
    /// Set by EffectFly and cleared by OnSelectCell. While it is set, BreakSet leaves
    /// ProgressBar.value to the animation in Tick instead of writing it directly.
    /// </summary>
    public bool FireEffect { get; set; }
    private bool mFireSecond = false;
    public float MOUNTAUTOUPGRADETIME = 0.2f;
    private GameObject mBreakLoopEffectNode;
    string BLESSEFFECT = "Effect&UI&Prefabs&UI_JingDuTiao";
    /// <summary>
    /// Set by StopLoopEffect; two seconds later Tick refreshes the page, viewport and current list
    /// cell, then clears both fields.
    /// </summary>
    private bool mFireBreak = false;
    private float mFireBreakTime = 0f;
    /// <summary>
    /// Countdown for the timed activation, created by UpdateTimeStamp. It stays null until then,
    /// and Tick hides the activation widgets once it is full.
    /// </summary>
    private UECounter mCounter;
    /// <summary>
    /// mCounterForRedPoint fires every 500 ms to check the lottery red point; mCounterForBless
    /// fires every 1000 ms to redraw the bless-reset countdown.
    /// </summary>
    private UECounter mCounterForRedPoint;
    private UECounter mCounterForBless;
    /// <summary>
    /// Bless as a 0..1 fraction (Bless / 100, so 35 gives 0.35), stored by BreakSet and used as the
    /// start and final value of the fly animation.
    /// </summary>
    private float mLastBless = 0f;
    private UEMountMan mountMan;

    public DlgMount()
    {
        this.FireEffect = false;
        this.mLastBless = 0f;
    }

    public override void OnInit()
    {
        base.OnInit();  
        // The timers are built before the mountMan check, so Tick can run them even when OnInit
        // returns early.
        mCounterForRedPoint              = new UECounter();
        mCounterForRedPoint.period       = 500;
        mCounterForRedPoint.pause        = false;
        mCounterForBless                 = new UECounter();
        mCounterForBless.period          = 1000;
        mCounterForBless.pause           = false;

        // If no mount manager exists, OnInit returns before mMount is assigned and before any
        // callback is registered, so every method guarded on mountMan or mMount does nothing.
        mountMan = UEGlobal.GetMountMan();
        if (mountMan == null)
        {
            return;
        }
        if (ButtonLottery != null)
        {
            ButtonLottery.SetOnClickCallback(OnButtonLotteryClick);
        }
        if (AttrBtn != null)
        {
            AttrBtn.SetOnClickCallback(OnAttrClick);
        }
        if (SwitchShapeBtn != null)
        {
            SwitchShapeBtn.SetOnClickCallback(OnSwitchShapeClick);
        }
        if (BreakBtn != null)
        {
            BreakBtn.SetOnClickCallback(OnBreakClick);
        }
        if (UnlockBtn != null)
        {
            UnlockBtn.SetOnClickCallback(OnUnlockClick);
        }
        if (UpgradeBtn != null)
        {
            UpgradeBtn.SetOnClickCallback(OnUpgradeClick);
        }
        if (AutoUpgradeCheckBox != null)
        {
            AutoUpgradeCheckBox.SetOnCheckCallback(OnAutoUpgradeChecked);
        }
        if (BuyUpgradeStone != null)
        {
            BuyUpgradeStone.SetOnClickCallback(FastBuyCallBack);
        }
        if (BuyBreakStone != null)
        {
            BuyBreakStone.SetOnClickCallback(FastBuyCallBack);
        }
        if (LimitTimeActiveBtn != null)
        {
            LimitTimeActiveBtn.SetOnClickCallback(LimitTimeActive);
        }
        if (UpgradeItemBtn != null)
        {
            UpgradeItemBtn.SetOnClickCallback(UpgradeHover);
        }
        if (BreakItemBtn != null)
        {
            BreakItemBtn.SetOnClickCallback(BreakHover);
        }
        if (HelpBtn != null)
        {
            HelpBtn.SetOnClickCallback(HelpBtnHandler);
        }
        this.mMount = UEGlobal.GetHostMount();
        UIManager um = UEGlobal.GetUIMan();
        // Builds the animation anchors: three empty children at the local origin with unit scale
        // on layer 16, two of them under the progress bar. Effects load only when the mount UI
        // model may be loaded, and the flying node and loop node start hidden.
        if (um != null && EffectNode != null && JINGYANEFFECT != null)
        {
            mBreakEffectNodeBegin = UEMonoTools.NewGameObject();
            mBreakEffectNodeBegin.transform.parent = EffectNode.transform;
            mBreakEffectNodeBegin.transform.localPosition = Vector3.zero;
            mBreakEffectNodeBegin.transform.localScale = new Vector3(1, 1, 1);
            mBreakEffectNodeBegin.layer = 16;
            mBreakEffectNodeEnd    = UEMonoTools.NewGameObject();
            mBreakEffectNodeEnd.transform.parent = ProgressBar.transform;
            mBreakEffectNodeEnd.transform.localPosition = Vector3.zero;
            mBreakEffectNodeEnd.transform.localScale = new Vector3(1, 1, 1);
            mBreakEffectNodeEnd.layer = 16;
            mBreakEffectNodeEndSecond = UEMonoTools.NewGameObject();
            mBreakEffectNodeEndSecond.transform.parent = ProgressBar.transform;
            mBreakEffectNodeEndSecond.transform.localPosition = Vector3.zero;
            mBreakEffectNodeEndSecond.transform.localScale = new Vector3(1, 1, 1);
            mBreakEffectNodeEndSecond.layer = 16;
            if (UEGlobal.CanLoadUIModel(UEConfig.UIModelID.MOUNT))
                um.AddEffect(JINGYANEFFECT, mBreakEffectNodeBegin.transform);
            mBreakLoopEffectNode        = UEMonoTools.NewGameObject();
            mBreakLoopEffectNode.transform.parent = UpgradeEffectNode.transform;
            mBreakLoopEffectNode.transform.localPosition = Vector3.zero;
            mBreakLoopEffectNode.transform.localScale = new Vector3(1, 1, 1);
            mBreakLoopEffectNode.layer = 16;
            if (UEGlobal.CanLoadUIModel(UEConfig.UIModelID.MOUNT))
                um.AddEffect(BREAKLOOPEFFECT, mBreakLoopEffectNode.transform);
            mBreakEffectNodeBegin.SetActive(false);
            mBreakLoopEffectNode.SetActive(false);
        }
        // DataRefresh runs before the mount count and the first actionable index are read. An
        // index at or past the count falls back to the last mount: with 5 mounts and firstCanDo 7,
        // cell 4 is selected and scrolled to.
        mountMan.DataRefresh();
        int nMounts = this.mMount.GetAllMountIDs().Count;
        int firstCanDo = mountMan.GetFirstCanDo();
        if (ScrollView != null)
        {
            ScrollView.Init(nMounts, OnCreateScrollCell, OnSelectCell);
            if (firstCanDo >= nMounts)
            {
                ScrollView.UpdateView(nMounts - 1);
                ScrollView.ScrollToCell(nMounts - 1, false);
            }
            else
            {
                ScrollView.UpdateView(firstCanDo);
                ScrollView.ScrollToCell(firstCanDo, false);
            }
        }
    }

    /// <summary>
    /// Every unlock cell is given the selected mount id; the cell index plays no part.
    /// </summary>
    void OnInitGridCell(DlgGridCell cell, int cellIndex)
    {
        DlgMountUnlockCell unlockCell = cell as DlgMountUnlockCell;
        if (unlockCell != null)
        {
            unlockCell.Init(mCurSelMountID);
        }
    }

    /// <summary>
    /// The button shows only for an unlocked mount (data not null) on the Reinforce, Break or
    /// UpFull page whose level has reached the config unlock_stage. It is disabled and labelled
    /// active when that mount is already ActiveMount, in which case the list cell data are also
    /// rebuilt; otherwise it is enabled so the mount can be switched to.
    /// </summary>
    void SetSwitchShapeBtn(UEHostMount.MountInfo.UnLockMount data = null)
    {
        if (data != null)
        {
            if (this.mNowPage == DlgMount.PageState.Reinforce ||
                this.mNowPage == DlgMount.PageState.Break ||
                this.mNowPage == DlgMount.PageState.UpFull)
            {
                if (this.mMount != null &&
                    data.MountLevel >= UEDataUtil.GetMountConfig((uint)data.MountID).unlock_stage &&
                    SwitchShapeBtn != null)
                {
                    (SwitchShapeBtn as DlgButton).gameObject.SetActive(true);
                    // MountID is cast to uint to compare with ActiveMount, which is a uint.
                    if ((uint)data.MountID == this.mMount.ActiveMount)
                    {
                        SwitchShapeBtn.SetEnable(false, true);

                        // 切换坐骑的形态
                        SwitchLabel.text = UEGlobal.GetString("MOUNT_SWITCH_ACTIVE");
                        mountMan.SetCellData(false);
                    }
                    else
                    {
                        SwitchShapeBtn.SetEnable(true, true);
                        SwitchLabel.text = UEGlobal.GetString("MOUNT_SWITCH_NOTACTIVE");
                    }
                }
                else
                {
                    (SwitchShapeBtn as DlgButton).gameObject.SetActive(false);
                }
            }
            else
            {
                (SwitchShapeBtn as DlgButton).gameObject.SetActive(false);
            }
        }
        else
        {
            (SwitchShapeBtn as DlgButton).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hides every object of all four pages; SwitchPage calls it before showing the new page so no
    /// two page groups are visible together.
    /// </summary>
    void ClearPage()
    {
        for (int i = 0; i < LockedGroup.Count; i++)
        {
            if (LockedGroup[i] != null)
            {
                LockedGroup[i].SetActive(false);
            }
        }
        for (int i = 0; i < ReinforceGroup.Count; i++)
        {
            if (ReinforceGroup[i] != null)
            {
                ReinforceGroup[i].SetActive(false);
            }
        }
        for (int i = 0; i < BreakGroup.Count; i++)
        {
            if (BreakGroup[i] != null)
            {
                BreakGroup[i].SetActive(false);
            }
        }
        for (int i = 0; i < UpFullGroup.Count; i++)
        {
            if (UpFullGroup[i] != null)
            {
                UpFullGroup[i].SetActive(false);
            }
        }
    }

    void SwitchPage(DlgMount.PageState state)
    {
        // Returns early for the current page, so repeated UpdatePage calls for the same page do
        // not hide and re-show the groups.
        if (mNowPage == state)
        {
            return;
        }
        this.mNowPage = state;
        this.ClearPage();       
        switch (mNowPage)
        {
            case PageState.Locked:
                for (int i = 0; i < LockedGroup.Count; i++)
                {
                    if (LockedGroup[i] != null)
                    {
                        LockedGroup[i].SetActive(true);
                    }
                }
                break;
            case PageState.Reinforce:
                for (int i = 0; i < ReinforceGroup.Count; i++)
                {
                    if (ReinforceGroup[i] != null)
                    {
                        ReinforceGroup[i].SetActive(true);
                    }
                }
                break;
            case PageState.Break:
                for (int i = 0; i < BreakGroup.Count; i++)
                {
                    if (BreakGroup[i] != null)
                    {
                        BreakGroup[i].SetActive(true);
                    }
                }
                break;
            case PageState.UpFull:
                for (int i = 0; i < UpFullGroup.Count; i++)
                {
                    if (UpFullGroup[i] != null)
                    {
                        UpFullGroup[i].SetActive(true);
                    }
                }
                break;
            default:
                break;
        }
    }

    void LockedSet(int mountID)
    {
        if(mountMan == null || mMount == null)
            return;
        // The locked page is shown before the pack-set check, so a missing pack set leaves the
        // page visible but without unlock cells or button state.
        this.SwitchPage(DlgMount.PageState.Locked);
        UEHostPackSet PackSet = UEGlobal.GetHostPackSet();
        if (PackSet == null)
        {
            return;
        }
        if (unlockGirdView != null)
        {
            // Builds unlockCellMaxNum cells, each filled by OnInitGridCell with mCurSelMountID,
            // then selects cell 0.
            unlockGirdView.Init(unlockCellMaxNum, OnInitGridCell);
            unlockGirdView.UpdateView(0);
        }
        int cost = 0;
        // The unlock button's active flag follows CanUnlock; the cost it reports is not used here.
        UnlockBtn.active = mountMan.CanUnlock(mountID, out cost);
    }

    void UpgradeSet(UEHostMount.MountInfo.UnLockMount data)
    {
        if (mountMan == null || mMount == null)
            return;
        this.SwitchPage(DlgMount.PageState.Reinforce);
        // Stage config for the mount's current level, which holds both the star-up and the
        // breakthrough costs. If it is missing, the method returns after switching pages, and the
        // cost labels keep their old text.
        MOUNT_STAGE_CONFIG next_stage = mMount.GetMountStageConfigByLevel(data.MountID, data.MountLevel);
        if (next_stage == null)
        {
            return;
        }
        if (mMount.IsMountStarFull(data))
        {
            if (UpgradeBtn != null)
            {
                UpgradeBtn.SetEnable(false, true);
            }
        }
        else
        {
            if (UpgradeBtn != null)
            {
                UpgradeBtn.SetEnable(true, true);
            }
        }
        // Counts owned items, treating a missing pack set as 0. With 3 owned and 10 needed, the
        // label reads "3/10".
        int haveNum = UEGlobal.GetHostPackSet() == null ? 0 : UEGlobal.GetHostPackSet().GetItemNum((uint)next_stage.up_star_need_item_id, true);
        int needNum = next_stage.up_star_need_item_num;
        DATA_TYPE dt;
        MINION_MATERIAL_ESSENCE ep = UEGlobal.GetDataMan().GetData((uint)next_stage.up_star_need_item_id, ID_SPACE.ID_SPACE_ESSENCE, out dt) as MINION_MATERIAL_ESSENCE;
        if (UpgradeItemIcon != null && ep != null)
        {
            UEUITools.SetSpriteName(UpgradeItemIcon, UIUtility.GetIconName(ep.item_prop.icon_path));
        }
        StringBuilder sb = new StringBuilder();
        sb.AppendFormat("{0}/{1}", haveNum, needNum);
        if (MountUpgradeStone != null)
        {
            MountUpgradeStone.text = sb.ToString();
        }
        // Quick buy shows only when the player is short and the item has a positive price.
        if (haveNum < needNum && UEGlobal.GetItemPrice(next_stage.up_star_need_item_id) > 0)
        {
            BuyUpgradeStone.gameObject.SetActive(true);
        }
        else
        {
            BuyUpgradeStone.gameObject.SetActive(false);
        }
        uint gold = next_stage.up_star_need_money;
        StringBuilder sb1 = new StringBuilder();
        sb1.AppendFormat("{0}", gold);
        if (MountGold != null)
        {
            MountGold.text = sb1.ToString();
        }
        int battleNum = mMount.GetBattleNum(data.MountID);
        StringBuilder sb2 = new StringBuilder();
        sb2.AppendFormat("+{0}", battleNum.ToString());
        if (BattleNum != null)
        {
            BattleNum.text = sb2.ToString();
        }
        // Resets the full-star tween on the attribute list so the upgrade page starts from its
        // unplayed state.
        UEUITools.ResetTween(AttrAddListRoot, fullStarTweenID);
        this.SetLimitActiveShow(this.mCurSelMountID);
    }

    void BreakSet(UEHostMount.MountInfo.UnLockMount data)
    {
        if (mountMan == null || mMount == null)
            return;
        this.SwitchPage(DlgMount.PageState.Break);
        MOUNT_STAGE_CONFIG next_stage = mMount.GetMountStageConfigByLevel(data.MountID, data.MountLevel);
        if (next_stage == null)
        {
            return;
        }
        if (this.Bless != null)
        {
            // The MOUNT_BLESS format string receives the raw bless value; the bar below uses it
            // divided by 100.
            this.Bless.text = string.Format(UEGlobal.GetString("MOUNT_BLESS"), data.Bless);
        }
        // While a fly animation runs, the bar is left to Tick. mLastBless is still updated, and
        // Tick snaps the bar to it when the animation ends (60 bless gives 0.6).
        if (ProgressBar != null && !FireEffect)
        {
            this.ProgressBar.value = data.Bless / 100f;
        }
        this.mLastBless = data.Bless / 100f;
        int haveNum = UEGlobal.GetHostPackSet() == null ? 0 : UEGlobal.GetHostPackSet().GetItemNum(next_stage.break_next_need_item_id, true);
        int needNum = next_stage.break_next_need_item_num;
        DATA_TYPE dt;
        MINION_MATERIAL_ESSENCE ep = UEGlobal.GetDataMan().GetData(next_stage.break_next_need_item_id, ID_SPACE.ID_SPACE_ESSENCE, out dt) as MINION_MATERIAL_ESSENCE;
        if (ep != null)
        {
            UEUITools.SetSpriteName(BreakItemIcon, UIUtility.GetIconName(ep.item_prop.icon_path));
        }
        StringBuilder sb = new StringBuilder();
        sb.AppendFormat("{0}/{1}", haveNum, needNum);
        if (MountBreakStone != null)
        {
            MountBreakStone.text = sb.ToString();
        }
        // The item id is cast to int here because GetItemPrice takes an int, while GetItemNum and
        // GetData take the uint id directly.
        if (haveNum < needNum && UEGlobal.GetItemPrice((int)next_stage.break_next_need_item_id) > 0)
        {
            BuyBreakStone.gameObject.SetActive(true);
        }
        else
        {
            BuyBreakStone.gameObject.SetActive(false);
        }
        uint gold = next_stage.break_next_need_money;
        StringBuilder sb1 = new StringBuilder();
        sb1.AppendFormat("{0}", gold);
        if (BreakGoldLabel != null)
        {
            BreakGoldLabel.text = sb1.ToString();
        }
        // Redraws the bless-reset countdown at once instead of waiting for the next one-second
        // tick.
        this.RefreshBlessConter();
        this.SetLimitActiveShow(this.mCurSelMountID);
    }

    void upFull(UEHostMount.MountInfo.UnLockMount data)
    {
        if (mountMan == null || mMount == null)
            return;
        this.SwitchPage(DlgMount.PageState.UpFull);
        // Rebuilds the tab view and selects tab 0, which through OnSelectSwitchCell shows the star
        // grid and hides the equip property list.
        if (tabSwitchView != null)
        {
            tabSwitchView.Init(OnSelectSwitchCell);
            tabSwitchView.UpdateView(0);
        }
        UEUITools.ResetTween(AttrAddListRoot, fullStarTweenID);
        int battleNum = mMount.GetBattleNum(data.MountID);
        StringBuilder sb2 = new StringBuilder();
        sb2.AppendFormat("+{0}", battleNum.ToString());
        if (BattleNum != null)
        {
            BattleNum.text = sb2.ToString();
        }
    }

    /// <summary>
    /// Picks the page: null data means a locked mount; full stars at the max stage gives UpFull;
    /// full stars below it gives Break; anything else gives Reinforce. With max stage 5, level 3
    /// and full stars, the result is Break.
    /// </summary>
    public void UpdatePage(UEHostMount.MountInfo.UnLockMount data, int mountId = 0)
    {
        if(mountMan == null || mMount == null)
            return;
        if (data == null)
        {
            LockedSet(mountId);
            // For a locked mount mCurSelMountID is not changed here. SetProgressLabel reads
            // mCurSelMountID, which OnSelectCell has already set, rather than its argument.
            this.SetProgressLabel(mountId);
        }
        else
        {
            if (mMount.IsMountStarFull(data))
            {
                if (mMount.GetMountMaxStage(data.MountID) == data.MountLevel)
                {
                    this.upFull(data);
                }
                else
                {
                    BreakSet(data);
                }
            }
            else
            {
                UpgradeSet(data);
            }
            // Runs after the page routine so the equip slots, star grid and equip properties
            // follow the mount just shown.
            this.SetCurMountID((int)data.MountID);
            this.SetProgressLabel((int)data.MountID);
        }
        // Any open equip-select dialog is closed because it belongs to the previously shown mount,
        // and the 3D viewport dialog is shown again.
        DlgMountEquipSelect d = UEGlobal.GetUIMan().GetDialog<DlgMountEquipSelect>();
        if(d != null)
            d.Hide();
        DlgMountViewPort viewPort = UEGlobal.GetUIMan().GetDialog<DlgMountViewPort>();
        //坐骑专用模型
        if (viewPort != null)
        {
            viewPort.Show();
        }
        SetSwitchShapeBtn(data);
    }

    /// <summary>
    /// Reselecting the current cell runs OnSelectCell again for the same index, which refreshes the
    /// whole right side. An index of -1 means no cell is selected.
    /// </summary>
    public void UpdateView()
    {
        if (ScrollView != null && ScrollView.CurSelectlIndex != -1)
        {
            ScrollView.ReselectCurCell();
        }
    }

    public void OnButtonLotteryClick()
    {
        SPECIAL_ID_CONFIG sc = UEDataUtil.GetSpecialIDConfig();
        if (sc != null)
        {
            // The lottery opens on the mount tab only once the player reaches
            // mount_equip_unlock_level; below it, an error notice shows the required level.
            if (sc.mount_equip_unlock_level <= UEGlobal.GetHostPlayerLevel())
            {
                DlgLottery lottery = UEGlobal.GetUIMan().OpenDialog<DlgLottery>();
                if (lottery != null)
                {
                    lottery.ShowLotteryType(DlgLottery.SHOW_LOTTERY_TYPE.MOUNT);
                }
            }
            else
            {
                UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("MOUNT_EQUIP_CANNOT_UNLOCK_LEVEL"), sc.mount_equip_unlock_level), DlgTipMan.MessageType.ERROR);
            }
        }
    }

    public void OnAttrClick()
    {
       
    }

    public void OnSwitchShapeClick()
    {
        UEHostUser hostUser = UEGlobal.GetHostUser();
        if (hostUser == null)
        {
            return;
        }
        // Asks the server to make the selected mount the active one; the button state changes only
        // when UpdateSwitchBtn is later called.
        hostUser.HostMount.RequestMount((int)MountAction.ACTIVE_MOUNT, mCurSelMountID);
    }

    public void OnUpgradeClick()
    {
        if (mountMan == null || mMount == null)
            return;
        UEHostCoolTime coolTimeMan = UEGlobal.GetCoolTimeMan();
        if (coolTimeMan == null)
        {
            return;
        }
        // A missing cooldown entry or time left on it blocks the click, so the button cannot send
        // a second request while the last one is cooling down.
        UEHostCoolTime.CoolTime coolTime = coolTimeMan.GetCoolTime(
            (int)CoolTimeConfig.PLAYER_RPC_TIME.MOUNT_STAR_UP_REQ);
        if (coolTime == null || coolTime.CurTime > 0)
        {
            return;
        }
        UEHostMount.MountInfo.UnLockMount data = mMount.GetUnlockMountInfo(mCurSelMountID);
        if (data == null)
        {
            return;
        }
        // Only the host-level-too-low result is handled on the client, with a notice showing
        // break_next_req_level from the current stage config. Any other check result still sends
        // the request.
        if (mMount.CheckMountUpStarCondition(mCurSelMountID, data.MountLevel) == 
            UEHostMount.MountCheckResult.MCR_HOST_LEVEL_LOWER)
        {
            MOUNT_STAGE_CONFIG next_stage = mMount.GetMountStageConfigByLevel(mCurSelMountID, data.MountLevel);
            if (next_stage == null)
            {
                return;
            }
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("MOUNT_UPGRADE_LEVEL_LOWER"), next_stage.break_next_req_level), DlgTipMan.MessageType.ERROR);
            return;
        }
        UEC2SCmd.CmdMountUpgrade(mCurSelMountID);
    }

    public void OnBreakClick()
    {
        UEHostCoolTime coolTimeMan = UEGlobal.GetCoolTimeMan();
        if (coolTimeMan == null)
        {
            return;
        }
        // Uses its own cooldown entry, separate from the star-up one, and sends the request
        // without checking items or money on the client.
        UEHostCoolTime.CoolTime coolTime = coolTimeMan.GetCoolTime(
            (int)CoolTimeConfig.PLAYER_RPC_TIME.MOUNT_LEVEL_UP_REQ);
        if (coolTime == null || coolTime.CurTime > 0)
        {
            return;
        }
        UEC2SCmd.CmdMountBreak(mCurSelMountID);
    }

    /// <summary>
    /// Handles a checkbox change and also each repeat from Tick while the box stays checked. Each
    /// successful pass sends one upgrade request and stamps mLastAutoUpgrade. Shortage of money or
    /// items, full stars or too low a level unchecks the box and ends the loop.
    /// </summary>
    public void OnAutoUpgradeChecked(bool isChecked)
    {
        if (mountMan == null || mMount == null)
            return;
        UEHostMount.MountInfo.UnLockMount data = mMount.GetUnlockMountInfo(mCurSelMountID);
        MOUNT_STAGE_CONFIG next_stage = mMount.GetMountStageConfigByLevel(mCurSelMountID, data.MountLevel);
        if (next_stage == null)
        {
            return;
        }
        // This level check comes before the isChecked test, so it also runs when the box is being
        // unchecked.
        if (mMount.CheckMountUpStarCondition(mCurSelMountID, data.MountLevel) == UEHostMount.MountCheckResult.MCR_HOST_LEVEL_LOWER)
        {
            this.AutoUpgradeCheckBox.SetChecked(false);
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("MOUNT_UPGRADE_LEVEL_LOWER"), next_stage.break_next_req_level), DlgTipMan.MessageType.ERROR);
            return;
        }
        UEHostTreasure htreasure = UEGlobal.GetHostTreasure();
        if (htreasure == null)
        {
            return;
        }
        UEHostPackSet hostPackSet = UEGlobal.GetHostPackSet();
        if (hostPackSet == null)
        {
            return;
        }
        if (AutoUpgradeCheckBox == null)
        {
            return;
        }
        if (!isChecked)
        {
            return;
        }
        // Full stars end auto upgrade: from here on the Break page applies, and star upgrades no
        // longer apply.
        if (mMount.IsMountStarFull(data))
        {
            this.AutoUpgradeCheckBox.SetChecked(false);
            this.mLastAutoUpgrade = 0;
            return;
        }
        if (!mMount.IsMountStarFull(data))
        {
            // Money is checked before items, so when both are short only the money notice is
            // shown.
            if (!htreasure.CheckMoney(next_stage.up_star_need_money))
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("MOUNT_UPGRADE_MONEY_LESS"), DlgTipMan.MessageType.ERROR);

                this.AutoUpgradeCheckBox.SetChecked(false);
                this.mLastAutoUpgrade = 0;
            }
            else if (hostPackSet.GetItemNum((uint)next_stage.up_star_need_item_id, true) < next_stage.up_star_need_item_num)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("MOUNT_UPGRADE_ITEM_LESS"), DlgTipMan.MessageType.ERROR);

                this.AutoUpgradeCheckBox.SetChecked(false);
                this.mLastAutoUpgrade = 0;
            }
            else
            {
                UEC2SCmd.CmdMountUpgrade(mCurSelMountID);
                // Tick compares this time against MOUNTAUTOUPGRADETIME, so requests are spaced at
                // least 0.2 s apart by default.
                this.mLastAutoUpgrade = BelraVex.BelraVexRoot.RealTime.RealTime;
            }
        }
    }

    public void OnUnlockClick()
    {
        UEC2SCmd.CmdMountUnlock(mCurSelMountID);
    }

    public void OnCreateScrollCell(DlgGridCell item, int index)
    {
        DlgMountCell cell = item as DlgMountCell;
        if (cell != null && mountMan != null)
        {
            // Cell data come from mountMan.cellData at the same index as the scroll cell.
            cell.Init(index, mountMan.cellData[index]);
        }
    }

    public void OnSelectCell(DlgGridCell cell, int index)
    {
        if (mountMan == null || mMount == null)
            return;
        // The previous id is kept so RefreshData can choose the tween direction and the viewport
        // model reloads only when the mount really changed.
        int preMountId = mCurSelMountID;
        // Clearing FireEffect lets BreakSet write the progress bar directly for the new mount
        // instead of leaving it to an unfinished animation.
        FireEffect = false;
        SetCurMountID(mountMan.cellData[index].mountID);
        this.RefreshData(mountMan.cellData[index], preMountId);
        if (preMountId != mCurSelMountID)
        {
            UpdateViewPort();
        }
        if (mMount == null)
            return;
        // Repeats the switch-button state from SetSwitchShapeBtn for the selected cell, but only
        // while the button is visible.
        if (SwitchShapeBtn.gameObject.activeSelf && (uint)mountMan.cellData[index].mountID != mMount.ActiveMount)
        {
            SwitchShapeBtn.SetEnable(true, true);
            SwitchLabel.text = UEGlobal.GetString("MOUNT_SWITCH_NOTACTIVE");
        }
        else if (SwitchShapeBtn.gameObject.activeSelf && (uint)mountMan.cellData[index].mountID == mMount.ActiveMount)
        {
            SwitchShapeBtn.SetEnable(false, true);
            SwitchLabel.text = UEGlobal.GetString("MOUNT_SWITCH_ACTIVE");
            this.mountMan.SetCellData(false);
        }
        mCurSelectCell = index;
        // Auto upgrade is switched off on every selection so it never carries over to another
        // mount.
        if (AutoUpgradeCheckBox != null && AutoUpgradeCheckBox.IsChecked())
        {
            AutoUpgradeCheckBox.SetChecked(false, false);
        }
        this.SetLimitActiveShow(this.mCurSelMountID);
        this.UpdateTimeStamp((uint)this.mCurSelMountID);
    }

    public void OnCreateStarGridCell(DlgGridCell item, int index)
    {
        DlgMountStarCell cell = item as DlgMountStarCell;
        // Star cells are filled only when mountMan has star data, indexed the same way as the
        // grid.
        if (cell != null && mountMan.mStarsCells.Count > 0)
        {
            cell.Init(index, mountMan.mStarsCells[index]);
        }

    }
    
    public void OnSelectSwitchCell(DlgGridCell cell, int index)
    {
        if (StarGridView != null && MountEquipPropScrollView != null)
        {
            // Tab 0 shows the star grid and tab 1 the equip property list; any other index hides
            // both.
            StarGridView.Show(index == 0);
            MountEquipPropScrollView.Show(index == 1);
        }
    }

    public void RefreshStarCells(int id)
    {
        if (mountMan == null || mountMan.mStarsCells == null)
            return;
        if (StarGridView != null)
        {
            // SetCellStarInfo fills mStarsCells for the mount before the grid is cleared and
            // rebuilt to that count; UpdateView(-1) draws it without a selection.
            mountMan.SetCellStarInfo(id);
            StarGridView.Clear();
            StarGridView.Init(mountMan.mStarsCells.Count, OnCreateStarGridCell);
            StarGridView.UpdateView(-1);
        }
    }

    public void RefreshMountEquipCells(int id)
    {
        if (mountMan != null)
        {
            if (MountEquipPropScrollView != null)
            {
                if (NoMountEquipTip != null)
                {
                    // The property list is rebuilt only when all three objects exist. The "no
                    // equipment" tip shows exactly when the list is empty.
                    mountMan.SetMountEquipProp(id);
                    MountEquipPropScrollView.Clear();
                    MountEquipPropScrollView.Init(mountMan.ShowPropsList.Count, OnCreateMountequipCell);
                    MountEquipPropScrollView.UpdateView(-1);
                    NoMountEquipTip.gameObject.SetActive(mountMan.ShowPropsList.Count <= 0);
                }
            }
        }
    }

    public void OnCreateMountequipCell(DlgGridCell item, int index)
    {
        if (item._cellComponents.Length > 0)
        {
            UILabel text = item.GetCellComponent<UILabel>(0);
            if (text != null)
            {
                // Guards against an index past the property list, which can shrink after the grid
                // was sized.
                if (mountMan != null && mountMan.ShowPropsList.Count > index)
                {
                    text.text = mountMan.ShowPropsList[index];
                }
            }
        }
    }

    public void RefeshMountEquipSlot(int id)
    {
        if (mountMan == null)
            return;
        if (MountEquipSlotGridView != null)
        {
            MountEquipSlotGridView.Clear();
            // The slot grid always has three cells, whatever the mount's slot quality list holds.
            MountEquipSlotGridView.Init(3, OnCreateMountEquipSlotCell, OnSelectMountEquipSlotCell);
            MountEquipSlotGridView.UpdateView(-1);
        }
    }

    public void OnCreateMountEquipSlotCell(DlgGridCell item, int index)
    {
        DlgMountEquipSlotItem slot = item.GetComponent<DlgMountEquipSlotItem>();
        // A slot is filled only when the mount's quality list has an entry for that index;
        // otherwise the cell keeps its previous content.
        if (slot != null && mMount.GetMountEquipSlotQuilty(mCurSelMountID) != null
            && mMount.GetMountEquipSlotQuilty(mCurSelMountID).Count > index)
        {
            slot.Init(index, (int)mMount.GetMountEquipSlotQuilty(mCurSelMountID)[index]);
            UEHostMount.MountInfo.UnLockMount equipInfo = mMount.GetUnlockMountInfo(mCurSelMountID);
            if (equipInfo != null)
            {
                // An empty slot (id <= 0) shows a red point when something can be equipped; a
                // filled slot never does. With no mount info, the slot shows gem 0.
                if (equipInfo.MountEquipId[index] <= 0)
                {
                    item.ShowRedPoint(mountMan.CanEquipInMountAboutSlot(mCurSelMountID, false, true));
                }
                else
                {
                    item.ShowRedPoint(false);
                }
                slot.SetGemId((uint)equipInfo.MountEquipId[index]);
            }
            else
            {
                item.ShowRedPoint(false);
                slot.SetGemId(0);
            }
            slot.SetInlayFlag(mountMan.CanEquipInMountAboutSlot(mCurSelMountID, false, true));
            slot.SetUnlayClickHandler(UnlayHandler);
        }
    }

    void UnlayHandler(int slot)
    {
        // Sends an unequip request for the given slot of the selected mount.
        UEC2SCmd.MountUnLoadEquip(this.mCurSelMountID, slot);
    }

    public void OnSelectMountEquipSlotCell(DlgGridCell item, int index)
    {
        // The equip selection dialog opens only when CanEquipInMountAboutSlot allows it for this
        // mount.
        if (mountMan.CanEquipInMountAboutSlot(mCurSelMountID, true, true))
        {
            // 装备选择框
            DlgMountEquipSelect um = UEGlobal.GetUIMan().GetDialog<DlgMountEquipSelect>();
            if (um != null)
            {
                um.Init(index, mCurSelMountID);
                um.Show();
            }
        }
    }

    private void RefreshData(MountCell cell, int preID = 0)
    {
        if (mountMan == null || mMount == null)
            return;
        // Locked cells go to UpdatePage with null data and the cell's id. An unlocked cell with no
        // mount info returns before the tween and effect work below.
        if (cell.islock)
        {
            UpdatePage(null, cell.mountID);
        }
        else
        {
            UEHostMount.MountInfo.UnLockMount data = mMount.GetUnlockMountInfo(cell.mountID);
            if (data == null)
            {
                return;
            }
            UpdatePage(data);
        }
        // Plays the full-star tween in the right direction by comparing the new mount with preID.
        UITweenPlay(cell.mountID, preID);
        // Destroying EffectNode's children also removes the old flying node, so it is rebuilt with
        // the same setup as in OnInit and starts hidden.
        UEMonoTools.DestroyAllChildren(EffectNode, false);
        UIManager um = UEGlobal.GetUIMan();
        if (um != null && EffectNode != null && JINGYANEFFECT != null)
        {
            mBreakEffectNodeBegin = UEMonoTools.NewGameObject();
            mBreakEffectNodeBegin.transform.parent = EffectNode.transform;
            mBreakEffectNodeBegin.transform.localPosition = Vector3.zero;
            mBreakEffectNodeBegin.transform.localScale = new Vector3(1, 1, 1);
            mBreakEffectNodeBegin.layer = 16;       
            if (UEGlobal.CanLoadUIModel(UEConfig.UIModelID.MOUNT))
                um.AddEffect(JINGYANEFFECT, mBreakEffectNodeBegin.transform);
            mBreakEffectNodeBegin.SetActive(false);
            if (mBreakLoopEffectNode != null)
            {
                // The breakthrough loop effect runs only while the Break page is shown for a mount
                // that is not at its max stage.
                if (this.mNowPage == DlgMount.PageState.Break && !cell.isMaxStage)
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

    public void SetCurMountID(int id)
    {
        mCurSelMountID = id;
        // Equip slots are refreshed for any mount, but star and property lists only for unlocked
        // mounts, so a locked mount keeps the previous mount's lists.
        RefeshMountEquipSlot(id);

        if (mMount.GetUnlockMountInfo(id) != null)
        {
            RefreshStarCells(id);
            RefreshMountEquipCells(id);
        }
    }

    public void UpdateLeftScroll()
    {
        if (ScrollView != null)
        {
            // Rebuilds the cell data, re-sizes the list and reselects the row of the current
            // mount, whose index can move when the data order changes.
            mountMan.SetCellData(true);
            ScrollView.Init(mountMan.cellData.Count, OnCreateScrollCell, OnSelectCell);
            ScrollView.UpdateView(GetCurSelectIndex());
        }
    }

    public void UpdateCurLeftScroll()
    {
        // Re-initialises only the selected row from the current cell data, without rebuilding the
        // list.
        DlgGridCell cell = ScrollView.GetCell(mCurSelectCell);
        if (cell != null)
        {
            DlgMountCell mountCell = cell as DlgMountCell;
            if (mountCell != null)
            {
                mountCell.Init(mCurSelectCell, mountMan.cellData[mCurSelectCell]);
            }
        }
    }

    public int GetCurSelectIndex()
    {
        // Replaces cellData with a fresh copy before searching it. The result is the index of the
        // current mount, or 0 when it is not in the list.
        mountMan.cellData = mountMan.GetMountCellData();
        for (int i = 0; i < mountMan.cellData.Count; i++)
        {
            if (mCurSelMountID == mountMan.cellData[i].mountID)
            {
                return i;
            }
        }
        return 0;
    }

    public void UpdateViewPort()
    {
        if (MountViewPort != null)
        {
            // Looks up the mount's display entry by tid to pass its scale and vertical offset;
            // when no entry matches, the viewport is left as it was.
            for (int i = 0; i < mountMan.mMountXmlData.Count; i++)
            {
                if (mountMan.mMountXmlData[i].tid == mCurSelMountID)
                {
                    MountViewPort.SetMountID(mCurSelMountID, mountMan.mMountXmlData[i].scale, mountMan.mMountXmlData[i].yOffset);
                    break;
                }
            }
        }
    }

    protected override void Tick()
    {
        base.Tick();
        // Both timers advance by the frame time in milliseconds; when one reports its period
        // elapsed, its action runs and it is reset.
        if (mCounterForRedPoint != null && mCounterForRedPoint.IncCounter((uint)(Time.deltaTime * 1000)))
        {
            CheckRedPoint();
            mCounterForRedPoint.Reset(false);
        }
        if (mCounterForBless != null && mCounterForBless.IncCounter((uint)(Time.deltaTime * 1000)))
        {
            RefreshBlessConter();
            mCounterForBless.Reset(false);
        }
        // Phases after EffectFly: 0 to 0.25 s is the bezier flight; 0.25 to 0.45 s grows the bar,
        // sends the node on to the new bless point and shows the bar effect; after 0.45 s the node
        // is hidden back at EffectNode and the bar snaps to mLastBless. FireEffect stays set, so
        // the last branch repeats each frame until another selection.
        if (this.FireEffect)
        {
            if (Time.realtimeSinceStartup - this.mFlyBegin > 0.25f && Time.realtimeSinceStartup - this.mFlyBegin <= 0.45f)
            {
                this.mProgressInrc = true;
                this.mFireSecond = true;
            }
            else if (Time.realtimeSinceStartup - this.mFlyBegin > 0.45f)
            {
                this.mProgressInrc = false;
                this.mFireSecond = false;
                if (this.mBreakEffectNodeBegin != null)
                {
                    this.mBreakEffectNodeBegin.SetActive(false);
                    this.mBreakEffectNodeBegin.transform.position = EffectNode.transform.position;
                    this.ProgressBar.value = this.mLastBless;
                }
            }
            else
            {
                this.mProgressInrc = false;
            }
            if (this.mProgressInrc)
            {
                // The bar grows by mBlessDelta times the frame time. For example, 0.4 to 0.6 gives
                // 1.0 per second, about 0.2 over the window.
                this.ProgressBar.value += this.mBlessDelta * Time.deltaTime;
                if (this.mFireSecond)
                {
                    iTween.MoveTo(this.mBreakEffectNodeBegin,
                        this.mBreakEffectNodeEndSecond.transform.position, 0.2f);
                    if (this.EffectNodeProgressBar != null)
                    {
                        this.EffectNodeProgressBar.SetActive(true);
                    }
                }
            }
        }
        // Two seconds after StopLoopEffect, the page is refreshed only if the stars are no longer
        // full (a new stage has begun); the viewport model and the current list row are refreshed
        // either way.
        if (mFireBreak && Time.realtimeSinceStartup - mFireBreakTime > 2f)
        {   
            UEHostMount.MountInfo.UnLockMount data = mMount.GetUnlockMountInfo(mCurSelMountID);
            if (data != null && !mMount.IsMountStarFull(data))
            {
                UpdatePage(data);
            }
            UpdateViewPort();
            UpdateCurLeftScroll();
            mFireBreak = false;
            mFireBreakTime = 0f;
        }
        // Keeps each visible button's enabled state in step with its cooldown, calling SetEnable
        // only when the state differs.
        if (UpgradeBtn.IsShow())
        {
            UEHostCoolTime coolTimeMan = UEGlobal.GetCoolTimeMan();
            if (coolTimeMan != null)
            {
                bool could = false;
                UEHostCoolTime.CoolTime coolTime = coolTimeMan.GetCoolTime(
                    (int)CoolTimeConfig.PLAYER_RPC_TIME.MOUNT_STAR_UP_REQ);
                if (coolTime != null && coolTime.CurTime == 0)
                {
                    could = true;
                }
                if (UpgradeBtn.IsEnable() != could)
                {
                    UpgradeBtn.SetEnable(could);
                }
            }
        }
        if (BreakBtn.IsShow())
        {
            UEHostCoolTime coolTimeMan = UEGlobal.GetCoolTimeMan();
            if (coolTimeMan != null)
            {
                bool could = false;
                UEHostCoolTime.CoolTime coolTime = coolTimeMan.GetCoolTime(
                    (int)CoolTimeConfig.PLAYER_RPC_TIME.MOUNT_LEVEL_UP_REQ);
                if (coolTime != null && coolTime.CurTime == 0)
                {
                    could = true;
                }
                if (BreakBtn.IsEnable() != could)
                {
                    BreakBtn.SetEnable(could);
                }
            }
        }
        if (mCounter != null && !mCounter.IsFull())
        {
            mCounter.IncCounter(UEGlobal.GetTickTime());
            // Remaining seconds are (period - counter) / 1000: a period of 3,600,000 ms with
            // 600,000 elapsed gives 3000 s.
            int acitveTimeRemain = (int)((mCounter.period - mCounter.counter)/1000);
            LimitActiveContentLabel.text = string.Format(UEGlobal.GetString("MOUNT_TIMELIMITCONTENT"),
                UIUtility.TimeToString(acitveTimeRemain));
        }
        else if (mCounter != null && mCounter.IsFull())
        {
            // Once the countdown is full, the activation button and panel are hidden on every
            // frame.
            this.LimitTimeActiveBtn.gameObject.SetActive(false);
            this.LimitTimeObj.SetActive(false);            
        }
        // Repeats the auto upgrade while the box stays checked and the interval has passed; each
        // pass checks resources again.
        if (AutoUpgradeCheckBox != null && AutoUpgradeCheckBox.IsChecked() &&
            BelraVex.BelraVexRoot.RealTime.RealTime - mLastAutoUpgrade > MOUNTAUTOUPGRADETIME)
        {
            OnAutoUpgradeChecked(true);
        }
    }

    // the tip types of ShowMsgTip
    public class TipType
    {
        public const int BreakFail = 1;
        public const int UpgradeFail = 2;
        public const int Break = 3;
        public const int Upgrade = 4;
        public const int Unlock = 5;
    }

    /// <summary>
    /// Maps a TipType constant to its notice text and style; any other value shows nothing.
    /// </summary>
    public void ShowMsgTip(int type)
    {
        if (type == TipType.BreakFail)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("MOUNT_BREAK_FAIL"), DlgTipMan.MessageType.SUCCES);
        }
        else if (type == TipType.UpgradeFail)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("MOUNT_UPGRADE_FAIL"), DlgTipMan.MessageType.ERROR);
        }
        else if (type == TipType.Break)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("MOUNT_BREAK_SUCCEED"), DlgTipMan.MessageType.SPECIAL);
        }
        else if (type == TipType.Upgrade)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("MOUNT_UPGRADE_SUCCEED"), DlgTipMan.MessageType.SUCCES);
        }
        else if (type == TipType.Unlock)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("MOUNT_UNLOCK_SUCCEED"), DlgTipMan.MessageType.SPECIAL);
        }
    }

    public void UpdateSwitchBtn(int id)
    {
        // Only when the activated mount is the selected one is the button disabled and labelled
        // active, and the list rebuilt so its active marker moves.
        if (id == this.mCurSelMountID)
        {
            SwitchShapeBtn.SetEnable(false, true);
            SwitchLabel.text = UEGlobal.GetString("MOUNT_SWITCH_ACTIVE");
            this.UpdateLeftScroll();
        }
    }

    public void UpdateTimeLimitBtn(uint id)
    {
        if (mountMan == null || mMount == null)
        {
            return ;
        }
        // A timestamp above zero means a timed activation is running, so the countdown shows; zero
        // hides the activation widgets. Ids other than the selected mount are ignored.
        uint tempTimeStamp = mMount.GetActiveTimeStamp(id);
        if (id == mCurSelMountID && tempTimeStamp > 0)
        {
            this.LimitTimeActiveBtn.SetEnable(false, true);
            this.LimitActiveTitleLabel.gameObject.SetActive(false);
            this.LimitActiveContentLabel.gameObject.SetActive(true);
            this.UpdateTimeStamp(id);
            mountMan.SetCellData(false);
            this.UpdateLeftScroll();
        }
        else if (id == mCurSelMountID && tempTimeStamp == 0)
        {
            this.LimitTimeActiveBtn.gameObject.SetActive(false);
            this.LimitTimeObj.SetActive(false);
            this.UpdateTimeStamp(id);
            this.UpdateLeftScroll();
        }
    }

    public void FireUpgradeEffect(int index)
    {
        // Plays the panel's upgrade tween, then restarts the star effect on the grid cell whose
        // data index matches the star that was gained.
        UEUITools.PlayTween(this, 2, true);
        List<DlgGridCell> celllist = this.StarGridView.GetCellList();
        for (int i = 0; i < celllist.Count; i++)
        {
            DlgMountStarCell cell = celllist[i].GetComponent<DlgMountStarCell>();
            if (cell != null && cell.Data.index == index)
            {
                cell.FreeEffect();
                cell.FireStarEffect();
            }
        }
    }


    public void FireBreakEffect()
    {
        UIManager um = UEGlobal.GetUIMan();
        if (um == null)
        {
            return;
        }
        if (BreakEffectNode != null)
        {
            // Old effects are removed first so repeated breakthroughs do not stack effect
            // instances under the node.
            UEMonoTools.DestroyAllChildren(BreakEffectNode, false);
            if (UEGlobal.CanLoadUIModel(UEConfig.UIModelID.MOUNT))
                um.AddEffect(BREAKEFFECT, BreakEffectNode.transform);
        }
    }

    public void StopLoopEffect()
    {
        if (EffectNode != null)
        {
            // Ends the breakthrough: the loop effect stops, the full-star tween plays back, the
            // success tip shows and Tick is scheduled to refresh the page two seconds later.
            mBreakLoopEffectNode.SetActive(false);
            UIManager um = UEGlobal.GetUIMan();
            if (um == null)
            {
                return;
            }
            this.PlayTweenBack();
            ShowMsgTip(TipType.Break);
            this.mFireBreakTime = Time.realtimeSinceStartup;
            this.mFireBreak     = true;
        }
    }

    public void PlayTweenBack()
    {
        UEUITools.PlayTween(this, fullStarTweenID, false);
        UEUITools.PlayTween(this, BreakOkTweenID, true);
    }

    public void SetProgressLabel(int mountID)
    {
        // The layout comes from GetMountShineResult and all values from mCurSelMountID. On the
        // locked page every milestone shows its unreached slot; otherwise each reached milestone
        // switches to its odd slot.
        MOUNTPROGRESS mountExtraResult = this.GetMountShineResult();
        MOUNT_CONFIG mountCpnf = UEDataUtil.GetMountConfig((uint)mCurSelMountID);
        if (mountCpnf == null)
        {
            return;
        }
        if (mountExtraResult == MOUNTPROGRESS.MOUNTPROGRESS_FOUR)//正常发光
        {
            ProgressRoot[0].SetActive(false);
            ProgressRoot[1].SetActive(false);
            ProgressRoot[2].SetActive(true);
            
            // Locked: the even slots show 1, unlock_stage, activate_effect_stage and max stage,
            // all as not reached.
            if (this.mNowPage == DlgMount.PageState.Locked)
            {
                ProgressRootSprite3[0].gameObject.SetActive(true);
                ProgressRootSprite3[2].gameObject.SetActive(true);
                ProgressRootSprite3[4].gameObject.SetActive(true);
                ProgressRootSprite3[6].gameObject.SetActive(true);
                ProgressRootSprite3[1].gameObject.SetActive(false);
                ProgressRootSprite3[3].gameObject.SetActive(false);
                ProgressRootSprite3[5].gameObject.SetActive(false);
                ProgressRootSprite3[7].gameObject.SetActive(false);

                ProgressRootLabel3[0].gameObject.SetActive(true);
                ProgressRootLabel3[2].gameObject.SetActive(true);
                ProgressRootLabel3[4].gameObject.SetActive(true);
                ProgressRootLabel3[6].gameObject.SetActive(true);
                ProgressRootLabel3[1].gameObject.SetActive(false);
                ProgressRootLabel3[3].gameObject.SetActive(false);
                ProgressRootLabel3[5].gameObject.SetActive(false);
                ProgressRootLabel3[7].gameObject.SetActive(false);
                ProgressRootSprite3[0].text = "1";
                ProgressRootSprite3[2].text = mountCpnf.unlock_stage.ToString();
                ProgressRootSprite3[4].text = mountCpnf.activate_effect_stage.ToString();
                ProgressRootSprite3[6].text = mMount.GetMountMaxStage(mCurSelMountID).ToString();
            }
            else
            {
                // Unlocked: the first milestone is always reached, so slot 1 replaces slot 0.
                ProgressRootSprite3[0].gameObject.SetActive(false);
                ProgressRootSprite3[1].gameObject.SetActive(true);
                ProgressRootLabel3[0].gameObject.SetActive(false);
                ProgressRootLabel3[1].gameObject.SetActive(true);

                UEHostMount.MountInfo.UnLockMount data =
                mMount.GetUnlockMountInfo(mCurSelMountID);
                if (data == null)
                {
                    return;
                }
                // At max stage, all four milestones use their reached slots.
                if (data.MountLevel == mMount.GetMountMaxStage(mCurSelMountID))
                {
                    ProgressRootSprite3[2].gameObject.SetActive(false);
                    ProgressRootSprite3[4].gameObject.SetActive(false);
                    ProgressRootSprite3[6].gameObject.SetActive(false);
                    ProgressRootLabel3[2].gameObject.SetActive(false);
                    ProgressRootLabel3[4].gameObject.SetActive(false);
                    ProgressRootLabel3[6].gameObject.SetActive(false);
                    ProgressRootSprite3[3].gameObject.SetActive(true);
                    ProgressRootSprite3[5].gameObject.SetActive(true);
                    ProgressRootSprite3[7].gameObject.SetActive(true);
                    ProgressRootLabel3[3].gameObject.SetActive(true);
                    ProgressRootLabel3[5].gameObject.SetActive(true);
                    ProgressRootLabel3[7].gameObject.SetActive(true);
                    ProgressRootSprite3[1].text = "1";
                    ProgressRootSprite3[3].text = mountCpnf.unlock_stage.ToString();
                    ProgressRootSprite3[5].text = mountCpnf.activate_effect_stage.ToString();
                    ProgressRootSprite3[7].text = mMount.GetMountMaxStage(mCurSelMountID).ToString();
                }
                //亮灯
                else if (data.MountLevel >= mountCpnf.activate_effect_stage)
                {
                    // Level at or past activate_effect_stage but below max: three milestones
                    // reached, max not. With unlock 3, effect 6, max 10 and level 7, slots 1, 3, 5
                    // and 6 show.
                    ProgressRootSprite3[2].gameObject.SetActive(false);
                    ProgressRootSprite3[4].gameObject.SetActive(false);
                    ProgressRootSprite3[6].gameObject.SetActive(true);
                    ProgressRootLabel3[2].gameObject.SetActive(false);
                    ProgressRootLabel3[4].gameObject.SetActive(false);
                    ProgressRootLabel3[6].gameObject.SetActive(true);
                    ProgressRootSprite3[3].gameObject.SetActive(true);
                    ProgressRootSprite3[5].gameObject.SetActive(true);
                    ProgressRootSprite3[7].gameObject.SetActive(false);
                    ProgressRootLabel3[3].gameObject.SetActive(true);
                    ProgressRootLabel3[5].gameObject.SetActive(true);
                    ProgressRootLabel3[7].gameObject.SetActive(false);

                    ProgressRootSprite3[1].text = "1";
                    ProgressRootSprite3[3].text = mountCpnf.unlock_stage.ToString();
                    ProgressRootSprite3[5].text = mountCpnf.activate_effect_stage.ToString();
                    ProgressRootSprite3[6].text = mMount.GetMountMaxStage(mCurSelMountID).ToString();
                }
                else if (data.MountLevel >= mountCpnf.unlock_stage)
                {
                    // Level from unlock_stage up to below activate_effect_stage: the first two
                    // milestones are reached.
                    ProgressRootSprite3[2].gameObject.SetActive(false);
                    ProgressRootSprite3[4].gameObject.SetActive(true);
                    ProgressRootSprite3[6].gameObject.SetActive(true);
                    ProgressRootLabel3[2].gameObject.SetActive(false);
                    ProgressRootLabel3[4].gameObject.SetActive(true);
                    ProgressRootLabel3[6].gameObject.SetActive(true); 
                    ProgressRootSprite3[3].gameObject.SetActive(true);
                    ProgressRootSprite3[5].gameObject.SetActive(false);
                    ProgressRootSprite3[7].gameObject.SetActive(false);
                    ProgressRootLabel3[3].gameObject.SetActive(true);
                    ProgressRootLabel3[5].gameObject.SetActive(false);
                    ProgressRootLabel3[7].gameObject.SetActive(false); 

                    ProgressRootSprite3[1].text = "1";
                    ProgressRootSprite3[3].text = mountCpnf.unlock_stage.ToString();
                    ProgressRootSprite3[4].text = mountCpnf.activate_effect_stage.ToString();
                    ProgressRootSprite3[6].text = mMount.GetMountMaxStage(mCurSelMountID).ToString();
                }
                else
                {
                    // Below unlock_stage: only the first milestone is reached.
                    ProgressRootSprite3[2].gameObject.SetActive(true);
                    ProgressRootSprite3[4].gameObject.SetActive(true);
                    ProgressRootSprite3[6].gameObject.SetActive(true);
                    ProgressRootLabel3[2].gameObject.SetActive(true);
                    ProgressRootLabel3[4].gameObject.SetActive(true);
                    ProgressRootLabel3[6].gameObject.SetActive(true);
                    ProgressRootSprite3[3].gameObject.SetActive(false);
                    ProgressRootSprite3[5].gameObject.SetActive(false);
                    ProgressRootSprite3[7].gameObject.SetActive(false);
                    ProgressRootLabel3[3].gameObject.SetActive(false);
                    ProgressRootLabel3[5].gameObject.SetActive(false);
                    ProgressRootLabel3[7].gameObject.SetActive(false);

                    ProgressRootSprite3[1].text = "1";
                    ProgressRootSprite3[2].text = mountCpnf.unlock_stage.ToString();
                    ProgressRootSprite3[4].text = mountCpnf.activate_effect_stage.ToString();
                    ProgressRootSprite3[6].text = mMount.GetMountMaxStage(mCurSelMountID).ToString();
                }
            }
        }
        else if (mountExtraResult == MOUNTPROGRESS.MOUNTPROGRESS_NOSHINE)//正常不发光
        {
            // Three-milestone layout (1, unlock_stage, max stage) for mounts whose
            // activate_effect_stage is 0; the slot rules match the four-milestone layout.
            ProgressRoot[0].SetActive(true);
            ProgressRoot[1].SetActive(false);
            ProgressRoot[2].SetActive(false);
            if (mNowPage == DlgMount.PageState.Locked)
            {
                ProgressRootSprite1[0].gameObject.SetActive(true);
                ProgressRootSprite1[2].gameObject.SetActive(true);
                ProgressRootSprite1[4].gameObject.SetActive(true);
                ProgressRootSprite1[1].gameObject.SetActive(false);
                ProgressRootSprite1[3].gameObject.SetActive(false);
                ProgressRootSprite1[5].gameObject.SetActive(false);
                ProgressRootLabel1[0].gameObject.SetActive(true);
                ProgressRootLabel1[2].gameObject.SetActive(true);
                ProgressRootLabel1[4].gameObject.SetActive(true);
                ProgressRootLabel1[1].gameObject.SetActive(false);
                ProgressRootLabel1[3].gameObject.SetActive(false);
                ProgressRootLabel1[5].gameObject.SetActive(false);
                ProgressRootSprite1[0].text = "1";
                ProgressRootSprite1[2].text = mountCpnf.unlock_stage.ToString();
                ProgressRootSprite1[4].text = mMount.GetMountMaxStage(mCurSelMountID).ToString();
            }
            else
            {
                ProgressRootSprite1[0].gameObject.SetActive(false);
                ProgressRootSprite1[1].gameObject.SetActive(true);
                ProgressRootLabel1[0].gameObject.SetActive(false);
                ProgressRootLabel1[1].gameObject.SetActive(true);

                UEHostMount.MountInfo.UnLockMount data =
                    mMount.GetUnlockMountInfo(mCurSelMountID);
                if (data == null)
                {
                    return;
                }
                if (data.MountLevel == mMount.GetMountMaxStage(mCurSelMountID))
                {
                    ProgressRootSprite1[2].gameObject.SetActive(false);
                    ProgressRootSprite1[4].gameObject.SetActive(false);
                    ProgressRootLabel1[2].gameObject.SetActive(false);
                    ProgressRootLabel1[4].gameObject.SetActive(false);
                    ProgressRootSprite1[3].gameObject.SetActive(true);
                    ProgressRootSprite1[5].gameObject.SetActive(true);
                    ProgressRootLabel1[3].gameObject.SetActive(true);
                    ProgressRootLabel1[5].gameObject.SetActive(true);
                    ProgressRootSprite1[1].text = "1";
                    ProgressRootSprite1[3].text = mountCpnf.unlock_stage.ToString();
                    ProgressRootSprite1[5].text = mMount.GetMountMaxStage(mCurSelMountID).ToString();
                }
                //亮灯
                else if (data.MountLevel >= mountCpnf.unlock_stage)
                {
                    ProgressRootSprite1[2].gameObject.SetActive(false);
                    ProgressRootSprite1[4].gameObject.SetActive(true);
                    ProgressRootLabel1[2].gameObject.SetActive(false);
                    ProgressRootLabel1[4].gameObject.SetActive(true);
                    ProgressRootSprite1[3].gameObject.SetActive(true);
                    ProgressRootSprite1[5].gameObject.SetActive(false);
                    ProgressRootLabel1[3].gameObject.SetActive(true);
                    ProgressRootLabel1[5].gameObject.SetActive(false);
                    ProgressRootSprite1[1].text = "1";
                    ProgressRootSprite1[3].text = mountCpnf.unlock_stage.ToString();
                    ProgressRootSprite1[4].text = mMount.GetMountMaxStage(mCurSelMountID).ToString();
                }
                else
                {
                    ProgressRootSprite1[2].gameObject.SetActive(true);
                    ProgressRootSprite1[4].gameObject.SetActive(true);
                    ProgressRootLabel1[2].gameObject.SetActive(true);
                    ProgressRootLabel1[4].gameObject.SetActive(true);
                    ProgressRootSprite1[3].gameObject.SetActive(false);
                    ProgressRootSprite1[5].gameObject.SetActive(false);
                    ProgressRootLabel1[3].gameObject.SetActive(false);
                    ProgressRootLabel1[5].gameObject.SetActive(false);
                    ProgressRootSprite1[1].text = "1";
                    ProgressRootSprite1[2].text = mountCpnf.unlock_stage.ToString();
                    ProgressRootSprite1[4].text = mMount.GetMountMaxStage(mCurSelMountID).ToString();
                }
            }
        }
        else if (mountExtraResult == MOUNTPROGRESS.MOUNTPROGRESS_SHINE)//无加成发光
        {
            // Layout for mounts whose activate_effect_stage equals their max stage; it uses the
            // same three milestones as the layout above with its own widgets.
            ProgressRoot[0].SetActive(false);
            ProgressRoot[1].SetActive(true);
            ProgressRoot[2].SetActive(false);
            if (mNowPage == DlgMount.PageState.Locked)
            {
                ProgressRootSprite2[0].gameObject.SetActive(true);
                ProgressRootSprite2[2].gameObject.SetActive(true);
                ProgressRootSprite2[4].gameObject.SetActive(true);
                ProgressRootSprite2[1].gameObject.SetActive(false);
                ProgressRootSprite2[3].gameObject.SetActive(false);
                ProgressRootSprite2[5].gameObject.SetActive(false);
                ProgressRootLabel2[0].gameObject.SetActive(true);
                ProgressRootLabel2[2].gameObject.SetActive(true);
                ProgressRootLabel2[4].gameObject.SetActive(true);
                ProgressRootLabel2[1].gameObject.SetActive(false);
                ProgressRootLabel2[3].gameObject.SetActive(false);
                ProgressRootLabel2[5].gameObject.SetActive(false);
                ProgressRootSprite2[0].text = "1";
                ProgressRootSprite2[2].text = mountCpnf.unlock_stage.ToString();
                ProgressRootSprite2[4].text = mMount.GetMountMaxStage(mCurSelMountID).ToString();
            }
            else
            {
                ProgressRootSprite2[0].gameObject.SetActive(false);
                ProgressRootSprite2[1].gameObject.SetActive(true);
                ProgressRootLabel2[0].gameObject.SetActive(false);
                ProgressRootLabel2[1].gameObject.SetActive(true);
                
                UEHostMount.MountInfo.UnLockMount data =
                    mMount.GetUnlockMountInfo(mCurSelMountID);
                if (data == null)
                {
                    return;
                }
                if (data.MountLevel == mMount.GetMountMaxStage(mCurSelMountID))
                {
                    ProgressRootSprite2[2].gameObject.SetActive(false);
                    ProgressRootSprite2[4].gameObject.SetActive(false);
                    ProgressRootLabel2[2].gameObject.SetActive(false);
                    ProgressRootLabel2[4].gameObject.SetActive(false);
                    ProgressRootSprite2[3].gameObject.SetActive(true);
                    ProgressRootSprite2[5].gameObject.SetActive(true);
                    ProgressRootLabel2[3].gameObject.SetActive(true);
                    ProgressRootLabel2[5].gameObject.SetActive(true);
                    ProgressRootSprite2[1].text = "1";
                    ProgressRootSprite2[3].text = mountCpnf.unlock_stage.ToString();
                    ProgressRootSprite2[5].text = mMount.GetMountMaxStage(mCurSelMountID).ToString();
                }                
                //亮灯
                else if (data.MountLevel >= mountCpnf.unlock_stage)
                {
                    ProgressRootSprite2[2].gameObject.SetActive(false);
                    ProgressRootSprite2[4].gameObject.SetActive(true);
                    ProgressRootLabel2[2].gameObject.SetActive(false);
                    ProgressRootLabel2[4].gameObject.SetActive(true);  
                    ProgressRootSprite2[3].gameObject.SetActive(true);
                    ProgressRootSprite2[5].gameObject.SetActive(false);
                    ProgressRootLabel2[3].gameObject.SetActive(true);
                    ProgressRootLabel2[5].gameObject.SetActive(false); 
                    ProgressRootSprite2[1].text = "1";
                    ProgressRootSprite2[3].text = mountCpnf.unlock_stage.ToString();
                    ProgressRootSprite2[4].text = mMount.GetMountMaxStage(mCurSelMountID).ToString();
                }
                else
                {
                    ProgressRootSprite2[2].gameObject.SetActive(true);
                    ProgressRootSprite2[4].gameObject.SetActive(true);
                    ProgressRootLabel2[2].gameObject.SetActive(true);
                    ProgressRootLabel2[4].gameObject.SetActive(true);
                    ProgressRootSprite2[3].gameObject.SetActive(false);
                    ProgressRootSprite2[5].gameObject.SetActive(false);
                    ProgressRootLabel2[3].gameObject.SetActive(false);
                    ProgressRootLabel2[5].gameObject.SetActive(false);
                    ProgressRootSprite2[1].text = "1";
                    ProgressRootSprite2[2].text = mountCpnf.unlock_stage.ToString();
                    ProgressRootSprite2[4].text = mMount.GetMountMaxStage(mCurSelMountID).ToString();
                }
            }
        }
    }

    public void FastBuyCallBack()
    {
        // The buy dialog opens before the stage lookup. It receives the star item on Reinforce and
        // the breakthrough item on Break; on other pages it is opened without data.
        var buy = UEGlobal.GetUIMan().OpenDialog<DlgGeneralItemBuy>();
        if (buy != null)
        {
            UEHostMount.MountInfo.UnLockMount data = mMount.GetUnlockMountInfo(mCurSelMountID);
            MOUNT_STAGE_CONFIG next_stage = mMount.GetMountStageConfigByLevel(mCurSelMountID, data.MountLevel);
            if (next_stage == null)
            {
                return;
            }
            if (this.mNowPage == PageState.Reinforce)
            {
                buy.InitData((uint)next_stage.up_star_need_item_id, -1);
            }
            else if (this.mNowPage == PageState.Break)
            {
                buy.InitData(next_stage.break_next_need_item_id, -1);
            }
        }
    }

    public void LimitTimeActive()
    {
        if (mountMan == null || mMount == null)
            return;
        // The button is disabled first so repeated clicks cannot send more requests. If timed
        // activation is not possible now, the click falls back to a normal switch request.
        this.LimitTimeActiveBtn.SetEnable(false, true);
        bool nowCanBeCalled = mMount.BeAcitveTimeLimit(mCurSelMountID);
        if (nowCanBeCalled)
        {
            UEC2SCmd.CmdMountTimeLimitActive((uint)mCurSelMountID);
        }
        else
        {
            this.OnSwitchShapeClick();
        }
    }

    public void RefreshItemNum()
    {       
        // Whichever cost label is visible decides which item count is refreshed, so only the
        // current page's label changes.
        if (this.MountUpgradeStone.gameObject.activeSelf)
        {
            UEHostMount.MountInfo.UnLockMount data = mMount.GetUnlockMountInfo(mCurSelMountID);
            if (data == null)
            {
                return;
            }
            MOUNT_STAGE_CONFIG next_stage = mMount.GetMountStageConfigByLevel(mCurSelMountID, data.MountLevel);
            if (next_stage == null)
            {
                return;
            }
            int haveNum = UEGlobal.GetHostPackSet() == null ? 0 : UEGlobal.GetHostPackSet().GetItemNum((uint)next_stage.up_star_need_item_id, true);
            int needNum = next_stage.up_star_need_item_num;
            MountUpgradeStone.text = string.Format("{0}/{1}", haveNum, needNum);
        }
        else if (this.MountBreakStone.gameObject.activeSelf)
        {
            UEHostMount.MountInfo.UnLockMount data = mMount.GetUnlockMountInfo(mCurSelMountID);
            MOUNT_STAGE_CONFIG next_stage = mMount.GetMountStageConfigByLevel(mCurSelMountID, data.MountLevel);
            if (next_stage == null)
            {
                return;
            }
            int haveNum = UEGlobal.GetHostPackSet() == null ? 0 : UEGlobal.GetHostPackSet().GetItemNum(next_stage.break_next_need_item_id, true);
            int needNum = next_stage.break_next_need_item_num;
            MountBreakStone.text = string.Format("{0}/{1}", haveNum, needNum);
        } 
    }

    public MOUNTPROGRESS GetMountShineResult()
    {
        MOUNTPROGRESS mountResult = MOUNTPROGRESS.MOUNTPROGRESS_DEFAULT;
        MOUNT_CONFIG mountConf = UEDataUtil.GetMountConfig((uint)mCurSelMountID);
        if (mountConf == null)
        {
            return mountResult;
        }
        // activate_effect_stage 0 gives NOSHINE; equal to the max stage gives SHINE; any other
        // positive value gives FOUR. With max 10, effect 10 gives SHINE and effect 6 gives FOUR.
        if (mountConf.activate_effect_stage > 0 &&
            mountConf.activate_effect_stage == mMount.GetMountMaxStage(mCurSelMountID))
        {
            mountResult = MOUNTPROGRESS.MOUNTPROGRESS_SHINE;//无加成发光
        }
        else if (mountConf.activate_effect_stage > 0)
        {
            mountResult = MOUNTPROGRESS.MOUNTPROGRESS_FOUR;//正常发光
        }
        else
        {
            mountResult = MOUNTPROGRESS.MOUNTPROGRESS_NOSHINE;//正常不发光
        }    
        return mountResult;
    }

    public void EffectFly(int bless)
    {
        UEUITools.PlayTween(this, 3, true);
        UIManager um = UEGlobal.GetUIMan();
        if (um == null)
        {
            return;
        }
        if (UEGlobal.CanLoadUIModel(UEConfig.UIModelID.MOUNT))
            um.AddEffect(BLESSEFFECT, this.EffectNodeProgressBar.transform);
        EffectNodeProgressBar.SetActive(false);
        FireEffect = true;
        mBreakEffectNodeBegin.SetActive(true);
        // A bless fraction maps to bar x as (fraction - 0.5) * bar width + bar x. With width 400
        // at x 0, a fraction of 0.3 gives -80.
        this.mBreakEffectNodeEnd.transform.localPosition = 
            new Vector3((this.mLastBless - 0.5f) * this.ProgressBar.foregroundWidget.width + this.ProgressBar.transform.localPosition.x,
            this.ProgressBar.transform.localPosition.y, 0f);
        Vector3 startPoint = this.mBreakEffectNodeBegin.transform.position;
        Vector3 endPoint   = this.mBreakEffectNodeEnd.transform.position;
        Vector3 deltaPoint = endPoint - startPoint;
        // The two control points make a curve that first runs level and then turns toward the bar;
        // the flight takes 0.25 s, the length of Tick's first phase.
        Vector3 middle1    = new Vector3(0.5f * deltaPoint.x + startPoint.x, startPoint.y, 0f);
        Vector3 middle2    = new Vector3(endPoint.x, startPoint.y + 0.5f * deltaPoint.y, 0f);
        UEUITools.MoveOnRandomBezier(this.mBreakEffectNodeBegin, startPoint, endPoint, middle1, middle2,
                   0.25f, 0f, iTween.EaseType.linear);
        mFlyBegin = Time.realtimeSinceStartup;
        this.mBreakEffectNodeEndSecond.transform.localPosition = 
        new Vector3((bless  / 100f  - 0.5f) * this.ProgressBar.foregroundWidget.width + this.ProgressBar.transform.localPosition.x, 
            this.ProgressBar.transform.localPosition.y, 0f);
        // Rate that covers the bless change in 0.2 s: from 0.3 to bless 50 gives (0.5 - 0.3) / 0.2
        // = 1.0 per second. Tick snaps the bar to mLastBless at the end, so the final value
        // depends on BreakSet having stored the new bless by then.
        mBlessDelta = (bless / 100f - this.mLastBless) / 0.2f;
    }

    public void UITweenPlay(int nowID, int preID = 0)
    {
        UEHostMount.MountInfo.UnLockMount nowMountData = mMount.GetUnlockMountInfo(nowID);
        UEHostMount.MountInfo.UnLockMount preMountData = mMount.GetUnlockMountInfo(preID);
        // The tween plays forward only when the new mount is in the breakthrough state (full
        // stars, below max) and the previous one was not. It plays backward only in the reverse
        // case. When both or neither are in that state, nothing plays.
        if (nowMountData != null && mMount.IsMountStarFull(nowMountData) && 
            mMount.GetMountMaxStage(nowMountData.MountID) != nowMountData.MountLevel)
        {
            if (preMountData == null ||
                (preMountData != null && !mMount.IsMountStarFull(preMountData)) ||
                (preMountData != null && mMount.IsMountStarFull(preMountData) &&
               (mMount.GetMountMaxStage(preMountData.MountID) == preMountData.MountLevel)
                ))
            {
                UEUITools.PlayTween(this, fullStarTweenID, true);
                if (mBreakLoopEffectNode != null)
                {
                    mBreakLoopEffectNode.SetActive(true);
                }
            }
        }

        else if (preMountData != null && mMount.IsMountStarFull(preMountData) && 
            mMount.GetMountMaxStage(preMountData.MountID) != preMountData.MountLevel)
        {
            if (nowMountData == null ||
                (nowMountData != null && !mMount.IsMountStarFull(nowMountData)) ||
                (nowMountData != null && mMount.IsMountStarFull(nowMountData) &&
                (mMount.GetMountMaxStage(nowMountData.MountID) == nowMountData.MountLevel)
                ))
            {
                UEUITools.PlayTween(this, fullStarTweenID, false);
                if (mBreakLoopEffectNode != null)
                {
                    mBreakLoopEffectNode.SetActive(false);
                }
            }
        }
    }

    public void SetLimitActiveShow(int mountID)
    {
        if (mountMan == null || mMount == null)
            return;
        // A visible unlock button hides the activation widgets. Otherwise they are reset to hidden
        // before the config decides whether to show them again.
        if (UnlockBtn.gameObject.activeSelf)
        {
            this.LimitTimeActiveBtn.gameObject.SetActive(false);
            this.LimitTimeObj.SetActive(false);
            return ;
        }
        mountMan.SetCellData(false);
        this.LimitTimeActiveBtn.gameObject.SetActive(false);
        this.LimitTimeObj.SetActive(false);   
        this.LimitActiveContentLabel.gameObject.SetActive(false);
        MOUNT_CONFIG mcnf = UEDataUtil.GetMountConfig((uint)mountID);
        if (mcnf == null)
        {
            return;
        }
        uint taskId = mcnf.time_limit_active_task_tid;
        uint taskNum = mcnf.time_limit_active_task_cnt;
        uint limitTime = mcnf.time_limit;
        bool taskIsPass = false;
        // The completion count must reach the config count. A task id of 0 leaves taskIsPass
        // false, so nothing is shown.
        if (taskId > 0)
        {
            UETaskDef.UETask task = UEGlobal.GetTaskMan().GetTaskTempByID(taskId);
            if (task == null)
            {
                return;
            }
            UEHostTask htask = UEGlobal.GetHostTaskMan();
            if (htask == null)
            {
                return;
            }
            if (htask.GetTaskCompleteCount(taskId) >= taskNum)
            {
                taskIsPass = true;
            }
        }        
        uint tempTimeStamp = mMount.GetActiveTimeStamp((uint)mountID);
        int tempMountActiveIndex = -1;
        // Finds the first cell marked active, to tell whether the selected mount is the one
        // already riding on its timed activation.
        for (int i = 0; i < mountMan.cellData.Count; i++)
        {
            if (mountMan.cellData[i].isActive)
            {
                tempMountActiveIndex = i;
                break;
            }
        }
        // A mount that can already be called needs no timed activation, so the widgets stay
        // hidden.
        if (mMount.CanCurMountBeCalled(mountID))
        {
            //不显示
        }
        else if (taskIsPass)
        {
            // Not shown on the UpFull page. With no activation yet, the button offers one and the
            // title shows time_limit; with a running one, the countdown shows and the button is
            // disabled if this mount is the active cell.
            if (this.mNowPage == DlgMount.PageState.Locked ||
                this.mNowPage == DlgMount.PageState.Reinforce ||
                this.mNowPage == DlgMount.PageState.Break)
            {                
                if (mountID == mCurSelMountID && !mMount.CanCurMountBeCalled(mountID))
                {
                    if (!mMount.BeInTimeLimitActiveList(mountID) && tempTimeStamp <= 0)
                    {
                        this.LimitTimeActiveBtn.gameObject.SetActive(true);
                        this.LimitTimeActiveBtn.SetEnable(true, true);
                        this.LimitTimeObj.gameObject.SetActive(true);
                        this.LimitActiveTitleLabel.gameObject.SetActive(true);
                        this.LimitActiveTitleLabel.text =
                            string.Format(UEGlobal.GetString("MOUNT_TIMELIMITTITLE"), limitTime);
                    }
                    else if (mMount.BeInTimeLimitActiveList(mountID) && tempTimeStamp > 0)
                    {
                        this.LimitTimeActiveBtn.gameObject.SetActive(true);
                        if (tempMountActiveIndex >= 0 && mountMan.cellData[tempMountActiveIndex].mountID == mountID)
                        {
                            this.LimitTimeActiveBtn.SetEnable(false, true);
                        }
                        else
                        {
                            this.LimitTimeActiveBtn.SetEnable(true, true);
                        }
                        this.LimitTimeObj.gameObject.SetActive(true);
                        this.LimitActiveTitleLabel.gameObject.SetActive(false);
                        this.LimitActiveContentLabel.gameObject.SetActive(true);
                        this.UpdateTimeStamp((uint)mountID);
                    }
                }               
            }            
        }
    }

    public void UpdateTimeStamp(uint id)
    {
        uint tempTimeStamp = mMount.GetActiveTimeStamp(id);
        // Server-relative remaining time in seconds: a stamp 1000 s ahead gives a 1,000,000 ms
        // countdown. A zero or negative result leaves mCounter as it was.
        int serttimeoffset = (int)tempTimeStamp - UEGlobal.GetGame().GetCurServStampTime();
        if (serttimeoffset > 0)
        {
            mCounter = new UECounter();
            mCounter.period = (uint)(serttimeoffset * 1000);
            mCounter.Reset(false);
        }
    }

    public void Select(uint id)
    {
        // Id 0 selects nothing; otherwise each list row with a matching id is selected and the
        // view refreshed.
        if (id > 0)
        {
            for (int i = 0; i < mountMan.cellData.Count; i++)
            {
                if (mountMan.cellData[i].mountID == id)
                {
                    ScrollView.SelectCell(i);
                    this.UpdateView();
                }
            }
        } 
    }

    public void UpgradeHover()
    {
        UEHostMount.MountInfo.UnLockMount data =
        mMount.GetUnlockMountInfo(mCurSelMountID);
        if(data != null)
        {
            // Shows the hover card for the current stage's star item; BreakHover does the same for
            // the breakthrough item.
            int itemID = mMount.GetMountStageConfigByLevel(data.MountID, data.MountLevel).up_star_need_item_id;
            UIUtility.ShowIvtrItemHover((uint)itemID, DlgEquipHover.From.Other);
        }       
    }

    public void BreakHover()
    {
        UEHostMount.MountInfo.UnLockMount data =
        mMount.GetUnlockMountInfo(mCurSelMountID);
        if (data != null)
        {
            uint itemID = mMount.GetMountStageConfigByLevel(data.MountID, data.MountLevel).break_next_need_item_id;
            UIUtility.ShowIvtrItemHover(itemID, DlgEquipHover.From.Other);
        } 
    }

    public override void OnShow()
    {
        base.OnShow();       
        // Reruns RefreshData for the current mount with preID 0, so a mount in the breakthrough
        // state replays the forward tween; if the mount is not in the list, nothing refreshes.
        for (int i = 0; i < mountMan.cellData.Count; i++)
        {
            if (mountMan.cellData[i].mountID == mCurSelMountID)
            {
                this.RefreshData(mountMan.cellData[i]);
                break;
            }
        }
    }

    private void HelpBtnHandler()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgMountHelp>();
    }

    private void CheckRedPoint()
    {
        if (this.ButtonLottery != null && UEGlobal.GetLottery() != null)
        {
            SPECIAL_ID_CONFIG sc = UEDataUtil.GetSpecialIDConfig();
            if(sc != null)
            {
                // A yellow red point shows when the player meets the mount-equipment level and a
                // free mount lottery is available.
                this.ButtonLottery.ShowRedPoint(sc.mount_equip_unlock_level <= UEGlobal.GetHostPlayerLevel()
                    && UEGlobal.GetLottery().CanFreeLotteryMount(), DlgButton.RedPointType.Yellow);
            }               
        }
    }

    private void RefreshBlessConter()
    {
        if (BlessCounterLabel != null)
        {
            // Seconds left in the current day: with a day of 86400 s and 80000 passed, the label
            // shows 6400 s.
            int costtime = UETimeUtil.GetOneDayTotalSeconds() - UETimeUtil.GetTodayPassSeconds();
            BlessCounterLabel.text = UIUtility.TimeToString(costtime);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mEffectList = null;
    }
}
