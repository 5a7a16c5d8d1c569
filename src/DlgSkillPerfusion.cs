/*
 * Drives the skill perfusion panel. It lays out one cell per skill slot of the host player's
 * branch, sends Query, Switch, Fuse and Perfuse requests through UEC2SCmd.SkillPerfusion, and
 * redraws from each UEGSS2CBloodPerfusionInfo reply. OnBloodPerfusionCmd moves the last known
 * state into preSkillPerfusionInfo and the reply into curSkillPerfusionInfo; comparing the two
 * picks the animations, the alpha tween and the signed change label. A click sets IsTryingFuse or
 * IsTryingPerfuse before sending, so the next reply plays the matching animation instead of a
 * plain UpdateInfo, and most handlers return early while IsAnimating is true. Tick runs the switch
 * countdown and steps both progress bars at the rates that EffectFly and EffectFly2 compute.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ProtoTable;
using GamePlay;



/// <summary>
/// 技能灌注界面
/// 数据流程
/// UEC2SCmd.SkillPerfusion->UEGSS2CBloodPerfusionInfo->UpdateInfo
/// </summary>
public class DlgSkillPerfusion : DlgPanel
{
    // 将技能根据职业和分支分开
    #region 一堆还在给属性赋值的变量


    /** 技能格子 */
    public DlgSimpleGridView _gridViewSkill;
    /// <summary>
    /// Filled in InitSkillShow by casting the grid's cells. AddEffectOnSkillCell compares an array
    /// index with cur_skill_type, so cell order has to match the server's skill type values.
    /// </summary>
    DlgSkillPerfusionCell[] mSkillCells;

    /** 职业 */
    public UISprite professionIcon;
    /** 技能段位 */
    public UISprite _posIcon;
    /** 技能名字 */
    public UILabel skillName_Label;
    /** 技能加成 */
    public UILabel skillAddonValue_Label;
    /** 灌注次数 */
    public UILabel skillPerfusionTimes_Label;
    /** 灌注效果 */
    public UILabel skillPerfusionLevelName_Label;
    /**  当前灌注度 */
    public UILabel skillCurPerfusionValue_Label;
    /** 切换倒计时  */
    public UILabel skillSwitchLeftTime_Label;
    /** 灌注度百分比 */
    public UILabel skillPerfusionPercent_Label;
    /** 灌注1费 */
    public GameObject skillPerfusionFeeNode1;
    /** 灌注2费 */
    public GameObject skillPerfusionFeeNode2;
    /** 灌注费用 */
    public UILabel skillPerfusionFee_Label;
    /** 融合变化值 */
    public UILabel skillPerfuseValueChange_Label;
    /** 帮助按钮 */
    public DlgButton help_btn;
    /** 融合文字  */
    public GameObject FuseValue_Node;
    /// <summary>
    /// PlayFuseAnimation writes the amount gained by the last fuse here; InitInfo clears it.
    /// </summary>
    public UILabel FuseValue_Label;
    /** 警告  */
    public UIWidget perfuseHighValueWarningNode;
    /// <summary>
    /// UpdatePerfuseEffect indexes this by a perfusion value clamped to 0..max_filling_value. When
    /// the array is too short for the current value, it uses value / max_filling_value as the alpha
    /// instead.
    /// </summary>
    public float[] perfuseAlphaLevel;
    /** 融合物品 */
    public GameObject FuseItem_Node;

    /** 融金特效图 */
    public string FuseBallEffect;
    public string FuseBallEffect2;


    /** 灌注按钮 */
    public DlgButton skillPerfusion_Btn;
    /** 融合按钮 */
    public DlgButton skillFuse_Btn;
    /** 切换按钮 */
    public DlgButton skillSwitch_Btn;
    /**** 花费的物品1 ***/
    public DlgButton Help1_Btn;
    public DlgButton Help2_Btn;
    /// <summary>
    /// Each tip node is shown on press-down of Help1_Btn or Help2_Btn and hidden on press-up.
    /// InitInfo hides both whenever the panel is shown.
    /// </summary>
    public GameObject Tip1_Node;
    public GameObject Tip2_Node;

    /** Tween物品 */
    public UISprite[] consume_tween_Items;
    /** 底部物品 */
    public UILabel[] consume_Labels;
    /// <summary>
    /// Only indexes 0 and 1 of consume_Labels, consume_Items and consume_tween_Items are filled,
    /// one per costItems entry. InitInfo clears every label and hides every item.
    /// </summary>
    public DlgInventoryItem[] consume_Items;
    /// <summary>
    /// Button 0 opens the hover for ItemIds[0] and button 1 for ItemIds[1]. OnInit wires them only
    /// when the array holds at least two entries.
    /// </summary>
    public DlgButton[] consumeItem_Btns;

    /** 底部物品 */
    public UILabel switch_Label;
    public UISprite switch_Item;
    /// <summary>
    /// Opens the hover for the item in switchCost[0], the one item the switch check counts.
    /// </summary>
    public DlgButton switchItem_Btn;

    /** 灌注进度条 */
    public UIProgressBar perfusion_progressBar;
    /// <summary>
    /// Shows cur_perfusion_value / max_filling_value. perfusion_progressBar shows only the progress
    /// inside the current level segment.
    /// </summary>
    public UIProgressBar fuse_progressBar;

    /** 颜色变化 */
    public DlgSkillActive.BranchEffect[] BranchEffects;
    /// <summary>
    /// SetBranchColor tints each non-null widget here with the color of the BranchEffects entry for
    /// the player's real branch.
    /// </summary>
    public UIWidget[] BranchColorWidgets;

    /** 融合时间 */
    public float FuseAnmiationTime1 = 0.7f;
    /// <summary>
    /// The fuse coroutine waits FuseAnmiationTime1 and then FuseAnmiationTime2. PlayFuseAnimation
    /// passes both to EffectFly2, so the fuse bar holds still for the first span and fills during
    /// the second.
    /// </summary>
    public float FuseAnmiationTime2 = 0.2f;
    /// <summary>
    /// Copied from the EffectFly2 arguments; Tick uses them as the delay and the length of the fuse
    /// bar animation.
    /// </summary>
    float FuseProgressBarTime1;
    float FuseProgressBarTime2;
    /// <summary>
    /// Length of the perfuse bar fill, which starts 0.25 s after EffectFly. It is also the wait in
    /// OnTweenOver2 before the labels refresh and input is unlocked.
    /// </summary>
    public float PerfuseAnimationTime = 1.0f;
    /** Bar归位动画时间 */
    public float FuseProgressBarBackTime = 0.5f;
    /** 限制位置 */
    public int LimitValue = 6;

    /** 融合爆炸 */
    public string FuseExplodeEffect;
    public GameObject FuseExplodeEffect_Node;
    public string PerFuseEffect_Path;
    /// <summary>
    /// PlayPerfuseEffect and InitSkillPerfusion both destroy this node's children first, so at most
    /// one spawned effect stays under it.
    /// </summary>
    public GameObject PerFuseEffect_Node;

    /**** 被选中的格子特效 **/
    public string[] SelectedCellEffects;
    public string PerfuseCellEffects;
    /// <summary>
    /// Passed to the active cell only when the active skill type changes after the first reply.
    /// </summary>
    public string SwitchEffect;
    #endregion

    #region 动画变量
    /// <summary>
    /// Set by EffectFly and cleared only in InitSkillPerfusion. Once set, UpdateInfo no longer
    /// writes the perfuse bar; it only records mLastBless, and Tick moves the bar toward it and
    /// then keeps it there.
    /// </summary>
    public bool FireEffect { get; set; }
    /// <summary>
    /// Plays the same role for the fuse bar: EffectFly2 sets it, and from then on UpdateInfo only
    /// records mLastBless2.
    /// </summary>
    public bool FireEffect2 { get; set; }
    /// <summary>
    /// Fill rate in bar fractions per second, computed by EffectFly (and mBlessDelta2 by
    /// EffectFly2). It may exceed 1 per animation when the bar wraps into the next level.
    /// </summary>
    private float mBlessDelta = 0.0f;
    private float mBlessDelta2 = 0.0f;
    /// <summary>
    /// Recomputed every Tick; true only while elapsed time is inside the animation window.
    /// </summary>
    private bool mProgressInrc = false;
    private bool mProgressInrc2 = false;
    /// <summary>
    /// Latest target fraction written by UpdateInfo. EffectFly runs before the reply's UpdateInfo,
    /// so at that moment it still holds the pre-perfuse fraction that the fill starts from.
    /// </summary>
    private float mLastBless = 0.0f;
    private float mLastBless2 = 0.0f;
    /// <summary>
    /// Time.realtimeSinceStartup at the moment EffectFly (mFlyBegin) or EffectFly2 (mFlyBegin2)
    /// started. Tick measures the animation window from here.
    /// </summary>
    private float mFlyBegin = 0.0f;
    private float mFlyBegin2 = 0.0f;
    #endregion

    #region 内部信息
    /// <summary>
    /// curSkillPerfusionInfo holds the newest server state and preSkillPerfusionInfo the state
    /// before it. They are separate instances that are updated field by field and must never share
    /// one object, or every comparison between them would read as equal.
    /// </summary>
    SkillPerfusionInfo curSkillPerfusionInfo = new SkillPerfusionInfo();
    SkillPerfusionInfo preSkillPerfusionInfo = new SkillPerfusionInfo();
    /// <summary>
    /// Rune of the selected cell. While it is null, UpdateInfo draws nothing and the fuse, switch
    /// and perfuse buttons send nothing.
    /// </summary>
    UESkillRune curSkillInfo = null;
    /// <summary>
    /// Skill type of the selected cell, -1 before any selection. It is sent with every request and
    /// checked against the reply's cur_choose_skill_type.
    /// </summary>
    int curSkillType = -1;
    /// <summary>
    /// Item ids of the two cost rows, written by UpdateInfo and UpdateItemCostInfo. They stay zero
    /// until the first draw.
    /// </summary>
    uint[] ItemIds = new uint[2];

    BLOOD_PERFUSION_CONFIG mconfig = null;
    /// <summary>
    /// Fetched lazily on first access and cached. If the lookup returns null or a different type,
    /// the "as" cast leaves it null and the next access tries again.
    /// </summary>
    BLOOD_PERFUSION_CONFIG perfusion_config
    {
        get
        {
            if (mconfig == null)
            {
                DATA_TYPE dt;
                // Only the returned record is used; the out value is discarded.
                mconfig = UEGlobal.GetDataMan().GetData(10603, ID_SPACE.ID_SPACE_CONFIG, out dt) as BLOOD_PERFUSION_CONFIG;
                return mconfig;
            }
            return mconfig;
        }
    }
    #endregion

    #region 状态控制
    /// <summary>
    /// Set by QueryTheCurPerfusionTypeInfo. The next reply consumes it to select the cell that
    /// matches the server's cur_choose_skill_type.
    /// </summary>
    bool IsQueryingCurPerfusionType = false;
    /// <summary>
    /// False while the switch countdown is running. UpdateTime sets it when the countdown expires
    /// and sends one query; each reply clears it and restarts the countdown from the new refresh
    /// time.
    /// </summary>
    bool IsReachTime = false;
    /// <summary>
    /// False from OnShow until the first reply. While false, UpdateTime blanks the countdown, and
    /// the first reply copies itself into preSkillPerfusionInfo so no change animation plays.
    /// </summary>
    bool IsInited = false;
    bool IsAnimating { get { return IsAnimatingPerfuse || IsAnimatingFuse; } }
    bool IsAnimatingFuse = false;
    bool IsAnimatingPerfuse = false;
    /// <summary>
    /// Set by a button click before its request and consumed by the next reply, which decides
    /// whether to play the fuse or perfuse animation.
    /// </summary>
    bool IsTryingFuse = false;
    bool IsTryingPerfuse = false;
    /// <summary>
    /// Sent as integer operation codes in UEC2SCmd.SkillPerfusion.
    /// </summary>
    public enum PerFusionOperationType
    {
        Query = 0,
        Switch = 1,
        Fuse = 2,
        Perfuse = 3,
        Count = 4,
    }
    #endregion

    #region 按钮
    /// <summary>
    /// Registers the click and press callbacks. Every reference is null-checked, so a widget
    /// missing from the prefab is skipped rather than stopping the rest.
    /// </summary>
    public override void	OnInit () 
	{
		base.OnInit ();

        if (skillPerfusion_Btn != null)
        {
            skillPerfusion_Btn.SetOnClickCallback(OnPerfusionBtnClickCallBack);
        }
        if (skillFuse_Btn != null)
        {
            skillFuse_Btn.SetOnClickCallback(OnFusionBtnClickCallBack);
        }
        if (help_btn != null)
        {
            help_btn.SetOnClickCallback(OnHelpClick);
        }
        if (skillSwitch_Btn != null)
        {
            skillSwitch_Btn.SetOnClickCallback(OnSwitchBtnClickCallBack);
        }

        if (consumeItem_Btns != null && consumeItem_Btns.Length >= 2)
        {
            if (consumeItem_Btns[0] != null)
            {
                consumeItem_Btns[0].SetOnClickCallback(OnConsumeItem1BtnClickCallBack);
            }
            if (consumeItem_Btns[1] != null)
            {
                consumeItem_Btns[1].SetOnClickCallback(OnConsumeItem2BtnClickCallBack);
            }
        }

        if (switchItem_Btn != null)
        {
            switchItem_Btn.SetOnClickCallback(OnSwitchItemBtnClickCallBack);
        }

        if (Help1_Btn != null)
        {
            Help1_Btn.SetOnPressDownCallback(OnPressDownHelp1CallBack);
            Help1_Btn.SetOnPressUpCallback(OnPressUpHelp1CallBack);
        }
        if (Help2_Btn != null)
        {
            Help2_Btn.SetOnPressDownCallback(OnPressDownHelp2CallBack);
            Help2_Btn.SetOnPressUpCallback(OnPressUpHelp2CallBack);
        }

    }
    #endregion

    #region 初始化处理

    /// <summary>
    /// Each time the panel is shown it is fully reset and the server is queried again.
    /// </summary>
    public override void OnShow()
    {
        base.OnShow();
        InitSkillPerfusion();
    }


    /// <summary>
    /// 初始化
    /// </summary>
    void InitSkillPerfusion()
    {
        // Cleared here because the coroutines that normally clear these flags may not have
        // finished when the panel was last hidden. Left set, IsAnimating would block every click.
        IsAnimatingFuse = false;
        IsAnimatingPerfuse = false;

        // Binds the grid callbacks, then clears any selection left from a previous showing before
        // the redraw.
        _gridViewSkill.Init(OnInitSkill, OnSelectSkill);
        _gridViewSkill.UnSelectCell();
        _gridViewSkill.UpdateView();

        // Binds runes to cells before InitInfo blanks the labels, so mSkillCells exists when the
        // first reply arrives.
        InitSkillShow();

        // Zeroed so the first EffectFly and EffectFly2 measure their fill from an empty bar.
        mLastBless = 0.0f;
        mLastBless2 = 0.0f;

        
        InitInfo();

        lastSeconde = -1;
        lastHour = -1;
        lastMinute = -1;

        // Combined with IsInited = false, UpdateTime blanks the countdown and sends nothing until
        // the first reply arrives.
        IsReachTime = true;
        IsInited = false;

        FireEffect = false;
        FireEffect2 = false;

        // -1 matches no real skill type until the first reply overwrites it.
        preSkillPerfusionInfo.cur_skill_type = -1;

        // Returns the four animation tweens to their start without playing them, so no leftover
        // state from the last showing stays visible.
        UEUITools.ResetTween(this, (int)(UIWidgetIndex.ton_qiehuanjiankun_cs1_001), false, false);
        UEUITools.ResetTween(this, (int)(UIWidgetIndex.ton_qiehuanjiankun_cs1_002), false, false);
        UEUITools.ResetTween(this, (int)(UIWidgetIndex.ton_jinruronggojiangtrongguo), false, false);
        UEUITools.ResetTween(this, (int)(UIWidgetIndex.ton_ronghuajieguo), false, false);

        UEMonoTools.DestroyAllChildren(PerFuseEffect_Node, false);

        /*** 尝试拿一次特殊信息 **/
        QueryTheCurPerfusionTypeInfo();
    }



    /// <summary>
    /// 获取服务器给的Info
    /// </summary>
    public void OnBloodPerfusionCmd(UEGSS2CBloodPerfusionInfo cmd)
    {
        // A null reply is ignored and all state is left as it was.
        if (cmd != null)
        {
            // Each reply carries a new last_refresh_skill_time, so the countdown restarts from it.
            IsReachTime = false;

            bool isFirstOne = false;
            if (!IsInited)
            {
                //刚刚进去第一次收到信息，此时无论如何也无需播放动画。
                isFirstOne = true;
                // On the first reply pre is set equal to the reply, so every pre/cur comparison
                // below sees no change.
                preSkillPerfusionInfo.cur_skill_type = cmd.cur_skill_type;
                preSkillPerfusionInfo.cur_choose_skill_addon = cmd.choose_skill_addon;
                preSkillPerfusionInfo.cur_choose_skill_perfusion_times = cmd.choose_skill_perfusion_times;
                preSkillPerfusionInfo.cur_choose_skill_type = cmd.choose_skill_type;
                preSkillPerfusionInfo.cur_perfusion_value = cmd.cur_perfusion_value;
                preSkillPerfusionInfo.last_refresh_skill_time = cmd.last_refresh_skill_time;
                IsInited = true;
            }
            else
            {
                // On later replies pre takes the old cur before cur is overwritten, so the pair
                // describes the change this reply made.
                preSkillPerfusionInfo.cur_skill_type = curSkillPerfusionInfo.cur_skill_type;
                preSkillPerfusionInfo.cur_choose_skill_addon = curSkillPerfusionInfo.cur_choose_skill_addon;
                preSkillPerfusionInfo.cur_choose_skill_perfusion_times = curSkillPerfusionInfo.cur_choose_skill_perfusion_times;
                preSkillPerfusionInfo.cur_choose_skill_type = curSkillPerfusionInfo.cur_choose_skill_type;
                preSkillPerfusionInfo.cur_perfusion_value = curSkillPerfusionInfo.cur_perfusion_value;
                preSkillPerfusionInfo.last_refresh_skill_time = curSkillPerfusionInfo.last_refresh_skill_time;
            }

            curSkillPerfusionInfo.cur_skill_type = cmd.cur_skill_type;
            curSkillPerfusionInfo.cur_choose_skill_addon = cmd.choose_skill_addon;
            curSkillPerfusionInfo.cur_choose_skill_perfusion_times = cmd.choose_skill_perfusion_times;
            curSkillPerfusionInfo.cur_choose_skill_type = cmd.choose_skill_type;
            curSkillPerfusionInfo.cur_perfusion_value = cmd.cur_perfusion_value;
            curSkillPerfusionInfo.last_refresh_skill_time = cmd.last_refresh_skill_time;


            // Runs after cur is filled so it can match the new cur_choose_skill_type, and before
            // UpdateInfo so curSkillInfo and curSkillType are already set.
            OnQueryCurPerfsionTypeInfoRe();
     

            // The selected-cell effect is redrawn only when the active skill type changed, or on
            // the first reply. The switch effect is left out on the first reply because isSwitch
            // is then false.
            if (preSkillPerfusionInfo.cur_skill_type!=curSkillPerfusionInfo.cur_skill_type || isFirstOne)
            {
                AddEffectOnSkillCell(0, !isFirstOne);
            }


            // Fuse takes precedence over perfuse. Both flags are cleared so a later reply, such as
            // a timer query, falls through to a plain redraw.
            if (IsTryingFuse)
            {
                IsTryingFuse = false;
                IsTryingPerfuse = false;
                IsAnimatingFuse = true;
                PlayFuseAnimation();
            }
            else if (IsTryingPerfuse)
            {
                IsTryingFuse = false;
                IsTryingPerfuse = false;
                IsAnimatingPerfuse = true;
                PlayPerFuseAnimation();
                // EffectFly has to run before any UpdateInfo. Here UpdateInfo is delayed into
                // OnTweenOver2, so mLastBless still holds the old fraction when the fill rate is
                // computed.
                EffectFly(curSkillPerfusionInfo.cur_choose_skill_addon);
                // Forcing sets the warning alpha directly instead of writing tween endpoints.
                UpdatePerfuseEffect(true); //第一次初始化的时候flyto会变成0

            }
            else
            {
                // Replies to queries and switches land here: a direct redraw with no animation.
                UpdateInfo();
                UpdatePerfuseEffect(true);
            }
        }
    }



    /// <summary>
    /// 初始化技能格子
    /// </summary>
    public void OnInitSkill(DlgGridCell cell, int index)
    {
    }

    /// <summary>
    /// 点击技能
    /// </summary>
    void OnSelectSkill(DlgGridCell cell, int index)
    {
        // Selection is locked while an animation runs, so the shown skill cannot change halfway
        // through one.
        if (IsAnimating)
        {
            return;
        }
        DlgSkillPerfusionCell cellInfo = cell as DlgSkillPerfusionCell;
        if (cellInfo != null)
        {
            if (cellInfo.SkillData != null)
            {
                // Reselecting the current skill sends nothing.
                if (curSkillType == cellInfo.skillType)
                {
                    return;
                }
                // Stored before the reply arrives. UpdateInfo later checks that the reply's
                // cur_choose_skill_type matches curSkillType.
                curSkillInfo = cellInfo.SkillData;
                curSkillType = cellInfo.skillType;

                /// 发送信息
                UEC2SCmd.SkillPerfusion((int)PerFusionOperationType.Query, this.curSkillType);
            }
        }
    }


    /// <summary>
    /// 技能显示
    /// </summary>
    void InitSkillShow()
    {
        SetBranchColor();  //初始化的时候更新一下颜色

        if (_gridViewSkill == null)
        {
            return;
        }
        List<DlgGridCell> cellList = _gridViewSkill.GetCellList();
        if (cellList == null)
        {
            return;
        }

        mSkillCells = new DlgSkillPerfusionCell[cellList.Count];
        for (int i = 0; i < cellList.Count; i++)
        {
            mSkillCells[i] = cellList[i] as DlgSkillPerfusionCell;
        }

        // Maps a cell index to a rune position: cell 0 uses position 0, and cell i >= 1 uses 3 +
        // (i - 1) * 4, so cells 1, 2 and 3 use 3, 7 and 11.
        for (int i = 0; i < mSkillCells.Length; i++)
        {
            int pos = i;
            if (i >= 1)
            {
                pos = 3 + (i - 1) * 4;
            }
            // A missing rune is logged but still passed to Init. Such a cell has null SkillData,
            // and OnSelectSkill ignores clicks on it.
            UESkillRune skillRune = UEGlobal.GetSkillRuneMan() != null ? UEGlobal.GetSkillRuneMan().GetSkillRune(GetPlayerBranch(), pos) : null;
            if (skillRune == null)
            {
                BelraVex.UELogMan.LogError("skillRune == null, _branch == " + GetPlayerBranch(), BelraVex.LoggerFile.LF_DEFAULT);
            }

            mSkillCells[i].Init(skillRune, i);
        }

        _gridViewSkill.UpdateView();
    }

    /// <summary>
    /// 获取玩家分支
    /// </summary>
    /// <returns></returns>
    private int GetPlayerBranch()
    {
        // Used as given by GetSkillRune and GetProfRealBranch. UpdateInfo, UpdateItemCostInfo and
        // IsCanFuse convert it to a zero-based value themselves.
        return UEGlobal.GetHostPlayer().Branch;
    }

    /// <summary>
    /// 职业
    /// </summary>
    /// <returns></returns>
    private int GetPlayerProf()
    {
        return UEGlobal.GetHostPlayer().Profession;
    }

    /// <summary>
    /// 设置分支颜色
    /// </summary>
    void SetBranchColor()
    {
        DlgSkillActive.BranchEffect branchEffect = GetBranchEffect();
        if (branchEffect == null)
        {
            return;
        }
        for (int i = 0; i < BranchColorWidgets.Length; i++)
        {
            if (BranchColorWidgets[i] != null)
            {
                BranchColorWidgets[i].color = branchEffect.color;
            }
        }
    }

    public DlgSkillActive.BranchEffect GetBranchEffect()
    {
        // Maps profession and branch to an index into BranchEffects. Any index outside the array
        // returns null, and SetBranchColor then leaves the colors unchanged.
        int index = UEPlayerUtil.GetProfRealBranch(GetPlayerProf(), GetPlayerBranch());
        if (BranchEffects != null && index >= 0 && index < BranchEffects.Length)
        {
            return BranchEffects[index];
        }
        return null;
    }
    #endregion

    #region 数据处理
    /// <summary>
    /// 更新显示
    /// </summary>
    void UpdateInfo()
    {
        //该函数可能会发生在UpdateInfo之前，界面未生成完毕处理该过程。
        if (curSkillInfo == null || curSkillPerfusionInfo == null || perfusion_config == null)
        {
            // Nothing is drawn until a skill is selected, the panel holds state and the config has
            // loaded.
            return;
        }

        if (curSkillType != curSkillPerfusionInfo.cur_choose_skill_type)
        {
            // The reply describes a different skill than the one selected, for example after a
            // fast reselect. The query is sent again for the selected skill and drawing waits for
            // that reply.
            UEC2SCmd.SkillPerfusion((int)PerFusionOperationType.Query, this.curSkillType); //强行再发送一次，发送的区别值。
            return;
        }
        // 分支
        int branch = 0;
        int profession = 0;

        branch = GetPlayerBranch();
        // Branch and profession become zero-based and are clamped at 0. With two branches per
        // profession, needTableIndex picks the column in costItems[i].id; for example profession 3
        // and branch 2 give 2 * 2 + 1 = 5.
        if (branch <= 0)
        {
            branch = 0;
        }
        else
        {
            branch -= 1;
        }

        profession = GetPlayerProf();
        if (profession <= 0)
        {
            profession = 0;
        }
        else
        {
            profession -= 1;
        }

        //其他信息
        int needTableIndex = profession * 2 + branch;

        bool isChangeType = false;
        // True when the shown skill is not the one currently active (cur_skill_type). In that case
        // perfuse and fuse are disabled further down and only the switch button is offered.
        if (curSkillPerfusionInfo.cur_skill_type != curSkillType)
        {
            isChangeType = true;
        }

        string szAssetPath;
        string szName;
        string strEffectDesc;
        string strValues;
        string szSecsListName;
        string szAuthor;
        bool bForcePosition;
        string szCDEffPath;
        // Only szName is used from the description.
        curSkillInfo.GetDesc(out szAssetPath, out strEffectDesc, out szName, out strValues, out szSecsListName, out szAuthor, out bForcePosition, out szCDEffPath);

        //技能名字
        if (skillName_Label != null)
        {
            skillName_Label.text = szName;
        }

        //技能加成
        if (skillAddonValue_Label != null)
        {
            skillAddonValue_Label.text = string.Format(UEGlobal.GetString("BLOOD_SKILL_ADDON"), curSkillPerfusionInfo.cur_choose_skill_addon.ToString());
        }

        //裁剪值
        int perfusion_level = GetPerfusionLevel(curSkillPerfusionInfo.cur_choose_skill_addon);
        int clip_num = perfusion_level - 1;

        //灌注等级
        if (skillPerfusionLevelName_Label != null && perfusion_config != null && perfusion_config.fillingLevelUps != null &&
            perfusion_config.fillingLevelUps.Length > clip_num)
        {
            skillPerfusionLevelName_Label.text = perfusion_config.fillingLevelUps[clip_num].name;
        }

        //当前灌注度
        if (skillCurPerfusionValue_Label != null)
        {
            skillCurPerfusionValue_Label.text = string.Format(UEGlobal.GetString("BLOOD_FUSE_CURVALUE"), curSkillPerfusionInfo.cur_perfusion_value.ToString());
        }


        if (switch_Label != null)
        {
            // Shows owned/needed for the single switch item, for example 2/1.
            int num = UEGlobal.GetHostPackSet() != null ? UEGlobal.GetHostPackSet().GetItemNum((uint)perfusion_config.switchCost[0].id) : 0;
            int needNum = perfusion_config.switchCost[0].num;
            switch_Label.text = num.ToString() + "/" + needNum.ToString();
        }

        if (switch_Item != null && perfusion_config != null)
        {
            UEIvtrItem iteminfo = UEDataUtil.GetIvrtInfo((uint)perfusion_config.switchCost[0].id);
            UEUITools.SetSpriteName(switch_Item, iteminfo.GetIconName(), UEUITools.SpriteSetType.None);
        }



        /***底部显示 **/
        
        float[] FILL_LEVER_COFFI = perfusion_config.filling_level_coefficient;
        float[] FILL_TIME_COFFI = perfusion_config.filling_times_coefficient;
        if (FILL_LEVER_COFFI == null || FILL_TIME_COFFI == null || FILL_LEVER_COFFI.Length <= 2 || FILL_TIME_COFFI.Length <= 2)
        {
            return;
        }
        if (consume_Labels != null && consume_Labels.Length >= 2 && consume_Items!=null && consume_Items.Length>=2)
        {
            //消耗物品0-1
            for (int i = 0; i < 2; i++)
            {
                if (consume_Labels[i] != null)
                {
                    if (i < 2)
                    {
                        ItemIds[i] = (uint)perfusion_config.costItems[i].id[needTableIndex];
                        int num = UEGlobal.GetHostPackSet()!=null? UEGlobal.GetHostPackSet().GetItemNum((uint)perfusion_config.costItems[i].id[needTableIndex]):0;
                        // needed = round(base * (1 + timesCoef * perfusionTimes + levelCoef *
                        // level)). For example base 10, timesCoef 0.1, 5 perfusions, levelCoef 0.2
                        // and level 2 give 10 * (1 + 0.5 + 0.4) = 19.
                        int needNum = BelraVex.UEMathUtil.RoundToInt(1.0f * perfusion_config.costItems[i].num * (1 + FILL_TIME_COFFI[i] * curSkillPerfusionInfo.cur_choose_skill_perfusion_times + FILL_LEVER_COFFI[i] * perfusion_level));
                        consume_Labels[i].text = num.ToString() + "/" + needNum.ToString();
                    }
                    else
                    {
                        consume_Labels[i].text = null;
                    }
                }
                if (consume_Items[i] != null)
                {
                    if (i < 2)
                    {
                        consume_Items[i].gameObject.SetActive(true);
                        consume_Items[i].SetItem((uint)perfusion_config.costItems[i].id[needTableIndex]);
                    }
                    else
                    {
                        consume_Items[i].gameObject.SetActive(false);
                    }
                }

                if (consume_tween_Items[i] != null && consume_tween_Items.Length >= 2)
                {
                    if (i < 2)
                    {
                        UEIvtrItem iteminfo = UEDataUtil.GetIvrtInfo((uint)perfusion_config.costItems[i].id[needTableIndex]);
                        if (iteminfo != null)
                        {
                            consume_tween_Items[i].gameObject.SetActive(true);
                            UEUITools.SetSpriteName(consume_tween_Items[i], iteminfo.GetIconName(), UEUITools.SpriteSetType.None);
                        }
                        else
                        {
                            consume_tween_Items[i].gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        consume_tween_Items[i].gameObject.SetActive(false);
                    }
                }
            }
        }

        /*** 灌注融合按钮  **/
        
        if (isChangeType)
        {
            ShowFusionFee(true);
        }
        else
        {
            ShowFusionFee(true);
        }

        //灌注次数
        if (skillPerfusionTimes_Label != null)
        {
            skillPerfusionTimes_Label.text = string.Format(UEGlobal.GetString("BLOOD_PERFUSE_TIMES"), curSkillPerfusionInfo.cur_choose_skill_perfusion_times.ToString());
        }

        /**** 最高值，这一个分段的值 **/
        //最高值
        int max_value = perfusion_config.fillingLevelUps[perfusion_config.fillingLevelUps.Length - 1].max_addon;
        int max_value_one_level = 0;

        // Size of the current segment: the first segment runs from 0 to its max_addon, and later
        // ones run between adjacent max_addon values. For example, with max_addon values 100, 250
        // and 500, an addon of 180 is level 2, clip_num 1, a segment of 150, and a fill of 80 /
        // 150, about 0.53.
        if (clip_num <= 0)
        {
            max_value_one_level = perfusion_config.fillingLevelUps[0].max_addon;
        }
        else
        {
            max_value_one_level = perfusion_config.fillingLevelUps[clip_num].max_addon - perfusion_config.fillingLevelUps[clip_num - 1].max_addon;
        }


        int cur_value_one_level = 0;

        //灌注进度
        if (perfusion_progressBar != null)
        {
            if (clip_num == 0)
            {
                cur_value_one_level = curSkillPerfusionInfo.cur_choose_skill_addon;
            }
            else
            {
                cur_value_one_level = curSkillPerfusionInfo.cur_choose_skill_addon - perfusion_config.fillingLevelUps[clip_num - 1].max_addon;
            }

            if (!FireEffect)
            {
                // Written directly only before any perfuse fly has started; otherwise Tick owns
                // the bar and only the target is recorded.
                perfusion_progressBar.value = 1.0f * cur_value_one_level / max_value_one_level;
            }
            mLastBless = 1.0f * cur_value_one_level / max_value_one_level;
        }
        // The cast truncates the percent, so 0.533 is shown as 53.
        long ratio = (long)(1.0f * cur_value_one_level / max_value_one_level * 100.0f);
        if (skillPerfusionPercent_Label != null)
        {
            skillPerfusionPercent_Label.text = string.Format(UEGlobal.GetString("BLOOD_RATIO"), ratio);
        }


        /** 灌注度 **/
        if (fuse_progressBar != null)
        {
            if (!FireEffect2)
            {
                // Same rule as the perfuse bar, but as a share of max_filling_value, for example 3
                // / 10 = 0.3.
                fuse_progressBar.value = 1.0f * curSkillPerfusionInfo.cur_perfusion_value / perfusion_config.max_filling_value;
            }
            mLastBless2 = 1.0f * curSkillPerfusionInfo.cur_perfusion_value / perfusion_config.max_filling_value;
        }

        if (isChangeType)
        {
            if (skillPerfusion_Btn != null)
            {
                skillPerfusion_Btn.SetEnable(false, true);
            }
            if (skillFuse_Btn != null)
            {
                skillFuse_Btn.SetEnable(false, true);
            }
            if (skillSwitch_Btn != null)
            {
                skillSwitch_Btn.gameObject.SetActive(true);
            }
        }
        else
        {
            if (skillPerfusion_Btn != null)
            {
                skillPerfusion_Btn.SetEnable(true, true);
                // Perfusing spends perfusion value, so the button is disabled at zero, matching
                // the check in IsCanPerfusion.
                if (curSkillPerfusionInfo.cur_perfusion_value == 0)
                {
                    skillPerfusion_Btn.SetEnable(false, true);
                }
                else
                {
                    skillPerfusion_Btn.SetEnable(true, true);
                }
            }
            if (skillFuse_Btn != null)
            {
                skillFuse_Btn.SetEnable(true, true);
            }
            if (skillSwitch_Btn != null)
            {
                skillSwitch_Btn.gameObject.SetActive(false);
            }
        }
        /**** 图标 **/
        if (curSkillInfo != null)
        {
            // The profession icon shows the selected skill's icon, and the position icon is built
            // from its btnId.
            UEUITools.SetSpriteName(professionIcon, UESkill.GetIconName((uint)curSkillInfo.GetSkillID()), UEUITools.SpriteSetType.None);
            if (_posIcon != null && curSkillInfo != null)
            {
                UEUITools.SetSpriteName(_posIcon, GetPosIconName(curSkillInfo.btnId), UEUITools.SpriteSetType.None);
            }
        }

        // Dims every cell except the active skill type after each redraw.
        UpdateSkillSelectionAlpha();
        

    }

    /// <summary>
    /// Recomputes only the two cost rows and ItemIds, with the same table index and cost formula as
    /// UpdateInfo but without the other labels or the selection check.
    /// </summary>
    void UpdateItemCostInfo()
    {
        if (curSkillInfo == null || curSkillPerfusionInfo == null || perfusion_config == null)
        {
            return;
        }

        // 分支
        int branch = 0;
        int profession = 0;

        branch = GetPlayerBranch();
        if (branch <= 0)
        {
            branch = 0;
        }
        else
        {
            branch -= 1;
        }

        profession = GetPlayerProf();
        if (profession <= 0)
        {
            profession = 0;
        }
        else
        {
            profession -= 1;
        }

        int perfusion_level = GetPerfusionLevel(curSkillPerfusionInfo.cur_choose_skill_addon);
        int clip_num = perfusion_level - 1;

        // Same zero-based index rule as in UpdateInfo: profession * 2 + branch.
        int needTableIndex = profession * 2 + branch; //当前用哪一个数据？

        float[] FILL_LEVER_COFFI = perfusion_config.filling_level_coefficient;
        float[] FILL_TIME_COFFI = perfusion_config.filling_times_coefficient;
        if (FILL_LEVER_COFFI == null || FILL_TIME_COFFI == null || FILL_LEVER_COFFI.Length <= 2 || FILL_TIME_COFFI.Length <= 2)
        {
            return;
        }
        if (consume_Labels != null && consume_Labels.Length >= 2 && consume_Items != null && consume_Items.Length >= 2)
        {
            //消耗物品0-1
            for (int i = 0; i < 2; i++)
            {
                if (consume_Labels[i] != null)
                {
                    if (i < 2)
                    {
                        ItemIds[i] = (uint)perfusion_config.costItems[i].id[needTableIndex];
                        int num = UEGlobal.GetHostPackSet() != null ? UEGlobal.GetHostPackSet().GetItemNum((uint)perfusion_config.costItems[i].id[needTableIndex]) : 0;
                        int needNum = BelraVex.UEMathUtil.RoundToInt(1.0f * perfusion_config.costItems[i].num * (1 + FILL_TIME_COFFI[i] * curSkillPerfusionInfo.cur_choose_skill_perfusion_times + FILL_LEVER_COFFI[i] * perfusion_level));
                        consume_Labels[i].text = num.ToString() + "/" + needNum.ToString();
                    }
                    else
                    {
                        consume_Labels[i].text = null;
                    }
                }
                if (consume_Items[i] != null)
                {
                    if (i < 2)
                    {
                        consume_Items[i].gameObject.SetActive(true);
                        consume_Items[i].SetItem((uint)perfusion_config.costItems[i].id[needTableIndex]);
                    }
                    else
                    {
                        consume_Items[i].gameObject.SetActive(false);
                    }
                }

                if (consume_tween_Items[i] != null && consume_tween_Items.Length >= 2)
                {
                    if (i < 2)
                    {
                        UEIvtrItem iteminfo = UEDataUtil.GetIvrtInfo((uint)perfusion_config.costItems[i].id[needTableIndex]);
                        if (iteminfo != null)
                        {
                            consume_tween_Items[i].gameObject.SetActive(true);
                            UEUITools.SetSpriteName(consume_tween_Items[i], iteminfo.GetIconName(), UEUITools.SpriteSetType.None);
                        }
                        else
                        {
                            consume_tween_Items[i].gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        consume_tween_Items[i].gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// btnId is zero-based, so btnId 0 gives "skill_skillPosition1_ico".
    /// </summary>
    string GetPosIconName(int btnID)
    {
        return "skill_skillPosition" + (btnID + 1) + "_ico";
    }
    /// <summary>
    /// 更新格子的alpha
    /// </summary>
    void UpdateSkillSelectionAlpha()
    {
        // The active skill type (cur_skill_type), not the selected one, is drawn at full alpha and
        // every other cell at 0.5. This marks which skill is live while another is being browsed.
        if (mSkillCells != null && curSkillPerfusionInfo != null)
        {
            for (int i = 0; i < mSkillCells.Length; i++)
            {
                if (mSkillCells[i] != null)
                {
                    if (mSkillCells[i].skillType == curSkillPerfusionInfo.cur_skill_type)
                    {
                        UIWidget uiwidget = mSkillCells[i].GetComponent<UIWidget>();
                        if (uiwidget != null)
                        {
                            uiwidget.alpha = 1.0f;
                        }
                    }
                    else
                    {
                        UIWidget uiwidget = mSkillCells[i].GetComponent<UIWidget>();
                        if (uiwidget != null)
                        {
                            uiwidget.alpha = 0.5f;
                        }
                    }
                }
            }
        }

    }


    /// <summary>
    /// 刷新Info信息
    /// </summary>
    void InitInfo()
    {
        // Blanks every label, hides the fee nodes, tips, cost items and switch button, and
        // disables both action buttons until the first reply is drawn.
        if (skillName_Label != null)
        {
            skillName_Label.text = null;
        }

        ShowFusionFee(false); 

        if (skillAddonValue_Label != null)
        {
            skillAddonValue_Label.text = null;
        }
        if (skillPerfusionFee_Label != null)
        {
            skillPerfusionFee_Label.text = null;
        }
        if (FuseValue_Label != null)
        {
            FuseValue_Label.text = null;
        }

        if(Tip1_Node!=null)
        {
            Tip1_Node.gameObject.SetActive(false);
        }
        if (Tip2_Node != null)
        {
            Tip2_Node.gameObject.SetActive(false);
        }

        if (skillPerfusionLevelName_Label != null)
        {
            skillPerfusionLevelName_Label.text = null;
        }
        if (skillCurPerfusionValue_Label != null)
        {
            skillCurPerfusionValue_Label.text = null;
        }

        // Clears every entry of the arrays, not just the two that UpdateInfo fills.
        if (consume_Labels != null && consume_Items != null)
        {
            for (int i = 0; i < consume_Labels.Length; i++)
            {
                if (consume_Labels[i] != null)
                {
                    consume_Labels[i].text = null;
                }
                if (consume_Items[i] != null)
                {
                    consume_Items[i].gameObject.SetActive(false);
                }
            }
        }
        if (consume_tween_Items != null)
        {
            for (int i = 0; i < consume_tween_Items.Length; i++)
            {
                if (consume_tween_Items[i] != null)
                {
                    consume_tween_Items[i].gameObject.SetActive(false);
                }
            }
        }

 
        if (skillPerfusionPercent_Label != null)
        {
            skillPerfusionPercent_Label.text = null;
        }
        if (skillPerfusionTimes_Label != null)
        {
            skillPerfusionTimes_Label.text = null;
        }


        if (perfusion_progressBar != null)
        {
            perfusion_progressBar.value = 0.0f;
        }

        if (skillPerfusion_Btn != null)
        {
            skillPerfusion_Btn.SetEnable(false, true);
        }
        if (skillFuse_Btn != null)
        {
            skillFuse_Btn.SetEnable(false, true);
        }


        if (skillSwitchLeftTime_Label != null)
        {
            skillSwitchLeftTime_Label.text = null;
        }

        if (skillSwitch_Btn != null)
        {
            skillSwitch_Btn.gameObject.SetActive(false);
        }
    }

    #endregion


    #region 辅助

    /// <summary>
    /// Returns the one-based index of the first level whose max_addon is at least value, or the
    /// level count when value is above the last. With max_addon values 100, 250 and 500: 0 and 100
    /// give 1, 101 gives 2, and 600 gives 3. It returns 1 when the config is missing.
    /// </summary>
    int GetPerfusionLevel(int value)
    {
        if (perfusion_config == null)
        {
            return 1;
        }
        for (int i = 0; i < perfusion_config.fillingLevelUps.Length; i++)
        {
            int key = perfusion_config.fillingLevelUps[i].max_addon;
            if (value <= key)
            {
                return i + 1;
            }
        }
        return perfusion_config.fillingLevelUps.Length;
    }

    #endregion

    #region 点击处理逻辑
    /// <summary>
    /// 是否能融合
    /// </summary>
    /// <returns></returns>
    bool IsCanFuse(bool isShowNotify = true)
    {
        // 分支
        int branch = 0;
        int profession = 0;

        branch = GetPlayerBranch();
        if (branch <= 0)
        {
            branch = 0;
        }
        else
        {
            branch -= 1;
        }

        profession = GetPlayerProf();
        if (profession <= 0)
        {
            profession = 0;
        }
        else
        {
            profession -= 1;
        }

        int needTableIndex = profession * 2 + branch; //当前用哪一个数据？

        /** 物品 **/
        float[] FILL_LEVER_COFFI = perfusion_config.filling_level_coefficient;
        float[] FILL_TIME_COFFI = perfusion_config.filling_times_coefficient;
        if (FILL_LEVER_COFFI == null || FILL_TIME_COFFI == null || FILL_LEVER_COFFI.Length <= 2 || FILL_TIME_COFFI.Length <= 2)
        {
            return false;
        }

        int perfusion_level = GetPerfusionLevel(curSkillPerfusionInfo.cur_choose_skill_addon);
        int clip_num = perfusion_level - 1;


        for (int i = 0; i < 2; i++)
        {

            // A cost table without a column for this profession/branch index fails silently, with
            // no notice.
            if (needTableIndex >= 0 && perfusion_config != null && perfusion_config.costItems[i] != null &&
                perfusion_config.costItems[i].id != null && needTableIndex < perfusion_config.costItems[i].id.Length)
            {
                int num = UEGlobal.GetHostPackSet() != null ? UEGlobal.GetHostPackSet().GetItemNum((uint)perfusion_config.costItems[i].id[needTableIndex]) : 0;
                int needNum = BelraVex.UEMathUtil.RoundToInt(1.0f * perfusion_config.costItems[i].num * (1 + FILL_TIME_COFFI[i] * curSkillPerfusionInfo.cur_choose_skill_perfusion_times + FILL_LEVER_COFFI[i] * perfusion_level));

                if (num < needNum)
                {
                    string itemName = null;
                    UEIvtrItem itemInfo = UEDataUtil.GetIvrtInfo((uint)perfusion_config.costItems[i].id[needTableIndex]);
                    if (itemInfo != null)
                    {
                        itemName = itemInfo.Name;
                    }
                    UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("BLOOD_ITEM_NOTENOUGH"),itemName), DlgTipMan.MessageType.ERROR);
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        // Money uses the same formula as the items with coefficient [2]. ShowFusionFee shows the
        // same value, so the label and the check agree.
        long needMoney = BelraVex.UEMathUtil.RoundToInt(1.0f * perfusion_config.perfusion_cost_money * (1 + FILL_TIME_COFFI[2] * curSkillPerfusionInfo.cur_choose_skill_perfusion_times + FILL_LEVER_COFFI[2] * perfusion_level));
        long curMoney = UEGlobal.GetHostTreasure().Money;
        if (needMoney > curMoney)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("BLOOD_MONEY_NOTENOUGH"),  DlgTipMan.MessageType.ERROR);
            return false;
        }

        // A full perfusion value blocks fusing. Fuse replies that come back unchanged are shown as
        // a full gain in UpdateFuseChangeValue.
        if (curSkillPerfusionInfo != null && curSkillPerfusionInfo.cur_perfusion_value == perfusion_config.max_filling_value)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("BLOOD_FUSE_MAX"), DlgTipMan.MessageType.ERROR);
            return false;
        }

        // Once the addon reaches the last level's max_addon, neither fusing nor perfusing is
        // allowed.
        int max = perfusion_config.fillingLevelUps[perfusion_config.fillingLevelUps.Length - 1].max_addon;
        if (curSkillPerfusionInfo.cur_choose_skill_addon >= max)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("BLOOD_CANNOT_PERFUSION"), DlgTipMan.MessageType.ERROR);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Checks only switchCost[0]. When the config or switchCost is missing, nothing is checked and
    /// the method returns true.
    /// </summary>
    bool IsCanSwitch(bool isShowNotify = true)
    {
        /** 物品 **/
        for (int i = 0; i < 1; i++)
        {
            if (perfusion_config != null && perfusion_config.switchCost != null)
            {
                int num = UEGlobal.GetHostPackSet() != null ? UEGlobal.GetHostPackSet().GetItemNum((uint)perfusion_config.switchCost[i].id) : 0;
                int needNum = perfusion_config.switchCost[i].num;
                if (num < needNum)
                {
                    string itemName = null;
                    UEIvtrItem itemInfo = UEDataUtil.GetIvrtInfo((uint)perfusion_config.switchCost[i].id);
                    if (itemInfo != null)
                    {
                        itemName = itemInfo.Name;
                    }

                    UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("BLOOD_ITEM_NOTENOUGH2"),itemName), DlgTipMan.MessageType.ERROR);
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Perfusing is refused at the final addon cap or when there is no perfusion value left to
    /// spend; it needs no items or money.
    /// </summary>
    bool IsCanPerfusion(bool isShowNotify = true)
    {
        int max = perfusion_config.fillingLevelUps[perfusion_config.fillingLevelUps.Length - 1].max_addon;
        if (curSkillPerfusionInfo.cur_choose_skill_addon >= max)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("BLOOD_CANNOT_PERFUSION"), DlgTipMan.MessageType.ERROR);
            return false;
        }
        if (curSkillPerfusionInfo.cur_perfusion_value == 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("BLOOD_CANNOT_PERFUSION2"), DlgTipMan.MessageType.ERROR);
            return false;
        }
        return true;
    }


    /// <summary>
    /// 点击融合回调
    /// </summary>
    void OnFusionBtnClickCallBack()
    {
        if (IsAnimating)
        {
            return;
        }
        if (curSkillInfo != null && IsCanFuse(true))
        {
            // Flags are set before the request so the reply routes to PlayFuseAnimation.
            IsTryingFuse = true;
            IsTryingPerfuse = false;
            UEC2SCmd.SkillPerfusion((int)PerFusionOperationType.Fuse, curSkillType);
        }
    }

    /// <summary>
    /// 点击切换
    /// </summary>
    void OnSwitchBtnClickCallBack()
    {
        if (IsAnimating)
        {
            return;
        }
        if (curSkillInfo != null && IsCanSwitch())
        {
            // No trying flag is set, so the switch reply is drawn by the plain UpdateInfo path.
            UEC2SCmd.SkillPerfusion((int)PerFusionOperationType.Switch, curSkillType);
        }
    }

    /// <summary>
    /// 点击灌注回调
    /// </summary>
    void OnPerfusionBtnClickCallBack()
    {
        if (IsAnimating)
        {
            return;
        }
        if (curSkillInfo != null && IsCanPerfusion())
        {
            IsTryingFuse = false;
            IsTryingPerfuse = true;
            // Flags are set before the request so the reply routes to PlayPerFuseAnimation and
            // EffectFly.
            UEC2SCmd.SkillPerfusion((int)PerFusionOperationType.Perfuse, curSkillType);
        }
    }

    /// <summary>
    /// 点击底部物品
    /// </summary>
    void OnConsumeItem1BtnClickCallBack()
    {
        if (IsAnimating)
        {
            return;
        }
        // ItemIds are filled by UpdateInfo, so before the first draw this opens a hover for id 0.
        UIUtility.ShowIvtrItemHover(ItemIds[0], DlgEquipHover.From.Other);
    }

    void OnConsumeItem2BtnClickCallBack()
    {
        if (IsAnimating)
        {
            return;
        }
        UIUtility.ShowIvtrItemHover(ItemIds[1], DlgEquipHover.From.Other);
    }

    void OnSwitchItemBtnClickCallBack()
    {
        if (IsAnimating)
        {
            return;
        }
        UIUtility.ShowIvtrItemHover((uint)perfusion_config.switchCost[0].id, DlgEquipHover.From.Other);
    }

    #endregion

    #region 时间

    /// <summary>
    /// 打开界面请求获得信息 
    /// </summary>
    void QueryTheCurPerfusionTypeInfo()
    {
        IsQueryingCurPerfusionType = true;
        // -1 asks for the current state without naming a skill; the reply's cur_choose_skill_type
        // then picks the cell.
        UEC2SCmd.SkillPerfusion((int)PerFusionOperationType.Query, -1);
    }

    void OnQueryCurPerfsionTypeInfoRe()
    {
        // Acts only on the reply to QueryTheCurPerfusionTypeInfo. The flag is cleared even when no
        // cell matches, so later replies keep the user's own selection.
        if (curSkillPerfusionInfo != null && IsQueryingCurPerfusionType && mSkillCells != null)
        {
            IsQueryingCurPerfusionType = false;
            for (int i = 0; i < mSkillCells.Length; i++)
            {
                if (mSkillCells[i] != null)
                {
                    DlgSkillPerfusionCell cellInfo = mSkillCells[i] as DlgSkillPerfusionCell;
                    if (cellInfo != null && cellInfo.SkillData != null && cellInfo.skillType == curSkillPerfusionInfo.cur_choose_skill_type)
                    {
                        // Sets the selection without going through OnSelectSkill, so no extra
                        // query is sent; the stored fields are written by hand instead.
                        _gridViewSkill.SelectCell(i, false);
                        curSkillInfo = cellInfo.SkillData;
                        curSkillType = cellInfo.skillType;
                        break;
                    }
                }
            }
        }
    }

    int lastHour = -1;
    int lastMinute = -1;
    int lastSeconde = -1;

    void UpdateTime()
    {
        if (perfusion_config != null && curSkillPerfusionInfo != null && IsInited)
        {
            if (!IsReachTime)
            {
                // Both values are server timestamps in seconds; the next skill refresh is due one
                // refresh interval after the last one.
                int endTime = perfusion_config.refresh_skill_type_interval + curSkillPerfusionInfo.last_refresh_skill_time;
                int leftTime = endTime - UEGlobal.GetGame().GetCurServStampTime();
                if (leftTime > 0)
                {

                    // For example, a leftTime of 3725 s splits into 1 h, 2 min and 5 s, shown as
                    // "01", "02" and "05".
                    int hour = leftTime / 3600;
                    int minute = (leftTime - hour * 3600) / 60;
                    int second = leftTime - hour * 3600 - minute * 60;

                    if (hour == lastHour && minute == lastMinute && second == lastSeconde)
                    {
                        return;
                    }

                    // Under one minute a fixed text replaces the clock.
                    if (hour <= 0 && minute <= 0)
                    {
                        if (skillSwitchLeftTime_Label != null)
                        {
                            skillSwitchLeftTime_Label.text = UEGlobal.GetString("BLOOD_FUSE_LEFTTIME_ONEMINUTE");
                        }
                    }
                    else
                    {
                        string hourstr = string.Format("{0:00}", hour);
                        string minutestr = string.Format("{0:00}", minute);
                        string secondstr = string.Format("{0:00}", second);
                        if (skillSwitchLeftTime_Label != null)
                        {
                            skillSwitchLeftTime_Label.text = string.Format(UEGlobal.GetString("BLOOD_FUSE_LEFTTIME"), string.Format(UEGlobal.GetString("CHAT_MSG_TIME"), hourstr, minutestr, secondstr));
                        }
                    }
                }
                else
                {
                    if (skillSwitchLeftTime_Label != null)
                    {
                        skillSwitchLeftTime_Label.text = UEGlobal.GetString("BLOOD_FUSE_LEFTTIME_ONEMINUTE");
                    }
                    if (curSkillInfo != null)
                    {
                        // Querying with the current skill type refreshes the timer data and keeps
                        // the selection. IsReachTime stops repeat queries until a reply clears it.
                        UEC2SCmd.SkillPerfusion((int)PerFusionOperationType.Query, curSkillType); //更新时间，并且不影响跳转。
                        IsReachTime = true;
                    }
                    else
                    {
                        // With no selection the start-up query is reused, so the reply also
                        // selects the active cell.
                        QueryTheCurPerfusionTypeInfo();
                        IsReachTime = true;
                    }
                }
            }
            else
            {
                if (skillSwitchLeftTime_Label != null)
                {
                    skillSwitchLeftTime_Label.text = UEGlobal.GetString("BLOOD_FUSE_LEFTTIME_ONEMINUTE");
                }
            }
        }
        else
        {
            if (skillSwitchLeftTime_Label != null)
            {
                skillSwitchLeftTime_Label.text = null;
            }
        }
    }
    #endregion

    #region 效果
    protected override void Tick()
    {
        base.Tick();

        // The countdown is refreshed every tick; the two bar animations follow.
        UpdateTime();

        if (FireEffect)
        {
            //0.25延迟
            if (Time.realtimeSinceStartup - mFlyBegin > 0.25f && Time.realtimeSinceStartup - mFlyBegin <= 0.25f + PerfuseAnimationTime)//PerfuseAnimationTime为动画时间，0.25为延迟时间
            {
                // The perfuse bar fills only between 0.25 s and 0.25 s + PerfuseAnimationTime
                // after EffectFly. Before that it holds still; after that it is set to mLastBless
                // on every tick.
                mProgressInrc = true;
            }
            else if (Time.realtimeSinceStartup - mFlyBegin > 0.25f + PerfuseAnimationTime)//PerfuseAnimationTime为动画时间，0.25为延迟时间
            {
                mProgressInrc = false;
                if (perfusion_progressBar != null)
                {
                    perfusion_progressBar.value = mLastBless;
                }
            }
            else
            {
                mProgressInrc = false;
            }

            if (mProgressInrc && perfusion_progressBar != null)
            {
                float fBlessDelta = mBlessDelta * Time.deltaTime;
                float fCurBless = perfusion_progressBar.value;
                // Passing 1 wraps the bar back to the start, which shows a level-up. For example,
                // from 0.8 toward a target of 1.3 (30% of the next level), the bar runs to 1.0 and
                // continues from 0.0 to 0.3.
                if (fCurBless + fBlessDelta > 1)
                {
                    perfusion_progressBar.value = fCurBless + fBlessDelta - 1;
                }
                else
                {
                    perfusion_progressBar.value += fBlessDelta;
                }
            }
        }

        if (FireEffect2)
        {
            // Same scheme for the fuse bar: it holds for FuseProgressBarTime1, fills for
            // FuseProgressBarTime2, then stays at mLastBless2.
            if (Time.realtimeSinceStartup - mFlyBegin2 > FuseProgressBarTime1 && Time.realtimeSinceStartup - mFlyBegin2 <= FuseProgressBarTime1+FuseProgressBarTime2)
            {
                mProgressInrc2 = true;
            }
            else if (Time.realtimeSinceStartup - mFlyBegin2 > FuseProgressBarTime1 + FuseProgressBarTime2)
            {
                mProgressInrc2 = false;
                if (fuse_progressBar != null)
                {
                    fuse_progressBar.value = mLastBless2;
                }
            }
            else
            {
                mProgressInrc2 = false;
            }

            if (mProgressInrc2 && fuse_progressBar != null)
            {
                float fBlessDelta = mBlessDelta2 * Time.deltaTime;
                float fCurBless = fuse_progressBar.value;
                if (fCurBless + fBlessDelta > 1)
                {
                    // Wrapping here shows a fuse that ended at or below the old value, because
                    // EffectFly2 adds a full turn to such targets.
                    fuse_progressBar.value = fCurBless + fBlessDelta - 1;
                }
                else
                {
                    fuse_progressBar.value += fBlessDelta;
                }
            }
        }
    }

    /// <summary>
    /// false hides both fee nodes and clears the fee text. true shows them and writes the money
    /// cost with the same formula as IsCanFuse, or clears the text when the coefficients are
    /// missing.
    /// </summary>
    public void ShowFusionFee(bool isShow)
    {
        if (!isShow)
        {
            if (skillPerfusionFeeNode1 != null)
            {
                skillPerfusionFeeNode1.gameObject.SetActive(false);
            }
            if (skillPerfusionFeeNode2 != null)
            {
                skillPerfusionFeeNode2.gameObject.SetActive(false);
            }
            if (skillPerfusionFee_Label != null)
            {
                skillPerfusionFee_Label.text = null;
            }
        }
        else
        {
            if (skillPerfusionFeeNode1 != null)
            {
                skillPerfusionFeeNode1.gameObject.SetActive(true);
            }
            if (skillPerfusionFeeNode2 != null)
            {
                skillPerfusionFeeNode2.gameObject.SetActive(true);
            }
            if (skillPerfusionFee_Label != null)
            {
                if (perfusion_config != null)
                {
                    float[] FILL_LEVER_COFFI = perfusion_config.filling_level_coefficient;
                    float[] FILL_TIME_COFFI = perfusion_config.filling_times_coefficient;
                    if (FILL_LEVER_COFFI != null && FILL_LEVER_COFFI.Length > 2 && FILL_TIME_COFFI != null && FILL_TIME_COFFI.Length > 2)
                    {
                        int perfusion_level = GetPerfusionLevel(curSkillPerfusionInfo.cur_choose_skill_addon);
                        // For example, a base of 1000 with coefficient [2] at 0.1 per perfusion, 4
                        // perfusions and level coefficient 0 gives round(1000 * 1.4) = 1400.
                        long needMoney = BelraVex.UEMathUtil.RoundToInt(1.0f * perfusion_config.perfusion_cost_money * (1 + FILL_TIME_COFFI[2] * curSkillPerfusionInfo.cur_choose_skill_perfusion_times + FILL_LEVER_COFFI[2] * perfusion_level));
                        skillPerfusionFee_Label.text = string.Format(UEGlobal.GetString("BLOOD_FUSE_FEE"), needMoney.ToString());
                    }
                    else
                    {
                        skillPerfusionFee_Label.text = null;
                    }

                }
                else
                {
                    skillPerfusionFee_Label.text = null;
                }
            }
        }
    }

    void OnPressDownHelp1CallBack()
    {
        if (IsAnimating)
        {
            return;
        }

        // Shown only if hidden, so repeated press-downs do not restart the node.
        if (Tip1_Node != null && !Tip1_Node.gameObject.activeSelf)
        {
            Tip1_Node.gameObject.SetActive(true);  //动画
        }
    }

    /// <summary>
    /// The tip is hidden on any release, whether or not the pointer is still on the button.
    /// </summary>
    void OnPressUpHelp1CallBack(bool isOnBtn)
    {
        if (Tip1_Node != null)
        {
            if (Tip1_Node.gameObject.activeSelf)
            {
                Tip1_Node.gameObject.SetActive(false); //动画
            }
        }
    }

    void OnPressDownHelp2CallBack()
    {
        if (IsAnimating)
        {
            return;
        }
        if (Tip2_Node != null && !Tip2_Node.gameObject.activeSelf)
        {
            Tip2_Node.gameObject.SetActive(true); //动画
        }
    }

    void OnPressUpHelp2CallBack(bool isOnBtn)
    {
        if (Tip2_Node != null)
        {
            if (Tip2_Node.gameObject.activeSelf)
            {
                Tip2_Node.gameObject.SetActive(false); //动画
            }
        }
    }

    /// <summary>
    /// Maps the perfusion value to the warning node's alpha. When not forced and the active skill
    /// type did not change, the old and new alphas become the TweenAlpha endpoints; otherwise the
    /// alpha is set at once.
    /// </summary>
    public void UpdatePerfuseEffect(bool isForce = false)
    {
        if (perfuseHighValueWarningNode != null && curSkillPerfusionInfo != null && preSkillPerfusionInfo != null)
        {
            int preValue = preSkillPerfusionInfo.cur_perfusion_value;
            int curValue = curSkillPerfusionInfo.cur_perfusion_value;

            // Clamping keeps both values valid as perfuseAlphaLevel indexes when the server sends
            // values outside 0..max.
            preValue = Mathf.Clamp(preValue, 0, perfusion_config.max_filling_value);
            curValue = Mathf.Clamp(curValue, 0, perfusion_config.max_filling_value);

            float preAlpha = 0.0f;
            float curAlpha = 0.0f;

            // The previous alpha falls back to 0 when the table is too short, while the current
            // alpha falls back to the linear share.
            if (perfuseAlphaLevel != null && perfuseAlphaLevel.Length > preValue)
            {
                preAlpha = perfuseAlphaLevel[preValue];
            }
            if (perfuseAlphaLevel != null && perfuseAlphaLevel.Length > curValue)
            {
                curAlpha = perfuseAlphaLevel[curValue];
            }
            else
            {
                curAlpha = 1.0f * curValue / perfusion_config.max_filling_value;
            }

            if (!isForce)
            {
                if (preSkillPerfusionInfo.cur_skill_type == curSkillPerfusionInfo.cur_skill_type)
                {
                    TweenAlpha anis = perfuseHighValueWarningNode.GetComponent<TweenAlpha>();
                    if (anis != null)
                    {
                        anis.from = preAlpha;
                        anis.to = curAlpha;
                    }
                    else
                    {
                        perfuseHighValueWarningNode.alpha = curAlpha;
                    }
                }
                else
                {
                    perfuseHighValueWarningNode.alpha = curAlpha;
                }
            }
            else
            {
                perfuseHighValueWarningNode.alpha = curAlpha;
            }
        }
    }

    void PlayFuseAnimation()
    {
        //播放融合动画
        int changeValue = curSkillPerfusionInfo.cur_perfusion_value - preSkillPerfusionInfo.cur_perfusion_value;

        //随机
        if (changeValue <= 0)
        {
            if (perfusion_config != null)
            {
                // A change of zero or less is shown after adding max_random_fuse_value. For
                // example, pre 8, cur 3 and a value of 10 give -5 + 10 = 5.
                changeValue += perfusion_config.max_random_fuse_value;
            }
            else
            {
                changeValue *= -1;
            }
        }

        if (FuseValue_Label != null)
        {
            FuseValue_Label.text = string.Format(UEGlobal.GetString("BLOOD_FUSE_VALUE"), changeValue.ToString());
        }

        UpdateFuseChangeValue(true);

        UpdatePerfuseEffect();


        UEUITools.ResetTween(this, (int)(UIWidgetIndex.ton_qiehuanjiankun_cs1_001), true, false);
        UEUITools.PlayTween(this, (int)(UIWidgetIndex.ton_qiehuanjiankun_cs1_001), true);

        // Runs before UpdateInfo so mLastBless2 still holds the old fraction when the fill rate is
        // computed.
        EffectFly2(curSkillPerfusionInfo.cur_perfusion_value, FuseAnmiationTime1, FuseAnmiationTime2);

        // Redraws at once; the fuse bar is protected by FireEffect2, which EffectFly2 just set.
        UpdateInfo();



        // The coroutine clears IsAnimatingFuse, so input stays locked for FuseAnmiationTime1 +
        // FuseAnmiationTime2 seconds.
        StartCoroutine(OnTweenOver());
    }

    IEnumerator OnTweenOver()
    {
        yield return new WaitForSeconds(FuseAnmiationTime1);

        yield return new WaitForSeconds(FuseAnmiationTime2);
      
        // The result tween plays only when the perfusion value dropped.
        if (curSkillPerfusionInfo.cur_perfusion_value < preSkillPerfusionInfo.cur_perfusion_value)
        {
            UEUITools.ResetTween(this, (int)(UIWidgetIndex.ton_ronghuajieguo), true, false);
            UEUITools.PlayTween(this, (int)(UIWidgetIndex.ton_ronghuajieguo), true);
        }

        IsAnimatingFuse = false;
    }

    void PlayPerFuseAnimation()
    {
        UEUITools.ResetTween(this, (int)(UIWidgetIndex.ton_jinruronggojiangtrongguo), true, false);
        UEUITools.PlayTween(this, (int)(UIWidgetIndex.ton_jinruronggojiangtrongguo), true);

        // The level-up tween plays only when the same skill is still chosen and its addon moved
        // into a higher level.
        if (preSkillPerfusionInfo != null && curSkillPerfusionInfo != null && preSkillPerfusionInfo.cur_choose_skill_type == curSkillPerfusionInfo.cur_choose_skill_type)
        {
            int preLevel = GetPerfusionLevel(preSkillPerfusionInfo.cur_choose_skill_addon);
            int curLevel = GetPerfusionLevel(curSkillPerfusionInfo.cur_choose_skill_addon);
            if (curLevel > preLevel)
            {
                UEUITools.ResetTween(this, (int)(UIWidgetIndex.ton_qiehuanjiankun_cs1_002), true, false);
                UEUITools.PlayTween(this, (int)(UIWidgetIndex.ton_qiehuanjiankun_cs1_002), true);
            }
        }

        StartCoroutine(OnTweenOver2());
    }


    /// <summary>
    /// UpdateInfo is delayed until after the animation, so labels and costs change only once the
    /// fill has finished; input is then unlocked.
    /// </summary>
    IEnumerator OnTweenOver2()
    {
        yield return new WaitForSeconds(PerfuseAnimationTime);
        UpdateInfo();
        IsAnimatingPerfuse = false;
    }

    /** 属性飞行函数 **/
    public void EffectFly(int addon)
    {
        // Without a UI manager nothing starts, and FireEffect stays as it was.
        UIManager pUIMan = UEGlobal.GetUIMan();
        if (pUIMan == null) return;

        FireEffect = true;
        mFlyBegin = Time.realtimeSinceStartup;


        int cur_perfusion_level = GetPerfusionLevel(addon);
        int clip_num = cur_perfusion_level - 1;

        int max_value_one_level = 0;
        int max = perfusion_config.fillingLevelUps[perfusion_config.fillingLevelUps.Length - 1].max_addon;
        if (clip_num <= 0)
        {
            max_value_one_level = perfusion_config.fillingLevelUps[0].max_addon;
        }
        else
        {
            max_value_one_level = perfusion_config.fillingLevelUps[clip_num].max_addon - perfusion_config.fillingLevelUps[clip_num - 1].max_addon;
        }

        int cur_value_one_level = 0;
        if (clip_num == 0)
        {
            cur_value_one_level = addon;
        }
        else
        {
            cur_value_one_level = addon - perfusion_config.fillingLevelUps[clip_num - 1].max_addon;
        }

        // Target fraction inside the new level, computed as in UpdateInfo. A target below the
        // current fraction means a level was crossed, so 1 is added and Tick wraps the bar.
        float percent = 1.0f * cur_value_one_level / max_value_one_level;
        if (percent < mLastBless)
        {
            percent += 1.0f;
        }

        // For example, going from 0.8 to 0.3 of the next level gives a percent of 1.3 and a rate
        // of 0.5 per second with PerfuseAnimationTime 1.
        mBlessDelta = (percent - mLastBless) / PerfuseAnimationTime;
    }

    public void EffectFly2(int addon, float time1, float time2, bool isRoundUp=true)
    {
        UIManager pUIMan = UEGlobal.GetUIMan();
        if (pUIMan == null) return;

        FireEffect2 = true;
        FuseProgressBarTime1 = time1;
        FuseProgressBarTime2 = time2;
        mFlyBegin2 = Time.realtimeSinceStartup;


        int cur_perfusion_level = GetPerfusionLevel(addon);
        int clip_num = cur_perfusion_level - 1;

        int max = 10;
        if (perfusion_config != null)
        {
            max = perfusion_config.max_filling_value;
        }

        // Share of the maximum perfusion value, with 10 used when the config is missing.
        float percent = 1.0f * addon / max;
        // With isRoundUp, an equal or lower target adds a full turn. For example, max 10, old 0.4
        // and new value 4 give 1.4, so the bar makes one complete loop back to 0.4.
        if (isRoundUp && percent <= mLastBless2)
        {
            percent += 1.0f;
        }
        // A non-positive duration is replaced by 1 second, which keeps the division defined and
        // the Tick window non-empty.
        if (FuseProgressBarTime2 <= 0.0f)
        {
            FuseProgressBarTime2 = 1.0f;
        }
        mBlessDelta2 = (percent - mLastBless2) / FuseProgressBarTime2;
    }


    /// <summary>
    /// 增加格子上的按钮
    /// </summary>
    void AddEffectOnSkillCell(int Type, bool isSwitch)
    {
        // Gives the cell whose index equals cur_skill_type the selected effect, adding
        // SwitchEffect when isSwitch is set, and removes the effect from every other cell. Only
        // Type 0 adds an effect.
        int pos = 0;

        // 分支
        int branch = UEPlayerUtil.GetProfRealBranch(GetPlayerProf(), GetPlayerBranch());
        // A negative real branch falls back to SelectedCellEffects[0].
        if (branch < 0)
        {
            branch = 0;
        }

        if (curSkillPerfusionInfo != null)
        {
            pos = curSkillPerfusionInfo.cur_skill_type;
        }

        if (mSkillCells != null)
        {
            for (int i = 0; i < mSkillCells.Length; i++)
            {
                if (mSkillCells[i] != null)
                {
                    if (i == pos)
                    {
                        if (Type == 0 && SelectedCellEffects!=null && SelectedCellEffects.Length>branch)
                        {
                            if (isSwitch)
                            {
                                mSkillCells[i].AddSelectedEffect(SelectedCellEffects[branch], SwitchEffect,true);
                            }
                            else
                            {
                                mSkillCells[i].AddSelectedEffect(SelectedCellEffects[branch], null,false);
                            }
                        }
                    }
                    else
                    {
                        mSkillCells[i].DeleteSelectedEffect();
                    }
                }
            }
        }
    }

    /// <summary>
    /// 播放灌注爆炸动画
    /// </summary>
    void PlayPerfuseEffect()
    {
        // Earlier effects are destroyed before the new one is added, so repeated calls do not
        // stack instances.
        UEMonoTools.DestroyAllChildren(PerFuseEffect_Node, false);  /** 删除上一次特效 **/
        UEGlobal.AddUIEffect(PerFuseEffect_Path, PerFuseEffect_Node.transform);
    }

    

    /// <summary>
    /// 帮助
    /// </summary>
    void OnHelpClick()
    {
        // Opens the help dialog; unlike the other handlers it is not blocked while animating.
        UIManager.Instance.OpenDialog<DlgSkillPerfusionHelp>(false);
    }

    #endregion

    #region 点击确认显示
    /// <summary>
    /// true writes the signed change in perfusion value when the active skill type is unchanged,
    /// with NGUI color tags set by sign; false, or a changed skill type, clears the label.
    /// </summary>
    void UpdateFuseChangeValue(bool isShow)
    {
        if (skillPerfuseValueChange_Label == null || perfusion_config == null)
        {
            return;
        }

        if (isShow)
        {
            if (preSkillPerfusionInfo != null && curSkillPerfusionInfo != null && preSkillPerfusionInfo.cur_skill_type == curSkillPerfusionInfo.cur_skill_type)
            {
                int changeValue = curSkillPerfusionInfo.cur_perfusion_value - preSkillPerfusionInfo.cur_perfusion_value;
                if (changeValue >= 0)
                {
                    // For example, when the value was already at max 10 and stays 10, the label
                    // shows "+10" instead of "+0".
                    if (changeValue == 0)  //满了之后再次融合的时候，预测成功
                    {
                        changeValue = perfusion_config.max_filling_value;
                    }

                    skillPerfuseValueChange_Label.text = "[00FF00]+" + changeValue.ToString();
                }
                else
                {
                    skillPerfuseValueChange_Label.text = "[FF0000]" + changeValue.ToString();
                }
            }
            else
            {
                skillPerfuseValueChange_Label.text = null;
            }
        }
        else
        {
            skillPerfuseValueChange_Label.text = null;
        }
    }

    #endregion


    /// <summary>
    /// Panel-side copy of one reply. The reply's choose_* fields map to cur_choose_*, and the rest
    /// map by name.
    /// </summary>
    public class SkillPerfusionInfo
    {
        /** 当前使用技能添加物品类型  **/
        public int cur_skill_type;

        /** 当前选择技能灌注类型  一级界面选择的技能格子**/
        public int cur_choose_skill_type;

        /** 当前选择技能灌注层度 **/
        public int cur_choose_skill_addon;

        /** 当前选择技能灌注次数  **/
        public int cur_choose_skill_perfusion_times;

        /** 当前总灌注度 */
        public int cur_perfusion_value;

        /** 上一次刷新技能灌注的时间  **/
        public int last_refresh_skill_time;
    }
}
