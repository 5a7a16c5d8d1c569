/*
 * Drives a wing refinement panel with three parts: a scrolling list of the host's wings, a general
 * page that lays out the selected wing's quenching points and attribute rows, and a point page
 * where up to five material types are staged to raise a success chance before an apply request is
 * sent. Replies arrive through OnWingQuenchReCmd and OnWingQuenchResultConfirmCmd. A successful
 * result sets isNeedConfirmResult, and until it is saved or given up, CheckNeedToSave intercepts
 * point steps, wing switches and Close, storing the action in mNextOperation so CancelConfirm can
 * replay it once the player agrees to discard. mCurSelWingID, mCurQuenchingConf and
 * mCurSelQuenchingPointIndex are shared state that nearly every refresh reads. OnInit must run
 * first to capture the host wing data, build the list and wire the buttons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UEngine;
using UEngine.Data;
using UEngine.Net;
using UEngine.Net.C2SCmd;
using UEngine.Net.S2CCmd;

/// <summary>
/// 翅膀淬炼功能入口.
/// </summary>
public class DlgWingRefinement : DlgPanel
{
    /// <summary>
    /// Pairs a quenching attribute with a display color. It is serializable so AttrColors can be
    /// filled in the inspector, and GetBranchEffect searches that array linearly by attr.
    /// </summary>
    [Serializable]
	public class AttrColor
	{
		public QuenchingPointAttr attr;
		public Color color;
	}
	
	/// <summary>
	/// Action held back while a quenching result waits to be saved or given up. CheckNeedToSave
	/// records it in mNextOperation, and CancelConfirm switches on it after the discard prompt is
	/// accepted. Only NextPoint has an explicit value (0); the rest follow in declaration order.
	/// </summary>
	public enum NextOperationAfterGiveUpSaveResult
	{
		NextPoint = 0,
		PrePoint,
		SwitchWing,
		SwitchTab,			//切换到现有的翅膀强化或者翅膀淬炼位置一个页签.
		MinionBack,			//仆从面板后退
		MinionClose,		//仆从面板关闭
		MinionTab,			//切换仆从面板页签
		Close,
	}

    /// <summary>
    /// Period for refreshCounter. Tick feeds the counter whole milliseconds taken from
    /// Time.deltaTime, so this value is in milliseconds, and reaching it triggers ReFreshRedPoint.
    /// </summary>
    private const int DATA_FRESH_PERIOD = 500;
    #region CONTROLER

    public DlgScrollView ScrollView;
    public DlgWingViewPort WingViewPort;
    public DlgButton Help_Btn;
    public GameObject QuenchingPointParent_Node;
    public GameObject QuenchingPointPrefab_Prefab;
    public GameObject QuenchingAttr_TopNode;
    public UILabel WingLevel_Label;
    /// <summary>
    /// QuenchingAttr_Nodes, QuenchingAttrName_Labels and QuenchingAttrValue_Labels are parallel
    /// arrays indexed by point index. DisPlayQuenchingInfo shows row i only while i is below the
    /// configured point count. The two label arrays are length-checked separately, so they may be
    /// shorter than the node array.
    /// </summary>
    public GameObject[] QuenchingAttr_Nodes;
    public UILabel[] QuenchingAttrName_Labels;
    public UILabel[] QuenchingAttrValue_Labels;
    public DlgButton ActiveWing;
    public UILabel Actived_Label;
    public UILabel Active_Label;

    //---
    public GameObject WingQuenching_Node;
    /// <summary>
    /// Large standalone point shown on the point page. OnInit initialises it with index -1, apart
    /// from the pooled list points, which receive their list index in AddANewQuenchingPoint.
    /// </summary>
    public DlgWingQuenchingPoint SelectedQuenchingPoint;
    public Transform QuenchingSuccessEffect_Node;
    public DlgSimpleGridView ItemGridView;
    /// <summary>
    /// Icon lists indexed like materialIDs. SetQuenchingMaterialIcons assigns item i to icon i and
    /// skips icons beyond the five IDs; the tween icons are the ones animated by
    /// QuenchingAnimationAndEffect.
    /// </summary>
    public List<DlgInventoryItem> QuenchingMaterial_Icons;
    public List<DlgInventoryItem> QuenchingTweenMaterial_Icons;
    public GameObject SwitchBtns_Node;
    public DlgButton NextQuenchingPoint_Btn;
    public DlgButton PreQuenchingPoint_Btn;
    public List<GameObject> QuenchingMaterialOperationBtns_Nodes;
    /// <summary>
    /// The three button lists are wired by InitButtonCallBack only when they hold exactly five
    /// entries. Entry i always acts on materialIDs[i] and materialInput[i].
    /// </summary>
    public List<DlgButton> FastBuyMaterial_Btns;
    public List<DlgButton> IncreaseMaterial_Btns;
    public List<DlgButton> ReduceMaterial_Btns;
    /// <summary>
    /// Text of each label is "staged/owned" for material i, written by UpdateAllMaterailNumLabel
    /// and UpdateMaterialNumLabel.
    /// </summary>
    public UILabel[] QuenchingMaterialNum_Labels;
    public List<Transform> QuenchingMaterialEffect_Nodes;
    public UIProgressBar QuenchingPercent_Bar;
    public UILabel QuenchingPercent_Label;
    public GameObject QuenchingCompare_Node;
    public UILabel QuenchingBeforeAttrName_Label;
    public UILabel QuenchingBeforeAttrValue_Label;
    public UILabel QuenchingBeforeNoAttr_Label;
    public GameObject QuenchingBeforeLock_Node;
    public UILabel QuenchingAfterAttrName_Label;
    public UILabel QuenchingAfterAttrValue_Label;
    public UILabel QuenchingAfterNoAttr_Label;
    public UILabel QuenchingAfteResultMax_Label;
    public GameObject QuenchingAfterLock_Node;
    public GameObject QuenchingChange_Node;
    public GameObject QuenchingIncrease_Node;
    public GameObject QuenchingDecrease_Node;
    public GameObject NotRefinementButton_Node;
    public GameObject AfterRefinementButton_Node;
    public DlgButton QuenchingReturn_Btn;
    public DlgButton Quenching_Btn;
    public UILabel Quechning_Fee;
    public DlgButton QuenchingItemAdd_Btn;
    public UILabel QuenchingItemNum_label;
    public UISprite QuenchingItem_Icon;
    public DlgButton QuenchingItem_Btn;
    public DlgButton QuenchingResultSave_Btn;
    public DlgButton QuenchingResultGiveUp_Btn;
    public DlgCheckBox QuenchingOnlyType_CheckBox;
    /// <summary>
    /// Colors indexed by quality band. GetColorCode returns QualityColors[band] when the list is
    /// long enough for that band, and white otherwise.
    /// </summary>
    public List<Color> QualityColors;
    /// <summary>
    /// Effect resource path strings handed to UEGlobal.AddUIEffect: material burst, the two success
    /// stages, and the max-result effect.
    /// </summary>
    public string QuenchingMaterialEffect = "Effect&UI&Prefabs&UI_DianJin_Jin_BaoGuang";
    public string QuenchingSuccessEffect1 = string.Empty;
    public string QuenchingSuccessEffect2 = "Effect&UI&Prefabs&UI_DianJin_Jin_BaoGuang";
    public string QuenchingResultMaxEffect = "Effect&UI&Prefabs&UI_MoLingXiLian";
    /// <summary>
    /// Seconds that PlayQuenchingSuccessEffect2 waits between adding the first and the second
    /// success effect.
    /// </summary>
    private float SuccessEffect1Time = 0f;
    /// <summary>
    /// Looked up by GetBranchEffect; the first entry whose attr matches wins.
    /// </summary>
    public AttrColor[] AttrColors;
    #endregion

    #region VALUE
    /// <summary>
    /// Rows backing the wing scroll view. OnInit replaces the list with GetAllCanQuenchingCellData,
    /// and so does every GetCurSelectIndex call. OnCreateScrollCell writes each entry's name,
    /// isActive and isTimeActive before passing it to the cell.
    /// </summary>
    private List<WingCell> cellData = new List<WingCell>();
    //Out Tween 用来计时刷新数据.
    private UECounter refreshCounter = new UECounter();

    //静态数据
    private UEHostWing mHostWing;
    /// <summary>
    /// Captured with mHostWing in OnInit, which logs an error and stops initialising when it is
    /// null.
    /// </summary>
    private UEHostWing.WingInfo mWing; //包含翅膀的淬炼信息
    /// <summary>
    /// Static wing table loaded in OnInit. It is scanned by tid for the display name, the viewport
    /// scale and yOffset, and the level shown in WingLevel_Label.
    /// </summary>
    private List<UIDataWing> mWingXml;
    private NextOperationAfterGiveUpSaveResult mNextOperation;
    /// <summary>
    /// Starts at -1, so the first real selection differs from preID and runs the full page refresh
    /// in OnSelectScrollCell.
    /// </summary>
    private int mCurSelWingID = -1;
    /// <summary>
    /// Target wing of a pending switch. It is stored before CheckNeedToSave runs and committed
    /// either straight away or later in CancelConfirm's SwitchWing case.
    /// </summary>
    private int mCurSelWingID2 = -1;
    /// <summary>
    /// Wing that was selected before the current switch. It is compared with the new ID so that
    /// reselecting the same wing skips the refresh.
    /// </summary>
    private int preID = -1;
    /// <summary>
    /// Reloaded whenever the selected wing changes. When it is null, the point count, success
    /// probability and fee all evaluate to zero in the helpers that read it.
    /// </summary>
    private WING_QUENCHING_CONFIG mCurQuenchingConf;//当前翅膀的淬炼配置数据.
    /// <summary>
    /// Material cell selected most recently. It is reselected after a failed attempt or a confirmed
    /// result, so that material's +/- buttons reappear.
    /// </summary>
    private int selectItemIndex = -1;//记录上次使用物品的index.

    //Temp
    private int mCurSelQuenchingPointIndex = 0;//当前所选的淬炼孔位置.
    /// <summary>
    /// Re-queried from mHostWing on every access, so later changes to the host wing data are seen
    /// without caching. Its quench_point_conut is the number of points that already hold an
    /// attribute: indices below it are drawn with effects, and the index equal to it is the next
    /// point to open.
    /// </summary>
    private UEHostWing.WingInfo.UnLock mCurrentInfo
    {
        get
        {
            if (mHostWing != null && mHostWing.mInfo != null)
            {
                return mHostWing.mInfo.GetWingInfo(mCurSelWingID);
            }

            return null;
        }
    }
    private bool mIsTypeOnly = false; //是否选中类型只变
    /// <summary>
    /// Effective type-only flag. It is true only when the checkbox is ticked and the selected point
    /// already holds an attribute. Example: quench_point_conut 3 and selected index 3 (the next
    /// unopened point) gives false even when ticked, so the normal fee and probability apply.
    /// Without a checkbox control, the raw flag is returned.
    /// </summary>
    private bool isTypeOnly
    {
        get
        {
            bool canUseTypeOnly = false;

            if (QuenchingOnlyType_CheckBox != null)
            {
                if (mCurrentInfo != null && mCurQuenchingConf != null)
                {
                    canUseTypeOnly = mCurSelQuenchingPointIndex < mCurrentInfo.quench_point_conut && mCurSelQuenchingPointIndex >= 0;
                }

                return mIsTypeOnly && canUseTypeOnly;
            }

            return mIsTypeOnly;
        }
    }
    /// <summary>
    /// Set when a successful result arrives or an unsaved one is restored; cleared by the confirm
    /// reply or an accepted discard. While it is set, OnItemCallBack ignores clicks, disabled
    /// material colliders stay disabled, the type-only checkbox is hidden, and CheckNeedToSave
    /// prompts.
    /// </summary>
    private bool isNeedConfirmResult = false;
    /// <summary>
    /// Result that is waiting for a decision. OnQuenchingSaveClick compares its value with the
    /// point's current value, and the confirm reply must match it field by field before host data
    /// is updated.
    /// </summary>
    private UEGSS2CWingQuenchRe mCurQuenchingResultInfo;

    /// <summary>
    /// Guards SetQuenchingMaterialIcons so the fixed material icons are assigned only once per
    /// dialog instance.
    /// </summary>
    private bool isMaterialSet = false;
    /// <summary>
    /// Pool of point widgets. GetQuenchingPoint grows it on demand and it is never trimmed here;
    /// slots beyond the current wing's configured count are hidden instead.
    /// </summary>
    private List<GameObject> QuenchingPoints_Nodes = new List<GameObject>();//当前所选孔位下的对象.
    /// <summary>
    /// Item template IDs of the five staging materials. Position i lines up with the button, label,
    /// icon and effect node lists at index i.
    /// </summary>
    private int[] materialIDs = new int[] { 1881, 1882, 1883, 1884, 1885 };
    /// <summary>
    /// Staged count per material, indexed like materialIDs. GetCurQuenchingPercent sums these
    /// counts times the per-unit probability, and the array is sent as-is with the apply request.
    /// </summary>
    private int[] materialInput = new int[5];//visit by index.
    #endregion

    public override void OnInit()
    {
        base.OnInit();
        // Index -1 distinguishes this large point from the pooled list points.
        SelectedQuenchingPoint.Init(this, -1);
        // Arms the red-point refresh timer from zero. Tick advances it every frame.
        refreshCounter.period = DATA_FRESH_PERIOD;
        refreshCounter.pause = false;
        refreshCounter.Reset(false);
        //预载VB上所有的翅膀数据
        mWingXml = UIDataUtil.GetLstWing();

        // Host wing data is required for everything below. Each early return leaves the scroll
        // view, grid and buttons uninitialised.
        if (UEGlobal.GetHostUser() != null && UEGlobal.GetHostUser().HostWing != null)
        {
            mHostWing = UEGlobal.GetHostUser().HostWing;
            mWing = UEGlobal.GetHostUser().HostWing.mInfo;
        }
        else
        {
            BelraVex.UELogMan.LogError("Can Not Get HostUser or UEHostWing", BelraVex.LoggerFile.LF_DEFAULT);
            return;
        }

        if (mWingXml == null)
        {
            BelraVex.UELogMan.LogError("Can Not Get Wing Data by UIDataUtil.GetLstWing()", BelraVex.LoggerFile.LF_DEFAULT);
            return;
        }

        if (mWing == null)
        {
            BelraVex.UELogMan.LogError("Can Not Get UEHostWing.mInfo or mQuenchingInfo", BelraVex.LoggerFile.LF_DEFAULT);
            return;
        }

        var configData = UEDataUtil.GetSpecialIDConfig();

        // Initialisation goes on only when the special ID config has exactly five element_wing_tid
        // entries, matching the five material slots.
        if (configData == null || configData.element_wing_tid == null || configData.element_wing_tid.Length != 5)
        {
            BelraVex.UELogMan.LogError("Can not get speical ID config or the element_wing_tid in the speical ID Config", BelraVex.LoggerFile.LF_DEFAULT);
            return;
        }

        //获取数据
        cellData = mHostWing.GetAllCanQuenchingCellData();
        List<UIDataWing> lstWingXml = UIDataUtil.GetLstWing();
        //可淬炼最高等级.
        int maxCanQuenchingIndex = -1;
        int maxCanQuenchingLevel = -1;
        int firstIndex = 0;

        if (cellData != null)
        {
            for (int i = 0; i < cellData.Count; i++)
            {
                if (cellData[i] != null && cellData[i].state == WING_STATE.WING_STATE_OK)
                {
                    //查找等级
                    for (int j = 0; j < lstWingXml.Count; j++)
                    {
                        // The strict greater-than keeps the earlier cell when two wings share the
                        // same level.
                        if (cellData[i].wingID == lstWingXml[j].tid && lstWingXml[j].level > 0 && lstWingXml[j].level > maxCanQuenchingLevel)
                        {
                            var testInfo = mHostWing.GetWinginfo(cellData[i].wingID);
                            var configInfo = UEDataUtil.GetWingQuenchingConfig((uint)cellData[i].wingID);

                            // Qualifies only while the opened point count is still below the
                            // configured total.
                            if (testInfo != null && configInfo != null && testInfo.quench_point_conut < configInfo.quench_point_count)
                            {
                                maxCanQuenchingLevel = (int)lstWingXml[j].level;
                                maxCanQuenchingIndex = i;
                            }
                        }
                    }
                    //设置UI显示的第一个item
                    firstIndex = i;
                }
            }
        }

        if (maxCanQuenchingIndex == -1)
        {
            maxCanQuenchingIndex = firstIndex;
        }

        //Init
        if (ScrollView != null)
        {
            // Registers OnCreateScrollCell and OnSelectScrollCell as the cell callbacks, then
            // scrolls to the chosen default wing.
            ScrollView.Init(cellData.Count, OnCreateScrollCell, OnSelectScrollCell);
            //根据mCurSelWingID的翅膀ID来刷新选择条.
            ScrollView.UpdateView(-1);
            //默认选择可淬炼的翅膀.
            ScrollView.SelectAndScrollToCell(maxCanQuenchingIndex);
        }

        if (ItemGridView != null)
        {
            // Material grid clicks go to OnItemCallBack.
            ItemGridView.Init(null, OnItemCallBack);
        }

        // The unsaved-result check runs last because its OK handler selects scroll cells and
        // points, which need the views and buttons set up above.
        InitButtonCallBack();
        CheckLastResultUnSaved();
    }

    /// <summary>
    /// 设置控件响应.
    /// </summary>
    private void InitButtonCallBack()
    {
        // Click handlers for the five materials. Each keep-press handler calls the same staging
        // helpers with notifications turned off, so holding a button does not repeat the error tip
        // on every tick.
        if (FastBuyMaterial_Btns != null && FastBuyMaterial_Btns.Count == 5)
        {
            FastBuyMaterial_Btns[0].SetOnClickCallback(FastBuyMaterial1Btn_OnClick);
            FastBuyMaterial_Btns[1].SetOnClickCallback(FastBuyMaterial2Btn_OnClick);
            FastBuyMaterial_Btns[2].SetOnClickCallback(FastBuyMaterial3Btn_OnClick);
            FastBuyMaterial_Btns[3].SetOnClickCallback(FastBuyMaterial4Btn_OnClick);
            FastBuyMaterial_Btns[4].SetOnClickCallback(FastBuyMaterial5Btn_OnClick);
        }

        if (IncreaseMaterial_Btns != null && IncreaseMaterial_Btns.Count == 5)
        {
            IncreaseMaterial_Btns[0].SetOnClickCallback(IncreaseMaterial1Btn_OnClick);
            IncreaseMaterial_Btns[1].SetOnClickCallback(IncreaseMaterial2Btn_OnClick);
            IncreaseMaterial_Btns[2].SetOnClickCallback(IncreaseMaterial3Btn_OnClick);
            IncreaseMaterial_Btns[3].SetOnClickCallback(IncreaseMaterial4Btn_OnClick);
            IncreaseMaterial_Btns[4].SetOnClickCallback(IncreaseMaterial5Btn_OnClick);

            IncreaseMaterial_Btns[0].SetKeepPressTickCallback(IncreaseMaterial1Btn_OnKeepPress);
            IncreaseMaterial_Btns[1].SetKeepPressTickCallback(IncreaseMaterial2Btn_OnKeepPress);
            IncreaseMaterial_Btns[2].SetKeepPressTickCallback(IncreaseMaterial3Btn_OnKeepPress);
            IncreaseMaterial_Btns[3].SetKeepPressTickCallback(IncreaseMaterial4Btn_OnKeepPress);
            IncreaseMaterial_Btns[4].SetKeepPressTickCallback(IncreaseMaterial5Btn_OnKeepPress);
        }

        if (ReduceMaterial_Btns != null && ReduceMaterial_Btns.Count == 5)
        {
            ReduceMaterial_Btns[0].SetOnClickCallback(DecreaseMaterial1Btn_OnClick);
            ReduceMaterial_Btns[1].SetOnClickCallback(DecreaseMaterial2Btn_OnClick);
            ReduceMaterial_Btns[2].SetOnClickCallback(DecreaseMaterial3Btn_OnClick);
            ReduceMaterial_Btns[3].SetOnClickCallback(DecreaseMaterial4Btn_OnClick);
            ReduceMaterial_Btns[4].SetOnClickCallback(DecreaseMaterial5Btn_OnClick);

            ReduceMaterial_Btns[0].SetKeepPressTickCallback(DecreaseMaterial1Btn_OnKeepPress);
            ReduceMaterial_Btns[1].SetKeepPressTickCallback(DecreaseMaterial2Btn_OnKeepPress);
            ReduceMaterial_Btns[2].SetKeepPressTickCallback(DecreaseMaterial3Btn_OnKeepPress);
            ReduceMaterial_Btns[3].SetKeepPressTickCallback(DecreaseMaterial4Btn_OnKeepPress);
            ReduceMaterial_Btns[4].SetKeepPressTickCallback(DecreaseMaterial5Btn_OnKeepPress);
        }

        if (QuenchingOnlyType_CheckBox != null)
        {
            QuenchingOnlyType_CheckBox.SetOnCheckCallback(UpdateTypeOnlyCheckBoxOnCheck);
        }

        if (NextQuenchingPoint_Btn != null)
        {
            NextQuenchingPoint_Btn.SetOnClickCallback(NextQuenchingPointBtnOnClick);
        }

        if (QuenchingItem_Btn != null)
        {
            QuenchingItem_Btn.SetOnClickCallback(OnQuenchingItemClick);
        }

        if (PreQuenchingPoint_Btn != null)
        {
            PreQuenchingPoint_Btn.SetOnClickCallback(PreQuenchingPointBtnOnClick);
        }

        if (Help_Btn != null)
        {
            Help_Btn.SetOnClickCallback(OnHelpBtnClick);
        }

        if (QuenchingReturn_Btn != null)
        {
            QuenchingReturn_Btn.SetOnClickCallback(OnQuenchingReturnClick);
        }

        if (Quenching_Btn != null)
        {
            Quenching_Btn.SetOnClickCallback(OnQuenchingClick);
        }

        if (QuenchingItemAdd_Btn != null)
        {
            QuenchingItemAdd_Btn.SetOnClickCallback(OnQuenchingItemAddClick);
        }

        // Uses Unity's object truth test, so a destroyed button is treated like a missing one.
        if (ActiveWing)
        {
            ActiveWing.SetOnClickCallback(OnActiveButtonClick);
        }

        if (QuenchingResultGiveUp_Btn != null)
        {
            QuenchingResultGiveUp_Btn.SetOnClickCallback(OnQuenchingGiveUpClick);
        }

        if (QuenchingResultSave_Btn != null)
        {
            QuenchingResultSave_Btn.SetOnClickCallback(OnQuenchingSaveClick);
        }
    }

    /// <summary>
    /// 设置(更改ID)WingViewPort的显示.
    /// </summary>
    public void UpdateViewPort()
    {
        // Finds the table row for the selected wing and passes its scale and yOffset to the
        // viewport. With no matching tid, the viewport is left unchanged.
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

    /// <summary>
    /// 跳转到淬炼的翅膀.
    /// </summary>
    public void SelectWing(int wingID)
    {
        // Selects the list row for wingID. If no row matches, or cellData is null, cell 0 is
        // selected instead.
        if (ScrollView == null)
        {
            return;
        }

        if (cellData != null)
        {
            for (int i = 0; i < cellData.Count; i++)
            {
                if (cellData[i] != null && cellData[i].wingID == wingID)
                {
                    ScrollView.SelectCell(i);
                    return;
                }
            }

            ScrollView.SelectCell(0);
        }

        ScrollView.SelectCell(0);
    }

    /// <summary>
    /// Init the Scroll Cell
    /// </summary>
    public void OnCreateScrollCell(DlgGridCell item, int index)
    {
        // Copies the display name from the wing table. Each cell creation then recomputes isActive
        // for every row: a row is active only when it is the player's current WingID and
        // CanCurWingBeCalled agrees. isTimeActive is cleared on every row.
        DlgWingQuenchingCell wingCell = item.GetComponent<DlgWingQuenchingCell>();

        if (wingCell != null)
        {
            for (int i = 0; i < mWingXml.Count; i++)
            {
                if (cellData[index].wingID == mWingXml[i].tid)
                {
                    cellData[index].name = mWingXml[i].name;
                    break;
                }
            }

            for (int i = 0; i < cellData.Count; i++)
            {
                if ((cellData[i].wingID == UEGlobal.GetHostPlayer().WingID)
                    && mHostWing.CanCurWingBeCalled(cellData[i].wingID))
                {
                    cellData[i].isActive = true;
                }
                else
                {
                    cellData[i].isActive = false;
                }

                cellData[i].isTimeActive = false;
            }

            wingCell.Init(index, cellData[index]);
        }
    }

    /// <summary>
    /// Select a cell.
    /// </summary>
    public void OnSelectScrollCell(DlgGridCell cell, int index)
    {
        // Out-of-range indices are ignored.
        if (cellData == null || cellData.Count <= index || index < 0)
        {
            return;
        }

        // preID is remembered and the target is parked in mCurSelWingID2 before CheckNeedToSave.
        // If a result is pending, the switch is deferred to CancelConfirm, which repeats the steps
        // below.
        preID = mCurSelWingID;
        mCurSelWingID2 = cellData[index].wingID;

        if (CheckNeedToSave(NextOperationAfterGiveUpSaveResult.SwitchWing))
        {
            return;
        }

        mCurSelWingID = mCurSelWingID2;

        // Reselecting the wing already shown does nothing, so staged input and the current page
        // survive.
        if (mCurSelWingID == preID)
        {
            return;
        }

        mCurQuenchingConf = UEDataUtil.GetWingQuenchingConfig((uint)mCurSelWingID);

        if (preID != mCurSelWingID)
        {
            UpdateViewPort();
        }

        // A newly selected wing always lands on the general page, with the point page hidden and
        // its staged materials reset.
        DisPlayGeneralPage(true);
        DisPlaySelectedPage(false);
    }

    private void OnHelpBtnClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgWingHelp>(false);
    }

    public override void OnShow()
    {
        base.OnShow();
        // Recounts owned materials and the consumable item each time the panel shows, so the
        // labels match current inventory.
        UpdateAllMaterailNumLabel();
        UpdateQuenchingMoneyAndItem();
    }

    /// <summary>
    /// 更新数据
    /// </summary>
    protected override void Tick()
    {
        base.Tick();

        if (refreshCounter != null)
        {
            // Frame time in whole milliseconds, truncated. For example, a 0.0167 s frame adds 16.
            int deltaTime = (int)(UnityEngine.Time.deltaTime * 1000);

            if (refreshCounter.IncCounter((uint)(deltaTime)))
            {
                ReFreshRedPoint();
                refreshCounter.Reset();
            }
        }
    }

    private void ReFreshRedPoint()
    {
        if (cellData != null && mHostWing != null && ScrollView != null)
        {
            // Marks only the first row, by list order, whose wing still has unopened points.
            // Unlike OnInit, it ignores lock state and level. Example: rows 0 and 2 both have open
            // points, so only cell 0 shows the red point and every other cell is cleared.
            int maxCanQuenchingIndex = 0;
            bool isTrue = false;

            for (int i = 0; i < cellData.Count; i++)
            {
                if (cellData[i] != null)
                {
                    var testInfo = mHostWing.GetWinginfo(cellData[i].wingID);
                    var configInfo = UEDataUtil.GetWingQuenchingConfig((uint)cellData[i].wingID);

                    if (testInfo != null && configInfo != null && testInfo.quench_point_conut >= 0 && testInfo.quench_point_conut < configInfo.quench_point_count)
                    {
                        maxCanQuenchingIndex = i;
                        isTrue = true;
                        break;
                    }
                }
            }

            for (int i = 0; i < ScrollView.GetCellCount(); i++)
            {
                DlgGridCell cell = ScrollView.GetCell(i);

                if (i == maxCanQuenchingIndex && isTrue)
                {
                    cell.ShowRedPoint(true);
                }
                else
                {
                    cell.ShowRedPoint(false);
                }
            }
        }
    }

    /// <summary>
    /// 检测上次是否没有保存结果
    /// </summary>
    private void CheckLastResultUnSaved()
    {
        if (mHostWing != null)
        {
            UEGSS2CWingQuenchRe lastCmd = null;

            // IsQuenchingResultUnSaved fills lastCmd. The message box hands it back to
            // ContinoeConfirm as info1.
            if (mHostWing.IsQuenchingResultUnSaved(ref lastCmd))
            {
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, UEGlobal.GetString("WINGQUENCHING_UNSAVE"), string.Empty, ContinoeConfirm, lastCmd);
            }
        }
    }

    private void ContinoeConfirm(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            UEGSS2CWingQuenchRe cmd = info1 as UEGSS2CWingQuenchRe;

            if (cmd != null && ScrollView != null && cellData != null)
            {
                bool isHaveWing = false;
                int index = 0;

                // The loop does not stop early, so with duplicate wing IDs the last matching row
                // is used.
                for (int i = 0; i < cellData.Count; i++)
                {
                    WingCell tempCell = cellData[i];

                    if (tempCell != null && tempCell.wingID == cmd.wing_tid)
                    {
                        index = i;
                        isHaveWing = true;
                    }
                }

                if (isHaveWing)
                {
                    //Select cell
                    ScrollView.SelectCell(index);
                    // Opens the point page for the stored point, provided IsPointCanQuenching
                    // accepts it.
                    OnQuenchingPointClick(cmd.pointIndex);
                    // The restored result is forced to the success code before it is kept as
                    // mCurQuenchingResultInfo.
                    cmd.success = 0;
                    // The pending flag is set before ResetQuenchingInputState. That reset reads
                    // the flag to keep the material grid locked and the type-only checkbox hidden.
                    isNeedConfirmResult = true;
                    mCurQuenchingResultInfo = cmd;
                    QuechingResultCompareWithCur((QuenchingPointAttr)cmd.type, cmd.value, true);
                    ShowQuenchingButtons(true);
                    UpdateSelectedQuenchingPoint((QuenchingPointAttr)cmd.type, false, true);
                    ResetQuenchingInputState();
                    ActiveSwitchButtons(false);
                }
            }
        }
    }

    /// <summary>
    /// 刷新左侧列表数据(保持选择位置不变)
    /// </summary>
    public void UpdateLeftScroll()
    {
        if (ScrollView != null)
        {
            // Rebuilds the list and scrolls back to the selected wing's row. GetCurSelectIndex
            // reloads cellData on each call and falls back to row 0 when the wing is not found.
            ScrollView.Init(cellData.Count, OnCreateScrollCell, OnSelectScrollCell);
            ScrollView.UpdateView(GetCurSelectIndex());
            ScrollView.ScrollToCell(GetCurSelectIndex());
        }

        UpdateLabel();
    }

    /// <summary>
    /// 根据所选翅膀，获取选择位置.
    /// </summary>
    /// <returns></returns>
    public int GetCurSelectIndex()
    {
        // Side effect: cellData is replaced by a freshly fetched list before the search.
        cellData = mHostWing.GetAllCanQuenchingCellData();

        for (int i = 0; i < cellData.Count; i++)
        {
            if (mCurSelWingID == cellData[i].wingID)
            {
                return i;
            }
        }

        // Not found returns 0, the same value as a match in the first row.
        return 0;
    }

    //=================================================
    private void DisPlayGeneralPage(bool isDisplay)
    {
        // Shows or hides the point layout, the attribute rows and the activate button, then
        // refreshes the equip labels and replays tween group 5 on this dialog.
        DisPlayQuenchingPoints(isDisplay);
        DisPlayQuenchingInfo(isDisplay);

        if (ActiveWing != null)
        {
            ActiveWing.gameObject.SetActive(isDisplay);
        }

        UpdateLabel();
        //Play tween
        UEUITools.ResetTween(this, 5);
        UEUITools.PlayTween(this, 5, true);
    }

    /// <summary>
    /// Linear search by wing ID; returns null when cellData is missing or has no match.
    /// </summary>
    private WingCell GetWingCellData(int id)
    {
        if(cellData != null)
        {
            for (int i = 0; i < cellData.Count; i++)
            {
                if (cellData[i] != null && cellData[i].wingID == id)
                {
                    return cellData[i];
                }
            }
        }

        return null;
    }

    private void DisPlayQuenchingPoints(bool isDisplay)
    {
        //Lock Wing state is locked then return .
        WingCell cell = GetWingCellData(mCurSelWingID);

        // Points are drawn only for an unlocked wing. A locked wing falls to the else branch,
        // which shows a not-unlocked notification and hides every pooled point.
        if (isDisplay && cell != null && cell.state == WING_STATE.WING_STATE_OK)
        {
            //选择层
            int canQuenchingIndex = mCurrentInfo.quench_point_conut - 1;

            if (mCurrentInfo != null && mCurQuenchingConf != null && mCurQuenchingConf.quenchingScreenPoints != null)
            {
                int curConfCount = mCurQuenchingConf.quench_point_count;
                // An offset of zero or less means the pool already has enough widgets: the first
                // curConfCount are laid out and the surplus is hidden. A positive offset lets
                // GetQuenchingPoint grow the pool while the loop indexes past its end.
                int offset = curConfCount - QuenchingPoints_Nodes.Count;

                if (offset <= 0)
                {
                    //Set position and state
                    for (int i = 0; i < QuenchingPoints_Nodes.Count; i++)
                    {
                        if (i < curConfCount)
                        {
                            WING_QUENCHING_CONFIG.QuenchingPointPosition posInfo = mCurQuenchingConf.quenchingScreenPoints[i];
                            GameObject node = GetQuenchingPoint(i);

                            if (node != null)
                            {
                                Transform nodeTransfrom = node.transform;
                                node.SetActive(true);

                                if (QuenchingPointParent_Node != null)
                                {
                                    node.transform.parent = QuenchingPointParent_Node.transform;
                                }

                                DlgWingQuenchingPoint quenchingPoint = node.GetComponent<DlgWingQuenchingPoint>();
                                
                                if(i <= canQuenchingIndex)
                                {
                                    if(i >= 0)//已经淬炼的孔
                                    {
                                        quenchingPoint.SetPointEffect((QuenchingPointAttr)mCurrentInfo.quenchingInfos[i].type);
                                        quenchingPoint.StopTween();
                                    }
                                }
                                else if (i == canQuenchingIndex + 1)//下一个需要解锁的孔
                                {
                                    quenchingPoint.SetPointLock(false);
                                    quenchingPoint.PlayTween();
                                }
                                else
                                {
                                    quenchingPoint.SetPointLock(true);
                                    quenchingPoint.StopTween();
                                }
                                
                                // Places the point at the configured screen position. The
                                // two-argument Vector3 leaves z at 0.
                                nodeTransfrom.localPosition = new Vector3(posInfo.x, posInfo.y); //NOTICE: z axis
                            }
                        }
                        else
                        {
                            // A surplus widget from a wing with more points is cleared of effects
                            // and tweens, then hidden.
                            GameObject node = GetQuenchingPoint(i);
                            DlgWingQuenchingPoint quenchingPoint = node.GetComponent<DlgWingQuenchingPoint>();

                            if (quenchingPoint != null)
                            {
                                quenchingPoint.RemoveEffect();
                                quenchingPoint.StopTween();
                            }
                            node.SetActive(false);
                        }
                    }
                }
                else
                {
                    //Position
                    for (int i = 0; i < curConfCount; i++)
                    {
                        WING_QUENCHING_CONFIG.QuenchingPointPosition posInfo = mCurQuenchingConf.quenchingScreenPoints[i];
                        GameObject node = GetQuenchingPoint(i);

                        if (node != null)
                        {
                            Transform nodeTransfrom = node.transform;
                            node.SetActive(true);

                            if (QuenchingPointParent_Node != null)
                            {
                                node.transform.parent = QuenchingPointParent_Node.transform;
                            }

                            nodeTransfrom.localPosition = new Vector3(posInfo.x, posInfo.y); //NOTICE: z axis
                            DlgWingQuenchingPoint quenchingPoint = node.GetComponent<DlgWingQuenchingPoint>();

                            if (i <= canQuenchingIndex)
                            {
                                if(i >= 0)//已经淬炼的孔
                                {
                                    quenchingPoint.SetPointEffect((QuenchingPointAttr)mCurrentInfo.quenchingInfos[i].type);
                                    quenchingPoint.StopTween();
                                }
                            }
                            else if (i == canQuenchingIndex + 1)//下一个需要解锁的孔
                            {
                                quenchingPoint.SetPointLock(false);
                                quenchingPoint.PlayTween();
                            }
                            else
                            {
                                quenchingPoint.SetPointLock(true);
                                quenchingPoint.StopTween();
                            }
                        }
                    }
                }
            }
            else
            {
                // With no config or no screen points, every pooled widget is cleared and hidden.
                for (int i = 0; i < QuenchingPoints_Nodes.Count; i++)
                {
                    if (QuenchingPoints_Nodes[i] != null)
                    {
                        DlgWingQuenchingPoint quenchingPoint = QuenchingPoints_Nodes[i].GetComponent<DlgWingQuenchingPoint>();

                        if (quenchingPoint != null)
                        {
                            quenchingPoint.RemoveEffect();
                            quenchingPoint.StopTween();
                        }
                        QuenchingPoints_Nodes[i].gameObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            if(cell != null && cell.state != WING_STATE.WING_STATE_OK)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("WINGQUENCHING_NOTUNLOCK"), DlgTipMan.MessageType.ERROR);
            }

            for (int i = 0; i < QuenchingPoints_Nodes.Count; i++)
            {
                if (QuenchingPoints_Nodes[i] != null)
                {
                    DlgWingQuenchingPoint quenchingPoint = QuenchingPoints_Nodes[i].GetComponent<DlgWingQuenchingPoint>();

                    if (quenchingPoint != null)
                    {
                        quenchingPoint.RemoveEffect();
                        quenchingPoint.StopTween();
                    }
                    QuenchingPoints_Nodes[i].gameObject.SetActive(false);
                }
            }
        }
    }

    private void DisPlayQuenchingInfo(bool isDisplay)
    {
        //Lock Wing state is locked then return.
        WingCell cell = GetWingCellData(mCurSelWingID);

        if (isDisplay && cell != null && cell.state == WING_STATE.WING_STATE_OK)
        {
            WING_QUENCHING_CONFIG wingInfo = UEDataUtil.GetWingQuenchingConfig((uint)mCurSelWingID);
            if (wingInfo != null)
            {
                // Uses the configured total point count, so rows past it are hidden. Rows below it
                // but at or beyond quench_point_conut show gray "no attribute" text.
                int activeQuenchingCount = wingInfo.quench_point_count;

                if (QuenchingAttr_TopNode != null)
                {
                    QuenchingAttr_TopNode.gameObject.SetActive(true);
                }

                //Fill the level label
                if (WingLevel_Label != null)
                {
                    if (mWingXml != null)
                    {
                        for (int i = 0; i < mWingXml.Count; i++)
                        {
                            if (mWingXml[i] != null && mWingXml[i].tid == mCurSelWingID)
                            {
                                // Stage text comes from the table level of the selected wing; the
                                // label is left untouched when no row matches.
                                WingLevel_Label.text = UEHostWing.GetWingStageString(mWingXml[i].level);
                                WingLevel_Label.gameObject.SetActive(true);
                                break;
                            }
                        }
                    }
                    else
                    {
                        WingLevel_Label.text = null;
                    }
                }

                //Fill the labels
                if (QuenchingAttr_Nodes != null)
                {
                    for (int i = 0; i < QuenchingAttr_Nodes.Length; i++)
                    {
                        //Check the node is null
                        if (QuenchingAttr_Nodes[i] != null)
                        {
                            if (i < activeQuenchingCount)
                            {
                                QuenchingAttr_Nodes[i].gameObject.SetActive(true);

                                if (QuenchingAttrName_Labels != null && QuenchingAttrName_Labels.Length > i && QuenchingAttrName_Labels[i] != null)
                                {
                                    if (mCurrentInfo != null && mCurrentInfo.quench_point_conut > i)
                                    {
                                        QuenchingAttrName_Labels[i].color = GetColorCode(mCurrentInfo.quenchingInfos[i].value); //数值对应着颜色对应着品质
                                        QuenchingAttrName_Labels[i].text = GetAttrName((QuenchingPointAttr)mCurrentInfo.quenchingInfos[i].type);
                                    }
                                    else //Lock
                                    {
                                        QuenchingAttrName_Labels[i].color = Color.gray;
                                        QuenchingAttrName_Labels[i].text = UEGlobal.GetString("WINGQUENCHING_NO_ATTR");
                                    }
                                }

                                if (QuenchingAttrValue_Labels != null && QuenchingAttrValue_Labels.Length > i && QuenchingAttrValue_Labels[i] != null)
                                {
                                    if (mCurrentInfo != null && mCurrentInfo.quench_point_conut > i)
                                    {
                                        string maxValueString = null;
                                        // The cap is the upperLimit of the last quality band.
                                        // Example: band limits 30, 60 and 100 mean a value of
                                        // exactly 100 gets the max suffix appended.
                                        int maxValue = wingInfo.quenchingQualities[wingInfo.quenchingQualities.Length - 1].upperLimit;

                                        if (mCurrentInfo.quenchingInfos[i].value == maxValue)
                                        {
                                            maxValueString = UEGlobal.GetString("WINGQUENCHING_MAXVALUE");
                                        }

                                        QuenchingAttrValue_Labels[i].color = GetColorCode(mCurrentInfo.quenchingInfos[i].value); //数值对应着颜色对应着品质
                                        QuenchingAttrValue_Labels[i].text = mCurrentInfo.quenchingInfos[i].value.ToString() + maxValueString;
                                    }
                                    else // Lock
                                    {
                                        QuenchingAttrValue_Labels[i].color = Color.gray;
                                        QuenchingAttrValue_Labels[i].text = null;
                                    }
                                }
                            }
                            else
                            {
                                QuenchingAttr_Nodes[i].gameObject.SetActive(false);
                            }
                        }
                    }
                }
            }
            else
            {
                if (QuenchingAttr_TopNode != null)
                {
                    QuenchingAttr_TopNode.gameObject.SetActive(false);
                }
            }
        }
        else //not return
        {
            if (QuenchingAttr_TopNode != null)
            {
                QuenchingAttr_TopNode.gameObject.SetActive(false);
            }
        }
    }

    private GameObject GetQuenchingPoint(int index)
    {
        // Returns the pooled widget at index and creates any missing ones up to it. Example: with
        // 3 pooled and index 5, offset is 3 and widgets 3, 4 and 5 are added. Negative indices
        // return null.
        if (QuenchingPoints_Nodes != null && index >= 0)
        {
            if (index < QuenchingPoints_Nodes.Count)
            {
                return QuenchingPoints_Nodes[index];
            }
            else
            {
                int offset = index - QuenchingPoints_Nodes.Count + 1;
                int initCount = QuenchingPoints_Nodes.Count;

                for (int i = 0; i < offset; i++)
                {
                    AddANewQuenchingPoint(initCount + i);
                }

                return QuenchingPoints_Nodes[index];
            }
        }

        return null;
    }

    /// <summary>
    /// Clones the prefab under the point parent and initialises it with this dialog and its slot
    /// index. It stays hidden until DisPlayQuenchingPoints activates it.
    /// </summary>
    private void AddANewQuenchingPoint(int index)
    {
        //Clone and add component: Create a new QuenchingPoint
        if (QuenchingPointPrefab_Prefab == null || QuenchingPoints_Nodes == null)
        {
            return;
        }

        GameObject newChild = UEMonoTools.CreateChild(QuenchingPointParent_Node, QuenchingPointPrefab_Prefab);

        if (newChild != null)
        {
            DlgWingQuenchingPoint quenchingPoint = newChild.GetComponent<DlgWingQuenchingPoint>();

            if (quenchingPoint != null)
            {
                quenchingPoint.Init(this, index);
            }

            newChild.SetActive(false);
            QuenchingPoints_Nodes.Add(newChild);
        }
    }

    /// <summary>
    /// Entry point for point clicks, also used when an unsaved result is restored. A rejected index
    /// leaves the current page unchanged.
    /// </summary>
    public void OnQuenchingPointClick(int index)
    {
        //提示无法淬炼并返回
        if (IsPointCanQuenching(index, true))
        {
            mCurSelQuenchingPointIndex = index;
            DisPlayGeneralPage(false);
            DisPlaySelectedPage(true);
        }
    }

    /// <summary>
    /// 判断点是否可以淬炼.
    /// </summary>
    /// <param name="index"></param>
    /// <param name="shownotify">是否展示Notification</param>
    /// <returns></returns>
    private bool IsPointCanQuenching(int index, bool shownotify = true)
    {
        // Accepts indices from 0 up to the opened count, capped below the configured total.
        // Example: count 2 of 5 accepts 0, 1 and 2 but not 3; count 5 of 5 accepts 0 to 4. A
        // rejection always shows the WINGQUENCHING_CUR_NOT_UNLOCK notification.
        int curCanQuenchingIndex = mCurrentInfo != null ? mCurrentInfo.quench_point_conut : 0;
        int maxCanQuenchingIndex = mCurQuenchingConf != null ? mCurQuenchingConf.quench_point_count : 0;

        if (index <= curCanQuenchingIndex && index < maxCanQuenchingIndex && index >= 0)
        {
            return true;
        }

        UEGlobal.ShowNotify(UEGlobal.GetString("WINGQUENCHING_CUR_NOT_UNLOCK"), DlgTipMan.MessageType.ERROR);
        return false;
    }

    /// <summary>
    /// 翅膀激活按钮相应事件.
    /// </summary>
    public void OnActiveButtonClick()
    {
        // Sends a switch request only when the selected wing is not already the player's current
        // wing.
        if (mCurSelWingID != UEGlobal.GetHostPlayer().WingID)
        {
            UEHostUser user = UEGlobal.GetHostUser();
            if (user == null)
            {
                return;
            }

            user.HostWing.RequestWing((byte)HOST_WING_OPERTYPE.E_HOST_WING_OPER_SWITCH, mCurSelWingID);
        }
    }

    /// <summary>
    /// 修改lable.
    /// </summary>
    private void UpdateLabel()
    {
        // Sets one of three states: the current wing shows the actived label and a disabled
        // button; another unlocked wing shows the activate label with the button enabled; a locked
        // wing shows the activate label with the button disabled.
        if (mCurSelWingID == (long)UEGlobal.GetHostPlayer().WingID)
        {
            if (Actived_Label != null)
            {
                Actived_Label.gameObject.SetActive(true);
            }

            if (Active_Label != null)
            {
                Active_Label.gameObject.SetActive(false);
            }

            if (ActiveWing != null)
            {
                ActiveWing.SetEnable(false, true);
            }
        }
        else
        {
            if (Actived_Label != null)
            {
                Actived_Label.gameObject.SetActive(false);
            }

            if (Active_Label != null)
            {
                Active_Label.gameObject.SetActive(true);
            }
            
            WingCell cell = GetWingCellData(mCurSelWingID);

            if (ActiveWing != null)
            {
                if (cell != null && cell.state == WING_STATE.WING_STATE_OK)
                {
                    ActiveWing.SetEnable(true, true);
                }
                else
                {
                    ActiveWing.SetEnable(false, true);
                }
            }
        }
    }

    //----
    private void DisPlaySelectedPage(bool isDisplay)
    {
        //Should Set only once
        SetQuenchingMaterialIcons();
        // Runs the same full sequence when hiding. Staged materials are zeroed by
        // ResetQuenchingInputState, and SelectMost then reselects the best-stocked material cell
        // in the grid.
        DisplayQuenchingOperationUI(isDisplay);
        ResetQuenchingInputState();
        DisPlayQuenchingCompare(isDisplay);//必须先初始化
        UpdateQuenchingMoneyAndItem();
        ShowQuenchingButtons(false);
        SelectMost();
        ActiveSwitchButtons(true);
        UEUITools.ResetTween(this, 4);
        UEUITools.PlayTween(this, 4, true);
    }

    /// <summary>
    /// 选中拥有数量最多的翅膀强化材料.
    /// </summary>
    private void SelectMost()
    {
        // Picks the material the host owns most of. Only a strictly larger count replaces the
        // best, so ties keep the earlier index, and all-zero stock selects index 0. Example:
        // counts 0, 3, 3, 1, 0 select index 1.
        if (materialIDs != null)
        {
            int maxNum = 0;
            int maxIndex = 0;
            int newNum = 0;

            for (int i = 0; i < materialIDs.Length; i++)
            {
                newNum = UEGlobal.GetHostPackSet() != null ? UEGlobal.GetHostPackSet().GetItemNum((uint)materialIDs[i]) : 0;

                if (newNum > maxNum)
                {
                    maxNum = newNum;
                    maxIndex = i;
                }
            }
            if (ItemGridView != null)
            {
                ItemGridView.SelectCell(maxIndex);
            }
        }
    }

    private void SetQuenchingMaterialIcons()
    {
        // Material IDs are fixed, so icons are assigned once and later calls skip the work.
        if (!isMaterialSet)
        {
            isMaterialSet = true;
            if (QuenchingMaterial_Icons != null)
            {
                for (int i = 0; i < QuenchingMaterial_Icons.Count; i++)
                {
                    if (QuenchingMaterial_Icons[i] != null && i < materialIDs.Length)
                    {
                        QuenchingMaterial_Icons[i].SetItem((uint)materialIDs[i]);
                    }
                }
            }

            if (QuenchingTweenMaterial_Icons != null)
            {
                for (int i = 0; i < QuenchingTweenMaterial_Icons.Count; i++)
                {
                    if (QuenchingTweenMaterial_Icons[i] != null && i < materialIDs.Length)
                    {
                        QuenchingTweenMaterial_Icons[i].SetItem((uint)materialIDs[i]);
                    }
                }
            }
        }
    }

    private void DisplayQuenchingOperationUI(bool isDisplay)
    {
        if (WingQuenching_Node != null)
        {
            //Init Material Icon
            WingQuenching_Node.SetActive(isDisplay);
        }

        if (SelectedQuenchingPoint != null)
        {
            SelectedQuenchingPoint.gameObject.SetActive(isDisplay);
        }

        // Showing refreshes the large point from the selected index; hiding strips its effect.
        if (isDisplay)
        {
            UpdateSelectedQuenchingPoint();
        }
        else
        {
            RemoveSelectedPointEffect();
        }
    }

    /// <summary>
    /// Sets the large point to one of three states: locked when isLock is set, unlocked and empty
    /// when there is no type, otherwise showing the effect for type. Result handlers use it to
    /// preview a returned attribute before it is saved.
    /// </summary>
    private void UpdateSelectedQuenchingPoint(QuenchingPointAttr type, bool isLock = false, bool isHaveType = true)
    {
        if (SelectedQuenchingPoint == null)
        {
            return;
        }

        if (isLock)
        {
            SelectedQuenchingPoint.SetPointLock(true);
            return;
        }

        if (!isLock && !isHaveType)
        {
            SelectedQuenchingPoint.SetPointLock(false);
            return;
        }

        if (!isLock && isHaveType)
        {
            SelectedQuenchingPoint.SetPointEffect(type);
        }
    }

    /// <summary>
    /// 更新所选的孔.
    /// </summary>
    private void UpdateSelectedQuenchingPoint()
    {
        // Mirrors the list layout for the selected index: below the opened count it shows the
        // stored attribute, equal to it shows the unlocked next point, and above it shows locked.
        if (mCurrentInfo != null && SelectedQuenchingPoint != null)
        {
            if (mCurSelQuenchingPointIndex < mCurrentInfo.quench_point_conut)
            {
                if (mCurSelQuenchingPointIndex >= 0)
                {
                    SelectedQuenchingPoint.SetPointEffect((QuenchingPointAttr)mCurrentInfo.quenchingInfos[mCurSelQuenchingPointIndex].type);
                }
            }
            else if(mCurSelQuenchingPointIndex == mCurrentInfo.quench_point_conut)
            {
                SelectedQuenchingPoint.SetPointLock(false);
            }
            else
            {
                SelectedQuenchingPoint.SetPointLock(true);
            }
        }
    }

    /// <summary>
    /// 移除所选孔的特效.
    /// </summary>
    private void RemoveSelectedPointEffect()
    {
        if (SelectedQuenchingPoint != null)
        {
            SelectedQuenchingPoint.RemoveEffect();
        }
    }

    /// <summary>
    /// Reset the Quenching input reset and percent.
    /// </summary>
    private void ResetQuenchingInputState(bool isResetCheckState = false)
    {
        // Full reset: zeroes staged counts, resets the +/- buttons and grid selection, then
        // refreshes labels, probability, step buttons and the checkbox.
        if (materialInput != null)
        {
            for (int i = 0; i < materialInput.Length; i++)
            {
                materialInput[i] = 0;
            }
        }

        InitMaterialBtnState();
        UpdateAllMaterailNumLabel();
        UpdateQuenchingPercent();
        InitQuenchingSwitchButton();
        InitTypeOnlyCheckBox(isResetCheckState);
    }

    /// <summary>
    /// Lighter reset used when stepping between points. Staged counts and button enable states are
    /// kept, so staged materials carry over to the new point while labels and probability are
    /// recomputed.
    /// </summary>
    private void ResetQuenchingInputState2(bool isResetCheckState = false)
    {
        UpdateAllMaterailNumLabel();
        UpdateQuenchingPercent();
        InitQuenchingSwitchButton();
        InitTypeOnlyCheckBox(isResetCheckState);
    }

    /// <summary>
    /// 更新所有的材料Label.
    /// </summary>
    private void UpdateAllMaterailNumLabel()
    {
        if (QuenchingMaterialNum_Labels != null)
        {
            for (int i = 0; i < QuenchingMaterialNum_Labels.Length; i++)
            {
                if (QuenchingMaterialNum_Labels[i] != null)
                {
                    // Label text is "staged/owned", for example "2/7". Labels beyond the five
                    // material slots are blanked.
                    if (i < materialIDs.Length && i < materialInput.Length)
                    {
                        int hostHaveNum = UEGlobal.GetHostPackSet() != null ? UEGlobal.GetHostPackSet().GetItemNum((uint)materialIDs[i]) : 0;
                        QuenchingMaterialNum_Labels[i].text = materialInput[i].ToString() + "/" + hostHaveNum.ToString();
                    }
                    else
                    {
                        QuenchingMaterialNum_Labels[i].text = null;
                    }
                }
            }
        }
    }

    private void UpdateMaterialNumLabel(int index)
    {
        // Single-slot version of UpdateAllMaterailNumLabel, called after each +1 or -1.
        if (QuenchingMaterialNum_Labels != null && index >= 0 && index < QuenchingMaterialNum_Labels.Length)
        {
            if (QuenchingMaterialNum_Labels != null && index >= 0 && index < QuenchingMaterialNum_Labels.Length && QuenchingMaterialNum_Labels[index] != null)
            {
                if (index < materialIDs.Length && index < materialInput.Length)
                {
                    int hostHaveNum = UEGlobal.GetHostPackSet() != null ? UEGlobal.GetHostPackSet().GetItemNum((uint)materialIDs[index]) : 0;
                    QuenchingMaterialNum_Labels[index].text = materialInput[index].ToString() + "/" + hostHaveNum.ToString();
                }
                else
                {
                    QuenchingMaterialNum_Labels[index].text = null;
                }
            }
        }
    }

    private void UpdateQuenchingPercent()
    {
        float percent = GetCurQuenchingPercent();

        //ProgressBar
        if (QuenchingPercent_Bar != null)
        {
            QuenchingPercent_Bar.value = percent;
        }

        //Label
        if (QuenchingPercent_Label != null)
        {
            // Rounds up for display. Example: 0.125 becomes 13, so any nonzero chance shows at
            // least 1.
            int intPercent = (int)Mathf.Ceil(percent * 100);
            QuenchingPercent_Label.text = string.Format(UEGlobal.GetString("WINGQUENCHING_PERCENT"), intPercent.ToString());
        }
    }

    /// <summary>
    /// 获取当前的淬炼概率.
    /// </summary>
    /// <returns></returns>
    private float GetCurQuenchingPercent()
    {
        float percent = 0;

        if (materialInput != null && mCurQuenchingConf != null)
        {
            // Every staged unit of any material adds the same per-unit probability, taken from the
            // type-only or the normal config value. Example: 0.05 per unit with inputs 3, 0, 2, 0,
            // 0 gives 0.25. The sum is clamped to 1.
            float singlePercent = isTypeOnly ? mCurQuenchingConf.type_only_suc_prob_uint : mCurQuenchingConf.suc_prob_uint;

            for (int i = 0; i < materialInput.Length; i++)
            {
                percent += materialInput[i] * singlePercent;
            }
        }

        percent = Mathf.Clamp01(percent);
        return percent;
    }

    private void ActiveSwitchButtons(bool isActive)
    {
        if (SwitchBtns_Node != null)
        {
            SwitchBtns_Node.SetActive(isActive);
        }
    }

    private void InitQuenchingSwitchButton()
    {
        // Next is hidden on the last configured point, when there is no config, or on the unopened
        // point (index at or beyond the opened count). Prev is hidden on point 0. Example: count 2
        // of 5 shows Next on index 1 and hides it on index 2.
        int curCanQuenchingIndex = mCurrentInfo != null ? mCurrentInfo.quench_point_conut : 0;
        int maxCanQuenchingIndex = mCurQuenchingConf != null ? mCurQuenchingConf.quench_point_count : 0;

        if (mCurSelQuenchingPointIndex == maxCanQuenchingIndex - 1 && maxCanQuenchingIndex > 0)
        {
            if (NextQuenchingPoint_Btn != null)
            {
                NextQuenchingPoint_Btn.Hide();
            }
        }
        else if (maxCanQuenchingIndex == 0)
        {
            if (NextQuenchingPoint_Btn != null)
            {
                NextQuenchingPoint_Btn.Hide();
            }
        }
        else
        {
            if (NextQuenchingPoint_Btn != null)
            {
                NextQuenchingPoint_Btn.Show();
            }
        }

        if (mCurSelQuenchingPointIndex >= curCanQuenchingIndex)
        {
            if (NextQuenchingPoint_Btn != null)
            {
                NextQuenchingPoint_Btn.Hide();
            }
        }

        if (mCurSelQuenchingPointIndex <= 0)
        {
            if (PreQuenchingPoint_Btn != null)
            {
                PreQuenchingPoint_Btn.Hide();
            }
        }
        else
        {
            if (PreQuenchingPoint_Btn != null)
            {
                PreQuenchingPoint_Btn.Show();
            }
        }
    }

    private void PreQuenchingPointBtnOnClick()
    {
        // A pending result defers the step to CancelConfirm through mNextOperation.
        if (CheckNeedToSave(NextOperationAfterGiveUpSaveResult.PrePoint))
        {
            return;
        }

        GoToPrePoint();
    }

    private void NextQuenchingPointBtnOnClick()
    {
        if (CheckNeedToSave(NextOperationAfterGiveUpSaveResult.NextPoint))
        {
            return;
        }

        GoToNextPoint();
    }

    private void GoToNextPoint()
    {
        int curCanQuenchingIndex = mCurrentInfo != null ? mCurrentInfo.quench_point_conut : 0;
        int maxCanQuenchingIndex = mCurQuenchingConf != null ? mCurQuenchingConf.quench_point_count : 0;

        // Advances only from a point that already holds an attribute to one still inside the
        // config. Example: count 2 of 5 moves 1 to 2, while index 2 shows the not-unlocked tip. On
        // the last point of a fully opened wing neither branch applies, so the index stays and the
        // displays are only refreshed.
        if (mCurSelQuenchingPointIndex < curCanQuenchingIndex && mCurSelQuenchingPointIndex + 1 < maxCanQuenchingIndex && curCanQuenchingIndex > 0)
        {
            mCurSelQuenchingPointIndex++;
        }
        else if (mCurSelQuenchingPointIndex >= curCanQuenchingIndex || curCanQuenchingIndex == 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("WINGQUENCHING_NOT_UNLOCK"), DlgTipMan.MessageType.ERROR);
            return;
        }

        // Reaching index 1 from 0 brings the Prev button back.
        if (mCurSelQuenchingPointIndex == 1)
        {
            if (PreQuenchingPoint_Btn != null)
            {
                PreQuenchingPoint_Btn.Show();
            }
        }

        if (mCurSelQuenchingPointIndex >= curCanQuenchingIndex || curCanQuenchingIndex == 0)
        {
            NextQuenchingPoint_Btn.Hide();
        }

        if (mCurSelQuenchingPointIndex == maxCanQuenchingIndex - 1 && maxCanQuenchingIndex > 0)
        {
            if (NextQuenchingPoint_Btn != null)
            {
                NextQuenchingPoint_Btn.Hide();
            }
        }

        //WingQuenchingPoint Check
        UpdateQuenchingPointValue();
        ResetQuenchingInputState2();
        UpdateQuenchingMoneyAndItem();
        UpdateSelectedQuenchingPoint();
        ShowQuenchingButtons(false);
    }

    /// <summary>
    /// 前一个预留点按钮.
    /// </summary>
    private void GoToPrePoint()
    {
        int curCanQuenchingIndex = mCurrentInfo != null ? mCurrentInfo.quench_point_conut : 0;
        int maxCanQuenchingIndex = mCurQuenchingConf != null ? mCurQuenchingConf.quench_point_count : 0;

        // Steps back, floored at 0.
        if (mCurSelQuenchingPointIndex > 0)
        {
            mCurSelQuenchingPointIndex--;
        }

        if (mCurSelQuenchingPointIndex == 0)
        {
            if (PreQuenchingPoint_Btn != null)
            {
                PreQuenchingPoint_Btn.Hide();
            }
        }

        // Stepping back onto the last filled point of a wing with points remaining shows Next
        // again. Example: count 2 of 5, moving from 2 to 1.
        if (mCurSelQuenchingPointIndex == curCanQuenchingIndex - 1 && curCanQuenchingIndex < maxCanQuenchingIndex && curCanQuenchingIndex > 0)
        {
            if (NextQuenchingPoint_Btn != null)
            {
                NextQuenchingPoint_Btn.Show();
            }
        }

        // Landing on the second-to-last configured point shows Next, for example index 3 of 5.
        if (mCurSelQuenchingPointIndex == maxCanQuenchingIndex - 2)
        {
            if (NextQuenchingPoint_Btn != null)
            {
                NextQuenchingPoint_Btn.Show();
            }
        }

        UpdateQuenchingPointValue();
        ResetQuenchingInputState2();
        UpdateQuenchingMoneyAndItem();
        ShowQuenchingButtons(false);
        UpdateSelectedQuenchingPoint();
    }

    /// <summary>
    /// 更新所选的Item.
    /// </summary>
    /// <param name="index"></param>
    public void OnItemCallBack(DlgGridCell cell, int index)
    {
        // Ignored while a result awaits a decision. Otherwise it shows the clicked material's +/-
        // buttons and remembers the index for later reselection.
        if (!isNeedConfirmResult)
        {
            ShowOperationBtns(true, index);
            selectItemIndex = index;
            UEUITools.ResetTween(this, 3);
            UEUITools.PlayTween(this, 3, true);
        }
    }

    /// <summary>
    /// 初始化所有Add减Btn的状态.
    /// </summary>
    private void InitMaterialBtnState()
    {
        if (ReduceMaterial_Btns != null && IncreaseMaterial_Btns != null && materialIDs != null)
        {
            // Nothing is staged after a reset, so every reduce button is disabled. Increase
            // buttons are enabled for indices that have a material ID.
            for (int i = 0; i < ReduceMaterial_Btns.Count; i++)
            {
                if (ReduceMaterial_Btns[i] != null)
                {
                    ReduceMaterial_Btns[i].SetEnable(false, true);
                }
            }

            for (int i = 0; i < IncreaseMaterial_Btns.Count; i++)
            {
                if (IncreaseMaterial_Btns[i] != null && materialIDs.Length > i)
                {
                    IncreaseMaterial_Btns[i].SetEnable(true, true);
                }
            }
        }

        if (QuenchingMaterialOperationBtns_Nodes != null)
        {
            for (int i = 0; i < QuenchingMaterialOperationBtns_Nodes.Count; i++)
            {
                if (QuenchingMaterialOperationBtns_Nodes[i] != null)
                {
                    QuenchingMaterialOperationBtns_Nodes[i].gameObject.SetActive(false);
                }
            }
        }

        //把材料格子都启用
        if (ItemGridView != null)
        {
            // Clears the grid selection. Colliders disabled by OnQuenchingClick are turned back on
            // only when no result is pending.
            ItemGridView.UnSelectCell();
            List<DlgGridCell> itemList = ItemGridView.GetCellList();

            if (itemList != null)
            {
                for (int i = 0; i < itemList.Count; i++)
                {
                    DlgGridCell cell = itemList[i];

                    if (cell != null)
                    {
                        BoxCollider box = cell.GetComponent<BoxCollider>();

                        if (box != null)
                        {
                            if (!box.enabled)
                            {
                                box.enabled = !isNeedConfirmResult;
                            }
                        }
                    }
                }
            }
        }
    }

    //-----
    #region FAST BUY MATERIAL BTN (5个)
    private void FastBuyMaterial1Btn_OnClick()
    {
        // Opens the item purchase dialog preset to this material.
        DlgGeneralItemBuy dlg = UEGlobal.GetUIMan().OpenDialog<DlgGeneralItemBuy>(false);

        if (dlg != null)
        {
            dlg.InitData((uint)materialIDs[0]);
        }
    }

    /// <summary>
    /// Stages one more unit. When the count has just risen to 1, the reduce button is enabled.
    /// UpdateMaterialAddBtn then shows fast-buy once the staged count equals the owned count.
    /// </summary>
    private void IncreaseMaterial1Btn_OnClick()
    {
        int hostHave;

        if (CanIncreaseMaterial(0, out hostHave))
        {
            if (materialInput[0] == 1)
            {
                if (ReduceMaterial_Btns != null && ReduceMaterial_Btns.Count == 5)
                {
                    ReduceMaterial_Btns[0].SetEnable(true, true);
                }
            }

            UpdateMaterialAddBtn(0);
        }
    }

    /// <summary>
    /// Removes one unit. When the count reaches 0, the reduce button is disabled again.
    /// </summary>
    private void DecreaseMaterial1Btn_OnClick()
    {
        int hostHave;

        if (CanDecreaseMaterial(0, out hostHave))
        {
            if (materialInput[0] == 0)
            {
                if (ReduceMaterial_Btns != null && ReduceMaterial_Btns.Count == 5)
                {
                    ReduceMaterial_Btns[0].SetEnable(false, true);
                }
            }

            UpdateMaterialAddBtn(0);
        }
    }

	/// <summary>
	/// Hold-to-repeat version of the increase handler. Notifications are off, so hitting the stock
	/// or probability cap stops silently.
	/// </summary>
	private void IncreaseMaterial1Btn_OnKeepPress()
	{
		int hostHave;
		
		if (CanIncreaseMaterial(0, out hostHave, false))
		{
			if (materialInput[0] == 1)
			{
				if (ReduceMaterial_Btns != null && ReduceMaterial_Btns.Count == 5)
				{
					ReduceMaterial_Btns[0].SetEnable(true, true);
				}
			}
			
			UpdateMaterialAddBtn(0);
		}
	}
	
	/// <summary>
	/// Hold-to-repeat version of the decrease handler, silent at zero.
	/// </summary>
	private void DecreaseMaterial1Btn_OnKeepPress()
	{
		int hostHave;
		
		if (CanDecreaseMaterial(0, out hostHave, false))
		{
			if (materialInput[0] == 0)
			{
				if (ReduceMaterial_Btns != null && ReduceMaterial_Btns.Count == 5)
				{
					ReduceMaterial_Btns[0].SetEnable(false, true);
				}
			}
			
			UpdateMaterialAddBtn(0);
		}
	}

    /// <summary>
    /// Purchase shortcut for material slot 1.
    /// </summary>
    private void FastBuyMaterial2Btn_OnClick()
    {
        DlgGeneralItemBuy dlg = UEGlobal.GetUIMan().OpenDialog<DlgGeneralItemBuy>(false);

        if (dlg != null)
        {
            dlg.InitData((uint)materialIDs[1]);
        }
    }

    /// <summary>
    /// Same staging logic as the first material's handler, applied to slot 1.
    /// </summary>
    private void IncreaseMaterial2Btn_OnClick()
    {
        int hostHave;

        if (CanIncreaseMaterial(1, out hostHave))
        {
            if (materialInput[1] == 1)
            {
                if (ReduceMaterial_Btns != null && ReduceMaterial_Btns.Count == 5)
                {
                    ReduceMaterial_Btns[1].SetEnable(true, true);
                }
            }

            UpdateMaterialAddBtn(1);
        }
    }

    private void DecreaseMaterial2Btn_OnClick()
    {
        int hostHave;

        if (CanDecreaseMaterial(1, out hostHave))
        {
            if (materialInput[1] == 0)
            {
                if (ReduceMaterial_Btns != null && ReduceMaterial_Btns.Count == 5)
                {
                    ReduceMaterial_Btns[1].SetEnable(false, true);
                }
            }

            UpdateMaterialAddBtn(1);
        }
    }
	
	/// <summary>
	/// Silent hold-to-repeat increase for slot 1.
	/// </summary>
	private void IncreaseMaterial2Btn_OnKeepPress()
	{
		int hostHave;
		
		if (CanIncreaseMaterial(1, out hostHave, false))
		{
			if (materialInput[1] == 1)
			{
				if (ReduceMaterial_Btns != null && ReduceMaterial_Btns.Count == 5)
				{
					ReduceMaterial_Btns[1].SetEnable(true, true);
				}
			}
			
			UpdateMaterialAddBtn(1);
		}
	}
	
	private void DecreaseMaterial2Btn_OnKeepPress()
	{
		int hostHave;
		
		if (CanDecreaseMaterial(1, out hostHave, false))
		{
			if (materialInput[1] == 0)
			{
				if (ReduceMaterial_Btns != null && ReduceMaterial_Btns.Count == 5)
				{
					ReduceMaterial_Btns[1].SetEnable(false, true);
				}
			}
			
			UpdateMaterialAddBtn(1);
		}
	}

    /// <summary>
    /// Purchase shortcut for material slot 2.
    /// </summary>
    private void FastBuyMaterial3Btn_OnClick()
    {
        DlgGeneralItemBuy dlg = UEGlobal.GetUIMan().OpenDialog<DlgGeneralItemBuy>(false);

        if (dlg != null)
        {
            dlg.InitData((uint)materialIDs[2]);
        }
    }

    /// <summary>
    /// Same staging logic as the first material's handler, applied to slot 2.
    /// </summary>
    private void IncreaseMaterial3Btn_OnClick()
    {
        int hostHave;

        if (CanIncreaseMaterial(2, out hostHave))
        {
            if (materialInput[2] == 1)
            {
                if (ReduceMaterial_Btns != null && ReduceMaterial_Btns.Count == 5)
                {
                    ReduceMaterial_Btns[2].SetEnable(true, true);
                }
            }

            UpdateMaterialAddBtn(2);
        }
    }

    private void DecreaseMaterial3Btn_OnClick()
    {
        int hostHave;

        if (CanDecreaseMaterial(2, out hostHave))
        {
            if (materialInput[2] == 0)
            {
                if (ReduceMaterial_Btns != null && ReduceMaterial_Btns.Count == 5)
                {
                    ReduceMaterial_Btns[2].SetEnable(false, true);
                }
            }

            UpdateMaterialAddBtn(2);
        }
    }
	
	private void IncreaseMaterial3Btn_OnKeepPress()
	{
		int hostHave;
		
		if (CanIncreaseMaterial(2, out hostHave, false))
		{
			if (materialInput[2] == 1)
			{
				if (ReduceMaterial_Btns != null && ReduceMaterial_Btns.Count == 5)
				{
					ReduceMaterial_Btns[2].SetEnable(true, true);
				}
			}
			
			UpdateMaterialAddBtn(2);
		}
	}
	
	private void DecreaseMaterial3Btn_OnKeepPress()
	{
		int hostHave;
		
		if (CanDecreaseMaterial(2, out hostHave, false))
		{
			if (materialInput[2] == 0)
			{
				if (ReduceMaterial_Btns != null && ReduceMaterial_Btns.Count == 5)
				{
					ReduceMaterial_Btns[2].SetEnable(false, true);
				}
			}
			
			UpdateMaterialAddBtn(2);
		}
	}
	
    /// <summary>
    /// Purchase shortcut for material slot 3.
    /// </summary>
    private void FastBuyMaterial4Btn_OnClick()
    {
        DlgGeneralItemBuy dlg = UEGlobal.GetUIMan().OpenDialog<DlgGeneralItemBuy>(false);

        if (dlg != null)
        {
            dlg.InitData((uint)materialIDs[3]);
        }
    }

    /// <summary>
    /// Same staging logic as the first material's handler, applied to slot 3.
    /// </summary>
    private void IncreaseMaterial4Btn_OnClick()
    {
        int hostHave;

        if (CanIncreaseMaterial(3, out hostHave))
        {
            if (materialInput[3] == 1)
            {
                if (ReduceMaterial_Btns != null && ReduceMaterial_Btns.Count == 5)
                {
                    ReduceMaterial_Btns[3].SetEnable(true, true);
                }
            }

            UpdateMaterialAddBtn(3);
        }
    }

    private void DecreaseMaterial4Btn_OnClick()
    {
        int hostHave;

        if (CanDecreaseMaterial(3, out hostHave))
        {
            if (materialInput[3] == 0)
            {
                if (ReduceMaterial_Btns != null && ReduceMaterial_Btns.Count == 5)
                {
                    ReduceMaterial_Btns[3].SetEnable(false, true);
                }
            }

            UpdateMaterialAddBtn(3);
        }
    }
	
	private void IncreaseMaterial4Btn_OnKeepPress()
	{
		int hostHave;
		
		if (CanIncreaseMaterial(3, out hostHave, false))
		{
			if (materialInput[3] == 1)
			{
				if (ReduceMaterial_Btns != null && ReduceMaterial_Btns.Count == 5)
				{
					ReduceMaterial_Btns[3].SetEnable(true, true);
				}
			}
			
			UpdateMaterialAddBtn(3);
		}
	}
	
	private void DecreaseMaterial4Btn_OnKeepPress()
	{
		int hostHave;
		
		if (CanDecreaseMaterial(3, out hostHave, false))
		{
			if (materialInput[3] == 0)
			{
				if (ReduceMaterial_Btns != null && ReduceMaterial_Btns.Count == 5)
				{
					ReduceMaterial_Btns[3].SetEnable(false, true);
				}
			}
			
			UpdateMaterialAddBtn(3);
		}
	}
	
    /// <summary>
    /// Purchase shortcut for material slot 4.
    /// </summary>
    private void FastBuyMaterial5Btn_OnClick()
    {
        DlgGeneralItemBuy dlg = UEGlobal.GetUIMan().OpenDialog<DlgGeneralItemBuy>(false);

        if (dlg != null)
        {
            dlg.InitData((uint)materialIDs[4]);
        }
    }

    /// <summary>
    /// Same staging logic as the first material's handler, applied to slot 4.
    /// </summary>
    private void IncreaseMaterial5Btn_OnClick()
    {
        int hostHave;

        if (CanIncreaseMaterial(4, out hostHave))
        {
            if (materialInput[4] == 1)
            {
                if (ReduceMaterial_Btns != null && ReduceMaterial_Btns.Count == 5)
                {
                    ReduceMaterial_Btns[4].SetEnable(true, true);
                }
            }

            UpdateMaterialAddBtn(4);
        }
    }

    private void DecreaseMaterial5Btn_OnClick()
    {
        int hostHave;

        if (CanDecreaseMaterial(4, out hostHave))
        {
            if (materialInput[4] == 0)
            {
                if (ReduceMaterial_Btns != null && ReduceMaterial_Btns.Count == 5)
                {
                    ReduceMaterial_Btns[4].SetEnable(false, true);
                }
            }

            UpdateMaterialAddBtn(4);
        }
    }
	
	private void IncreaseMaterial5Btn_OnKeepPress()
	{
		int hostHave;
		
		if (CanIncreaseMaterial(4, out hostHave, false))
		{
			if (materialInput[4] == 1)
			{
				if (ReduceMaterial_Btns != null && ReduceMaterial_Btns.Count == 5)
				{
					ReduceMaterial_Btns[4].SetEnable(true, true);
				}
			}
			
			UpdateMaterialAddBtn(4);
		}
	}
	
	private void DecreaseMaterial5Btn_OnKeepPress()
	{
		int hostHave;
		
		if (CanDecreaseMaterial(4, out hostHave, false))
		{
			if (materialInput[4] == 0)
			{
				if (ReduceMaterial_Btns != null && ReduceMaterial_Btns.Count == 5)
				{
					ReduceMaterial_Btns[4].SetEnable(false, true);
				}
			}
			
			UpdateMaterialAddBtn(4);
		}
	}
	
    /// <summary>
    /// Refuses when the staged count already equals owned stock, or when the current probability is
    /// above 0.99. The probability is checked before incrementing, so the last accepted unit can
    /// reach the clamp. Example: at 0.05 per unit, 19 staged (0.95) allows a twentieth (1.0), and a
    /// twenty-first is refused.
    /// </summary>
    private bool CanIncreaseMaterial(int index, out int hosthave, bool isShowNotify = true, bool updatePercentIfCan = true)
    {
        if (materialIDs != null && index < materialIDs.Length && materialInput != null && index < materialInput.Length && index >= 0)
        {
            hosthave = UEGlobal.GetHostPackSet() != null ? UEGlobal.GetHostPackSet().GetItemNum((uint)materialIDs[index]) : 0;

            float currentPercent = GetCurQuenchingPercent();
            
            if(materialInput[index] >= hosthave)
            {
                if (isShowNotify)
                {
                    UEIvtrItem item = UEDataUtil.GetIvrtInfo((uint)materialIDs[index]);
                    // The tip names the missing material, using the item name from GetIvrtInfo.
                    UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("WINGQUENCHING_ELEMENTWING_NOTENOUGH"), item.Name), DlgTipMan.MessageType.ERROR);
                }

                return false;
            }
            else if(currentPercent > 0.99f)
            {
                if (isShowNotify)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("WINGQUENCHING_PERCENT_MAX"), DlgTipMan.MessageType.ERROR);
                }

                return false;
            }
            
            materialInput[index]++;
            UpdateMaterialNumLabel(index);

            if (updatePercentIfCan)
            {
                UpdateQuenchingPercent();
            }

            return true;
        }

        //Error : Invalid input;
        hosthave = 0;
        return false;
    }

    private bool CanDecreaseMaterial(int index, out int hosthave, bool isShowNotify = true, bool updatePercentIfCan = true)
    {
        if (materialIDs != null && index < materialIDs.Length && materialInput != null && index < materialInput.Length && index >= 0)
        {
            hosthave = UEGlobal.GetHostPackSet() != null ? UEGlobal.GetHostPackSet().GetItemNum((uint)materialIDs[index]) : 0;

            // Does nothing at zero, so counts never go negative.
            if (materialInput[index] > 0)
            {
                materialInput[index]--;
                UpdateMaterialNumLabel(index);

                if (updatePercentIfCan)
                {
                    UpdateQuenchingPercent();
                }
                
                return true;
            }

            return false;
        }

        //Error: Invalid input.
        hosthave = 0;
        return false;
    }

    /// <summary>
    /// Hides every slot's +/- buttons, then shows only the chosen slot's buttons and refreshes its
    /// fast-buy visibility.
    /// </summary>
    private void ShowOperationBtns(bool isShow, int index)
    {
        if (QuenchingMaterialOperationBtns_Nodes == null)
        {
            return;
        }

        if (QuenchingMaterialOperationBtns_Nodes != null)
        {
            for (int i = 0; i < QuenchingMaterialOperationBtns_Nodes.Count; i++)
            {
                if (QuenchingMaterialOperationBtns_Nodes[i] != null)
                {
                    QuenchingMaterialOperationBtns_Nodes[i].gameObject.SetActive(false);
                }
            }
        }

        if (isShow && index >= 0 && QuenchingMaterialOperationBtns_Nodes.Count > index)
        {
            if (QuenchingMaterialOperationBtns_Nodes[index] != null)
            {
                QuenchingMaterialOperationBtns_Nodes[index].gameObject.SetActive(true);
            }

            UpdateMaterialAddBtn(index);
        }
    }

    private void UpdateMaterialAddBtn(int index)
    {
        if (materialInput == null || materialIDs == null)
        {
            return;
        }

        if (FastBuyMaterial_Btns == null || FastBuyMaterial_Btns.Count < 5)
        {
            return;
        }

        if (materialInput.Length != 5 || materialIDs.Length != 5)
        {
            return;
        }

        if (index < 0 || index > 4)
        {
            return;
        }

        int hosthave = UEGlobal.GetHostPackSet() != null ? UEGlobal.GetHostPackSet().GetItemNum((uint)materialIDs[index]) : 0;
        
        if (FastBuyMaterial_Btns[index] != null)
        {
            // Fast-buy appears exactly when staged equals owned, which includes owning none. The
            // tween replays only when the button turns visible, not on every press.
            if (hosthave == materialInput[index])
            {
                if (!FastBuyMaterial_Btns[index].gameObject.activeSelf)
                {
                    FastBuyMaterial_Btns[index].gameObject.SetActive(true);
                    UEUITools.ResetTween(FastBuyMaterial_Btns[index].gameObject, 3);
                    UEUITools.PlayTween(FastBuyMaterial_Btns[index].gameObject, 3, true);
                }
            }
            else if (FastBuyMaterial_Btns[index].gameObject.activeSelf)
            {
                FastBuyMaterial_Btns[index].gameObject.SetActive(false);
            }
        }
    }
    #endregion

    //---
    private void InitTypeOnlyCheckBox(bool isResetCheckState = false)
    {
        if (QuenchingOnlyType_CheckBox == null)
        {
            return;
        }

        int curCanQuenchingIndex = mCurrentInfo != null ? mCurrentInfo.quench_point_conut : 0;
        int maxCanQuenchingIndex = mCurQuenchingConf != null ? mCurQuenchingConf.quench_point_count : 0;

        // Optional reset of the type-only flag, through the same handler the checkbox uses.
        if (isResetCheckState)
        {
            UpdateTypeOnlyCheckBoxOnCheck(false);
        }

        // The checkbox is hidden on the unopened point and while a result is pending. Both
        // branches recompute probability and cost, because isTypeOnly depends on the point index.
        if (mCurSelQuenchingPointIndex >= curCanQuenchingIndex || isNeedConfirmResult)
        {
            QuenchingOnlyType_CheckBox.gameObject.SetActive(false);
            UpdateQuenchingPercent();
            UpdateQuenchingMoneyAndItem();
        }
        else
        {
            QuenchingOnlyType_CheckBox.gameObject.SetActive(true);
            UpdateQuenchingPercent();
            UpdateQuenchingMoneyAndItem();
        }
    }

    private void UpdateTypeOnlyCheckBoxOnCheck(bool isCheck)
    {
        // Toggling changes the per-unit probability, the fee and the lock markers in the compare
        // panel, so all three are refreshed.
        mIsTypeOnly = isCheck;
        UpdateQuenchingPercent();
        UpdateQuenchingMoneyAndItem();
        UpdateQuenchingPointValue();
    }

    //---
    private void ShowQuenchingButtons(bool isAfterGetResult)
    {
        // Swaps the refine/return button group for the save/give-up group and turns on their
        // surround effects while a result awaits a decision.
        if (isAfterGetResult)
        {
            if (AfterRefinementButton_Node != null)
            {
                AfterRefinementButton_Node.gameObject.SetActive(true);
            }

            if (NotRefinementButton_Node != null)
            {
                NotRefinementButton_Node.gameObject.SetActive(false);
            }

            if (QuenchingResultSave_Btn != null)
            {
                QuenchingResultSave_Btn.ShowSurroundEffect(true);
            }

            if (QuenchingResultGiveUp_Btn != null)
            {
                QuenchingResultGiveUp_Btn.ShowSurroundEffect(true);
            }
        }
        else
        {
            if (AfterRefinementButton_Node != null)
            {
                AfterRefinementButton_Node.gameObject.SetActive(false);
            }

            if (NotRefinementButton_Node != null)
            {
                NotRefinementButton_Node.gameObject.SetActive(true);
            }

            if (QuenchingResultSave_Btn != null)
            {
                QuenchingResultSave_Btn.ShowSurroundEffect(false);
            }

            if (QuenchingResultGiveUp_Btn != null)
            {
                QuenchingResultGiveUp_Btn.ShowSurroundEffect(false);
            }
        }
    }

    private void UpdateQuenchingMoneyAndItem()
    {
        int hasMoney = 0;   //淬炼所需的元宝
        int hasItem = 0;    //拥有的淬炼物品
        int itemNum = 0;
        DATA_ESSENCE itemInfo = null;

        if (mCurQuenchingConf != null)
        {
            // The fee follows isTypeOnly. Without a config, the fee, item count and required count
            // all stay 0, and the add button is hidden because 0 >= 0.
            hasMoney = GetQuenchingMoneyCost();
            itemNum = mCurQuenchingConf.consumeItemNum;
            hasItem = UEGlobal.GetHostPackSet() != null ? UEGlobal.GetHostPackSet().GetItemNum((uint)mCurQuenchingConf.consumeItemTid) : 0;
            DATA_TYPE dataType;
            // Only data of type MINION_MATERIAL_ESSENCE yields an icon; any other type leaves
            // itemInfo null and blanks the sprite.
            itemInfo = UEGlobal.GetDataMan().GetData((uint)mCurQuenchingConf.consumeItemTid, ID_SPACE.ID_SPACE_ESSENCE, out dataType) as MINION_MATERIAL_ESSENCE;
        }

        if (Quechning_Fee != null)
        {
            Quechning_Fee.text = hasMoney.ToString();
        }

        if (QuenchingItemNum_label != null)
        {
            QuenchingItemNum_label.text = hasItem.ToString() + "/" + itemNum;
        }

        if (QuenchingItem_Icon != null)
        {
            if (itemInfo != null)
            {
                UEUITools.SetSpriteName(QuenchingItem_Icon, UIUtility.GetIconName(itemInfo.item_prop.icon_path));
            }
            else
            {
                QuenchingItem_Icon.spriteName = null;
            }
        }

        // The add-item button appears only when owned stock is below the required count.
        if (hasItem >= itemNum)
        {
            if (QuenchingItemAdd_Btn != null)
            {
                QuenchingItemAdd_Btn.gameObject.SetActive(false);
            }
        }
        else
        {
            if (QuenchingItemAdd_Btn != null)
            {
                QuenchingItemAdd_Btn.gameObject.SetActive(true);
            }
        }
    }

    private void OnQuenchingItemAddClick()
    {
        //打开直接购买Item界面.
        if (mCurQuenchingConf != null)
        {
            DlgGeneralItemBuy dlg = UEGlobal.GetUIMan().OpenDialog<DlgGeneralItemBuy>(false);

            if (dlg != null)
            {
                dlg.InitData((uint)mCurQuenchingConf.consumeItemTid);
            }
        }
    }

    private void OnQuenchingItemClick()
    {
        if (mCurQuenchingConf != null)
        {
            UIUtility.ShowIvtrItemHover((uint)mCurQuenchingConf.consumeItemTid, DlgEquipHover.From.Other);
        }
    }

    //包括Type Only.
    private int GetQuenchingMoneyCost()
    {
        if (mCurQuenchingConf == null)
        {
            return 0;
        }

        int resultMoney = 0;

        // Type-only fee when isTypeOnly holds, otherwise the normal fee.
        resultMoney = isTypeOnly ? mCurQuenchingConf.type_only_fee : mCurQuenchingConf.fee;

        return resultMoney;
    }

    //-------
    private void OnQuenchingReturnClick()
    {
        // Returns to the general page. DisPlaySelectedPage(false) also zeroes staged materials.
        DisPlayGeneralPage(true);
        DisPlaySelectedPage(false);
    }

    private void OnQuenchingClick()
    {
        if (materialInput == null)
        {
            return;
        }

        // Checks run in a fixed order, each stopping with its own tip: nothing staged, fee,
        // consumable item, then a confirmation when the chance is below one half. Example: 0.45
        // opens the prompt, and QuenchingConfirm sends the request if OK is chosen.
        int totalMaterial = 0;

        for (int i = 0; i < materialInput.Length; i++)
        {
            totalMaterial += materialInput[i];
        }

        if (totalMaterial == 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("WINGQUENCHING_NOINPUT"), DlgTipMan.MessageType.ERROR);
            return;
        }

        if (!IsHostHaveEnoughMoneyQuenching())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("WINGQUENCHING_MONEY_NOTENOUGH"), DlgTipMan.MessageType.ERROR);
            return;
        }

        if (!IsHostHaveEnoughItemQuenching())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("WINGQUENCHING_ITEM_NOTENOUGH"), DlgTipMan.MessageType.ERROR);
            return;
        }

        if (GetCurQuenchingPercent() < 0.5f)
        {
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, UEGlobal.GetString("WINGQUENCHING_PERCENT_LOW"), string.Empty, QuenchingConfirm);
            return;
        }

        // Locks the material grid while the request is outstanding. InitMaterialBtnState
        // re-enables it once no result is pending.
        if (ItemGridView != null)
        {
            List<DlgGridCell> itemList = ItemGridView.GetCellList();

            if (itemList != null)
            {
                for (int i = 0; i < itemList.Count; i++)
                {
                    DlgGridCell cell = itemList[i];

                    if (cell != null)
                    {
                        BoxCollider box = cell.GetComponent<BoxCollider>();

                        if (box != null)
                        {
                            if (box.enabled)
                            {
                                box.enabled = false;
                            }
                        }
                    }
                }
            }
        }

        QuenchingAnimationAndEffect();
        // Sends the selected wing, point index, staged counts and type-only flag.
        UEC2SCmd.WingQuenchingApply(mCurSelWingID, mCurSelQuenchingPointIndex, materialInput, isTypeOnly);
    }

    private bool IsHostHaveEnoughMoneyQuenching()
    {
        if (mCurQuenchingConf == null)
        {
            return false;
        }

        int cost = isTypeOnly ? mCurQuenchingConf.type_only_fee : mCurQuenchingConf.fee;
        // Compares the fee with the host treasure money. A missing treasure counts as zero money.
        long hostHave = UEGlobal.GetHostTreasure() != null ? UEGlobal.GetHostTreasure().Money : 0;

        if (cost > hostHave)
        {
            return false;
        }

        return true;
    }

    private bool IsHostHaveEnoughItemQuenching()
    {
        if (mCurQuenchingConf == null)
        {
            return false;
        }

        int cost = mCurQuenchingConf.consumeItemNum;
        int hostHave = UEGlobal.GetHostPackSet() != null ? UEGlobal.GetHostPackSet().GetItemNum((uint)mCurQuenchingConf.consumeItemTid) : 0;

        if (cost > hostHave)
        {
            return false;
        }

        return true;
    }

    private void QuenchingConfirm(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        // Low-chance path: the request and effects follow only an OK answer.
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            UEC2SCmd.WingQuenchingApply(mCurSelWingID, mCurSelQuenchingPointIndex, materialInput, isTypeOnly);
            QuenchingAnimationAndEffect();
        }
    }

    public void OnWingQuenchReCmd(UEGSS2CWingQuenchRe cmd)
    {
        if (cmd == null)
        {
            return;
        }

        // Success code 1 is a failed attempt: staging is reset and the previously used material
        // cell is reselected. Code 0 is a result the player must save or give up. Any other code
        // is ignored.
        if (cmd.success == 1)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("WINGQUENCHING_FAIL"), DlgTipMan.MessageType.ERROR);
            ResetQuenchingInputState();

            if (ItemGridView != null)
            {
                ItemGridView.SelectCell(selectItemIndex);
            }
        }
        else if (cmd.success == 0)
        {
            PlayQuenchingSuccessEffect();
            UEGlobal.ShowNotify(UEGlobal.GetString("WINGQUENCHING_SUCCESS"), DlgTipMan.MessageType.SPECIAL);

            // The flag is set before ResetQuenchingInputState so the reset keeps the grid locked
            // and the checkbox hidden. The compare panel animates, the save/give-up buttons
            // replace the refine buttons, and point stepping is hidden.
            isNeedConfirmResult = true;
            mCurQuenchingResultInfo = cmd;
            QuechingResultCompareWithCur((QuenchingPointAttr)cmd.type, cmd.value, true);
            ShowQuenchingButtons(true);
            UpdateSelectedQuenchingPoint((QuenchingPointAttr)cmd.type, false, true);
            ActiveSwitchButtons(false);
            ResetQuenchingInputState();
        }
    }

    private void OnQuenchingGiveUpClick()
    {
        // Only sends the decision; the page is restored when the confirm reply arrives.
        UEC2SCmd.WingQuenchingResultConfirm(mCurSelWingID, mCurSelQuenchingPointIndex, false);
    }

    private void OnQuenchingSaveClick()
    {
        //Check whether save value is less than the cur value.
        if (mCurQuenchingResultInfo != null && mCurrentInfo != null
            && mCurSelQuenchingPointIndex < (int)mCurrentInfo.quenchingInfos.Count
            && mCurQuenchingResultInfo.value < mCurrentInfo.quenchingInfos[mCurSelQuenchingPointIndex].value)
        {
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, UEGlobal.GetString("WINGQUENCHING_SAVE_CONFIRM"), string.Empty, SaveConfirm);
            return;
        }

        UEC2SCmd.WingQuenchingResultConfirm(mCurSelWingID, mCurSelQuenchingPointIndex, true);
    }

    private void SaveConfirm(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            UEC2SCmd.WingQuenchingResultConfirm(mCurSelWingID, mCurSelQuenchingPointIndex, true);
        }
    }

    public void OnWingQuenchResultConfirmCmd(UEGSS2CWingQuenchResultConfirmRe cmd)
    {
        //Reset Input state
        if (cmd != null)
        {
            // Clears the pending state and restores the normal page before deciding how to update
            // host data.
            UpdateSelectedQuenchingPoint();
            isNeedConfirmResult = false;
            ResetQuenchingInputState();
            UpdateQuenchingMoneyAndItem();
            UpdateQuenchingPointValue();
            ShowQuenchingButtons(false);
            ActiveSwitchButtons(true);

            if (cmd.isSave)
            {
                //右侧随强化淬炼值的改变而改变
                //Check the info match: if match then Update value
                if (mCurQuenchingResultInfo != null)
                {
                    // Host wing data is updated only when the reply matches the held result in
                    // type, value, wing and point.
                    if (cmd.type == mCurQuenchingResultInfo.type && cmd.value == mCurQuenchingResultInfo.value
                    && cmd.wing_tid == mCurQuenchingResultInfo.wing_tid && cmd.pointIndex == mCurQuenchingResultInfo.pointIndex)
                    {
                        mHostWing.UpdateWingQuenchingPointInfo(cmd.wing_tid, cmd.pointIndex, cmd.type, cmd.value);
                    }
                }

                //左侧刷新部分:可能该翅膀没有淬炼完成，可以继续开孔淬炼.
                if (mCurrentInfo != null && mCurQuenchingConf != null
                    && mCurrentInfo.quench_point_conut < mCurQuenchingConf.quench_point_count)
                {
                    DisPlayGeneralPage(true);
                    DisPlaySelectedPage(false);
                }
                else if (ItemGridView != null)
                {
                    ItemGridView.SelectCell(selectItemIndex);
                }
            }
            else
            {
                if (ItemGridView != null)
                {
                    ItemGridView.SelectCell(selectItemIndex);
                }
            }
        }
    }

    //------
    private void DisPlayQuenchingCompare(bool isDisplay)
    {
        if (isDisplay)
        {
            if (QuenchingCompare_Node != null)
            {
                QuenchingCompare_Node.SetActive(true);
            }

            UpdateQuenchingPointValue();
        }
        else
        {
            if (QuenchingCompare_Node != null)
            {
                QuenchingCompare_Node.SetActive(false);
            }
        }
    }

    private void UpdateQuenchingPointValue()
    {
        // The before side shows the selected point's stored attribute, or none for the unopened
        // point. The after side is empty, so the predicted range is shown.
        if (mCurrentInfo != null && mCurSelQuenchingPointIndex < mCurrentInfo.quenchingInfos.Count)
        {
            ShowQuenchingCompare((QuenchingPointAttr)mCurrentInfo.quenchingInfos[mCurSelQuenchingPointIndex].type,
                mCurrentInfo.quenchingInfos[mCurSelQuenchingPointIndex].value, QuenchingPointAttr.None, 0);
        }
        else
        {
            ShowQuenchingCompare(QuenchingPointAttr.None, 0, QuenchingPointAttr.None, 0);
        }
    }

    private void QuechingResultCompareWithCur(QuenchingPointAttr afterAttr, int afterValue, bool isPlayAnim = false)
    {
        // Same before side as UpdateQuenchingPointValue, with the returned attribute on the after
        // side.
        if (mCurrentInfo != null && mCurSelQuenchingPointIndex < mCurrentInfo.quenchingInfos.Count)
        {
            ShowQuenchingCompare((QuenchingPointAttr)mCurrentInfo.quenchingInfos[mCurSelQuenchingPointIndex].type,
                mCurrentInfo.quenchingInfos[mCurSelQuenchingPointIndex].value, afterAttr, afterValue, isPlayAnim);
        }
        else
        {
            ShowQuenchingCompare(QuenchingPointAttr.None, 0, afterAttr, afterValue, isPlayAnim);
        }
    }

    /// <summary>
    /// 对比当前淬炼孔淬炼前后的属性.
    /// </summary>
    private void ShowQuenchingCompare(QuenchingPointAttr beforeAttr, int beforeValue, QuenchingPointAttr afterAttr, int afterValue, bool isPlayAnim = false)
    {
        if (mCurQuenchingConf == null)
        {
            return;
        }

        //属性颜色判断
        int maxValue = mCurQuenchingConf.quenchingQualities[mCurQuenchingConf.quenchingQualities.Length - 1].upperLimit;

        //Left Label
        if (beforeAttr == QuenchingPointAttr.None || beforeValue == 0)
        {
            // A missing attribute sets beforeValue to Int32.MinValue, so any positive result on an
            // unopened point compares as an increase. Example: result 40 on an empty point shows
            // the increase arrow.
            if (beforeAttr == QuenchingPointAttr.None)
            {
                beforeValue = Int32.MinValue;
            }

            if (QuenchingBeforeAttrName_Label != null)
            {
                QuenchingBeforeAttrName_Label.gameObject.SetActive(false);
            }

            if (QuenchingBeforeAttrValue_Label != null)
            {
                QuenchingBeforeAttrValue_Label.gameObject.SetActive(false);
            }

            if (QuenchingBeforeNoAttr_Label != null)
            {
                QuenchingBeforeNoAttr_Label.gameObject.SetActive(true);
            }

            if (QuenchingBeforeLock_Node != null)
            {
                QuenchingBeforeLock_Node.SetActive(false);
            }
        }
        else
        {
            if (QuenchingBeforeAttrName_Label != null)
            {
                QuenchingBeforeAttrName_Label.gameObject.SetActive(true);
                QuenchingBeforeAttrName_Label.text = GetAttrName(beforeAttr);
                QuenchingBeforeAttrName_Label.color = GetColorCode(beforeValue);
            }

            if (QuenchingBeforeAttrValue_Label != null)
            {
                string maxValueString = null;

                if (beforeValue == maxValue)
                {
                    maxValueString = UEGlobal.GetString("WINGQUENCHING_MAXVALUE");
                }

                QuenchingBeforeAttrValue_Label.gameObject.SetActive(true);
                QuenchingBeforeAttrValue_Label.text = beforeValue.ToString() + maxValueString;
                QuenchingBeforeAttrValue_Label.color = GetColorCode(beforeValue);
            }

            if (QuenchingBeforeNoAttr_Label != null)
            {
                QuenchingBeforeNoAttr_Label.gameObject.SetActive(false);
            }

            if (QuenchingBeforeLock_Node != null)
            {
                // Lock markers follow isTypeOnly on both sides.
                QuenchingBeforeLock_Node.SetActive(isTypeOnly);
            }
        }

        //Right Label
        bool isMaxValue = false;

        if (afterAttr == QuenchingPointAttr.None || afterValue == 0)
        {
            if (QuenchingAfterAttrName_Label != null)
            {
                QuenchingAfterAttrName_Label.gameObject.SetActive(false);
            }

            if (QuenchingAfterAttrValue_Label != null)
            {
                QuenchingAfterAttrValue_Label.gameObject.SetActive(false);
            }

            if (QuenchingAfterNoAttr_Label != null)
            {
                QuenchingAfterNoAttr_Label.gameObject.SetActive(true);
                // With no result, the label shows the predicted range from the first band's
                // lowerLimit to the last band's upperLimit, blank when there are no bands.
                int minValue = 0;
                int maxValue2 = 0;

                if (mCurQuenchingConf != null && mCurQuenchingConf.quenchingQualities != null)
                {
                    if (mCurQuenchingConf.quenchingQualities.Length > 0)
                    {
                        minValue = mCurQuenchingConf.quenchingQualities[0].lowerLimit;
                        maxValue2 = mCurQuenchingConf.quenchingQualities[mCurQuenchingConf.quenchingQualities.Length - 1].upperLimit;
                        QuenchingAfterNoAttr_Label.text = string.Format(UEGlobal.GetString("WINGQUENCHING_PREDICT"), minValue, maxValue2);
                    }
                    else
                    {
                        QuenchingAfterNoAttr_Label.text = null;
                    }
                }
                else
                {
                    QuenchingAfterNoAttr_Label.text = null;
                }
            }

            if (QuenchingChange_Node != null)
            {
                QuenchingChange_Node.gameObject.SetActive(false);
            }

            if (QuenchingAfteResultMax_Label != null)
            {
                QuenchingAfteResultMax_Label.gameObject.SetActive(false);
            }

            if (QuenchingAfterLock_Node != null)
            {
                QuenchingAfterLock_Node.SetActive(false);
            }
        }
        else
        {
            if (QuenchingChange_Node != null)
            {
                QuenchingChange_Node.gameObject.SetActive(true);
            }

            if (QuenchingAfterAttrName_Label != null)
            {
                QuenchingAfterAttrName_Label.gameObject.SetActive(true);
                QuenchingAfterAttrName_Label.text = GetAttrName(afterAttr);
                QuenchingAfterAttrName_Label.color = GetColorCode(afterValue);
            }

            if (QuenchingAfterLock_Node != null)
            {
                QuenchingAfterLock_Node.SetActive(isTypeOnly);
            }

            if (QuenchingAfterAttrValue_Label != null)
            {
                // Reaching the cap shows the max label. When isPlayAnim is set (a fresh or
                // restored result) its tween and effect play; otherwise tween group 7 is reset
                // without playing.
                if (afterValue == maxValue)
                {
                    isMaxValue = true;

                    if (isPlayAnim)
                    {
                        if (QuenchingAfteResultMax_Label)
                            QuenchingAfteResultMax_Label.gameObject.SetActive(true);

                        QuenchingAfteResultMax_Label.color = GetColorCode(afterValue);
                        PlayQuenchingResultMaxEffectAndAnim();
                    }
                    else
                    {
                        UEUITools.ResetTween(QuenchingAfteResultMax_Label.gameObject, 7, false);

                        if (QuenchingAfteResultMax_Label)
                            QuenchingAfteResultMax_Label.gameObject.SetActive(true);

                        QuenchingAfteResultMax_Label.color = GetColorCode(afterValue);
                    }
                }
                else
                {
                    QuenchingAfteResultMax_Label.gameObject.SetActive(false);
                }

                QuenchingAfterAttrValue_Label.gameObject.SetActive(true);
                QuenchingAfterAttrValue_Label.text = afterValue.ToString();
                QuenchingAfterAttrValue_Label.color = GetColorCode(afterValue);
            }

            if (QuenchingAfterNoAttr_Label != null)
            {
                QuenchingAfterNoAttr_Label.gameObject.SetActive(false);
            }
        }

        //Icon
        if (afterAttr != QuenchingPointAttr.None && afterValue > beforeValue && afterValue != 0)
        {
            if (QuenchingIncrease_Node != null)
            {
                if (!isMaxValue)
                {
                    QuenchingIncrease_Node.gameObject.SetActive(true);
                }
                else
                {
                    QuenchingIncrease_Node.gameObject.SetActive(false);
                }
            }

            if (QuenchingDecrease_Node != null)
            {
                QuenchingDecrease_Node.gameObject.SetActive(false);
            }
        }
        else if (afterAttr != QuenchingPointAttr.None && afterValue < beforeValue && afterValue != 0)
        {
            if (QuenchingIncrease_Node != null)
            {
                QuenchingIncrease_Node.gameObject.SetActive(false);
            }

            if (QuenchingDecrease_Node != null)
            {
                QuenchingDecrease_Node.gameObject.SetActive(true);
            }
        }
        else
        {
            if (QuenchingIncrease_Node != null)
            {
                QuenchingIncrease_Node.gameObject.SetActive(false);
            }

            if (QuenchingDecrease_Node != null)
            {
                QuenchingDecrease_Node.gameObject.SetActive(false);
            }
        }
    }

    private Color GetColorCode(int value)
    {
        // Returns white without a config or bands, or for negative values.
        if (mCurQuenchingConf == null || mCurQuenchingConf.quenchingQualities == null || value < 0)
        {
            return Color.white;
        }

        int getIndex = 0;
        //小于最大值.

        for (int i = 0; i < mCurQuenchingConf.quenchingQualities.Length; i++)
        {
            if (value <= mCurQuenchingConf.quenchingQualities[i].upperLimit)
            {
                getIndex = i;
                break;
            }
        }

        // A value above every limit matches no band and leaves index 0; this check moves it to the
        // last band. Example: 120 becomes band 2.
        if (getIndex == 0 && value >= mCurQuenchingConf.quenchingQualities[mCurQuenchingConf.quenchingQualities.Length - 1].upperLimit)
        {
            getIndex = mCurQuenchingConf.quenchingQualities.Length - 1;
        }

        if (QualityColors != null && getIndex < QualityColors.Count)
        {
            return QualityColors[getIndex];
        }

        return Color.white;
    }

    private string GetAttrName(QuenchingPointAttr attr)
    {
        // Localised attribute name. None or any unlisted value returns null.
        switch (attr)
        {
            case QuenchingPointAttr.Fire:
                return UEGlobal.GetString("WINGQUENCHING_ATTR_FIRE");
            case QuenchingPointAttr.Dark:
                return UEGlobal.GetString("WINGQUENCHING_ATTR_DARK");
            case QuenchingPointAttr.Light:
                return UEGlobal.GetString("WINGQUENCHING_ATTR_LIGHT");
            case QuenchingPointAttr.Water:
                return UEGlobal.GetString("WINGQUENCHING_ATTR_WATER");
            case QuenchingPointAttr.Wind:
                return UEGlobal.GetString("WINGQUENCHING_ATTR_WIND");
            default:
                return null;
        }
    }

    /// <summary>
    /// 添加动画和特效.
    /// </summary>
    private void QuenchingAnimationAndEffect()
    {
        // Only materials with a staged count above zero play the fly tween and burst effect.
        if (QuenchingTweenMaterial_Icons != null && materialInput != null)
        {
            for (int i = 0; i < QuenchingTweenMaterial_Icons.Count; i++)
            {
                if (i < materialInput.Length && materialInput[i] > 0 && QuenchingTweenMaterial_Icons[i] != null)
                {
                    UEUITools.ResetTween(QuenchingTweenMaterial_Icons[i], 1);
                    UEUITools.PlayTween(QuenchingTweenMaterial_Icons[i], 1, true);
                    PlayQuenchingMaterialEffect(i);
                }
            }
        }
    }

    /// <summary>
    /// 检查是否需要先保存操作结果，在进行操作，该操作如：切换翅膀、切换Tab、退出对话框.
    /// </summary>
    /// <param name="operation"></param>
    public bool CheckNeedToSave(NextOperationAfterGiveUpSaveResult operation)
    {
        // Records the intended action even when nothing is pending. A true result means a discard
        // prompt was opened, and the caller must stop.
        mNextOperation = operation;

        if (isNeedConfirmResult)
        {
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, UEGlobal.GetString("WINGQUENCHING_RESULT_GIVEUP"), string.Empty, CancelConfirm);
            return true;
        }

        return false;
    }

    private void CancelConfirm(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            // The flag is cleared before replaying, so the replayed action does not prompt again.
            // The held result is not sent to the server here.
            isNeedConfirmResult = false;

            switch (mNextOperation)
            {
                case NextOperationAfterGiveUpSaveResult.NextPoint:
                    {
                        GoToNextPoint();
                    }
                    break;
                case NextOperationAfterGiveUpSaveResult.PrePoint:
                    {
                        GoToPrePoint();
                    }
                    break;
                case NextOperationAfterGiveUpSaveResult.SwitchWing:
                    {
                        // Finishes the wing switch that OnSelectScrollCell deferred, using the
                        // same steps plus a label refresh.
                        mCurSelWingID = mCurSelWingID2;

                        if (mCurSelWingID == preID)
                        {
                            return;
                        }

                        mCurQuenchingConf = UEDataUtil.GetWingQuenchingConfig((uint)mCurSelWingID);

                        if (preID != mCurSelWingID)
                        {
                            UpdateViewPort();
                        }

                        DisPlayGeneralPage(true);
                        DisPlaySelectedPage(false);
                        UpdateLabel();
                    }
                    break;
                case NextOperationAfterGiveUpSaveResult.Close:
                    {
                        // Calls the base Close directly to bypass the override's own check.
                        base.Close();
                    }
                    break;
                case NextOperationAfterGiveUpSaveResult.MinionBack:
                    {
                        // Forwards to the minion dialog so its back or close completes after the
                        // discard.
                        DlgMinionMain dlg = UIManager.Instance.GetDialog<DlgMinionMain>();

                        if (dlg != null)
                        {
                            dlg.ForceClickBakcButton();
                        }
                    }
                    break;
                case NextOperationAfterGiveUpSaveResult.MinionClose:
                    {
                        DlgMinionMain dlg = UIManager.Instance.GetDialog<DlgMinionMain>();

                        if (dlg != null)
                        {
                            dlg.ForceClickCloseButton();
                        }
                    }
                    break;
                case NextOperationAfterGiveUpSaveResult.SwitchTab:
                    {
                        // Switches the wing main dialog to the WINGHOST tab.
                        DlgWingMain dlg = UIManager.Instance.GetDialog<DlgWingMain>();

                        if (dlg != null)
                        {
                            dlg.SelectTab((int)TABINDEX_MAIN.WINGHOST);
                        }
                    }
                    break;
                case NextOperationAfterGiveUpSaveResult.MinionTab:
                    {
                        // Restores the point page to its normal state: staging reset, compare
                        // panel reverted, refine buttons back.
                        ResetQuenchingInputState();
                        UpdateQuenchingMoneyAndItem();
                        UpdateQuenchingPointValue();
                        ShowQuenchingButtons(false);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// 重写Close方法，当关闭淬炼时，先检查是否需要保存数据.
    /// </summary>
    public override void Close()
    {
        // Closing is deferred while a result is pending; CancelConfirm finishes it through the
        // Close case.
        if (CheckNeedToSave(NextOperationAfterGiveUpSaveResult.Close))
        {
            return;
        }

        base.Close();
    }

    //------
    private void PlayQuenchingMaterialEffect(int index)
    {
        if (QuenchingMaterialEffect_Nodes == null)
        {
            return;
        }

        if (index >= 0 && QuenchingMaterialEffect_Nodes.Count > index && QuenchingMaterialEffect_Nodes[index] != null)
        {
            // Old children are destroyed first, so repeated attempts do not stack effect instances
            // on the node.
            UEMonoTools.DestroyAllChildren(QuenchingMaterialEffect_Nodes[index].gameObject);
            UEGlobal.AddUIEffect(QuenchingMaterialEffect, QuenchingMaterialEffect_Nodes[index]);
        }
    }

    private void PlayQuenchingSuccessEffect()
    {
        if (QuenchingSuccessEffect_Node != null)
        {
            // Clears the node, adds the first success effect, then starts a coroutine that adds
            // the second after SuccessEffect1Time.
            UEMonoTools.DestroyAllChildren(QuenchingSuccessEffect_Node.gameObject);
            UEGlobal.AddUIEffect(QuenchingSuccessEffect1, QuenchingSuccessEffect_Node);
            //Wait a little time and play a new effect
            StartCoroutine(PlayQuenchingSuccessEffect2());
        }
    }

    private System.Collections.IEnumerator PlayQuenchingSuccessEffect2()
    {
        // The node is not cleared here, so the second effect is added alongside the first.
        yield return new WaitForSeconds(SuccessEffect1Time);
        UEGlobal.AddUIEffect(QuenchingSuccessEffect2, QuenchingSuccessEffect_Node);
    }

    private void PlayQuenchingResultMaxEffectAndAnim()
    {
        // Replays tween group 7 on the max-result label.
        UEUITools.ResetTween(QuenchingAfteResultMax_Label.gameObject, 7);
        UEUITools.PlayTween(QuenchingAfteResultMax_Label.gameObject, 7, true);
    }

    /// <summary>
    /// Color for an attribute from the first matching AttrColors entry, white when none matches.
    /// </summary>
    public Color GetBranchEffect(QuenchingPointAttr attr)
    {
        if (AttrColors != null)
        {
            for (int i = 0; i < AttrColors.Length; i++)
            {
                if (AttrColors[i] != null && AttrColors[i].attr == attr)
                {
                    return AttrColors[i].color;
                }
            }
        }

        return Color.white;
    }
}
