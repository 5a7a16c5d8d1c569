/*
 * Plays a staged experience-gain tip. First a number counts up, then a star effect flies along a
 * Bezier curve to the experience bar, then the bar fills and rolls over levels, and finally the
 * tip hides. PlayTween starts the sequence. Tick then drives it frame by frame through flags for
 * counting, waiting, flying and filling, and each stage sets the next stage's flag or timestamp.
 * Tween groups play alongside, and the named tween callbacks EffectFly and FinishPlay move the
 * chain forward. The progress bar is taken from DlgExpProgress on first play and kept for later
 * plays.
 */
using UnityEngine;

public class DlgLargeExp : DlgChild, UETipTweenMan.ITipTween
{

    // Note : 今后新增 DialogTweenGroup 的时候一定记得修改下方代码
    public int TweenGroupTaskExp = 30;
    public int TweenGroupExpHide = 31;
    public int TweenGroupHide = 32;

    /// <summary>
    /// These durations are in seconds. The counting and filling steps are per second, because Tick
    /// multiplies them by Time.deltaTime.
    /// </summary>
    public float _labelIncDuration;
    /// <summary>
    /// Passed to the Bezier move and also compared, times 1000, against the millisecond clock in
    /// Tick to decide when the flight is over.
    /// </summary>
    public float _bezierDuration;
    public float _progressIncDuration;
    public GameObject _bottomAnchor; // 包括进度条的根节点
    public Transform _positionLoad; // 动效发出的位置
    public TweenPosition _labelSlideHide; // label 滑入滑出

    public UILabel _expLabel;
    public UIPanel _expPanel;
    public Transform _bgLoad; // 底图
    private UISlider mExpProgress; // 经验进度条
    public GameObject _effectStartLoad; // 发射出去的动效
    public GameObject _effectEndLoad; // 进度条上用来标志目的地的动效
    public GameObject SpeedUpNode;
    public UILabel SpeedExpLabel;

    public string _effectStars;
    /// <summary>
    /// Looked up once in OnInit. GetCurLevelNeedExp reads it only when mDataType confirms the
    /// expected config type.
    /// </summary>
    PLAYER_LEVELEXP_CONFIG mLevelUpExp;
    private DATA_TYPE mDataType;
    private int mLevel; // 玩家升级等级
    /// <summary>
    /// The full gain that the bar must still absorb, taken from the command's expInc.
    /// </summary>
    private float mDelExp; // 进度条要删除的Exp
    /// <summary>
    /// Experience inside the current level. It drops by CurLevelNeedExp each time Tick rolls over
    /// to the next level.
    /// </summary>
    private float mCurExp; // 上升等级后当前等级的 Exp
    public long CurLevelNeedExp;
    public bool IsPlaying = false;

    // 扩大Exp
    private bool mIsPlaying31Group = false; // 是否在播TweenGroup31
    private bool mLabeNeedTick = false; // 是否需要经验数字跳动
    private float mStart = 0; // 数字的起始点
    private float mEnd = 0; // 数字的终值
    private float mStep = 0; // 每帧需要变化的数量

    // 等待
    private bool mWaitBegin = false; // 数字普增结束
    public float _waitTime = 0; // 数字增长完成后停留一会，再播第二阶段动画
    private long mCurWaitTime = UETimeUtil.GetMilliSecond(); // 数字普增结束时的时间戳

    // 经验条上升
    private uint mFlyBegin = 0;  // 经验条开始上升的时间
    private bool mFlying = false; // 是否在飞行
    private bool mProgressTick = false; // 经验条是否需要上升
    /// <summary>
    /// Experience added to the bar so far in this play. It is reset to 0 when filling ends, so the
    /// next play starts fresh.
    /// </summary>
    private float mStartExp = 0; // 经验条要上升的Exp
    private float mStepExp = 0; // 经验条每帧变化的Exp
    private Vector3 mFrontLoc;
    private bool mIsRight = true;

    // 命令
    private IncExp mCurCmd;
    /// <summary>
    /// Experience ratio read at play start. Ratios above 1 make the bonus part (mStart / ratio *
    /// (ratio - 1)) positive.
    /// </summary>
    private float mAddExpPer = 0;

    public float NextTipTime = 1.0f;

    public override void OnInit()
    {
        base.OnInit();
        // Starts hidden; the dialog shows content only when PlayTween is called.
        Hide();
        mLevelUpExp = (PLAYER_LEVELEXP_CONFIG)UEGlobal.GetDataMan().GetData(385u, ID_SPACE.ID_SPACE_CONFIG, out mDataType);
        mFlyBegin = UETimeUtil.GetMilliSecond();
        UIManager uiman = UEGlobal.GetUIMan();
        if (uiman != null && _effectStars != null && _effectStartLoad != null)
        {
            // The star effect is attached under _effectStartLoad once, and that node is then
            // toggled rather than recreated.
            uiman.AddEffect(_effectStars, _effectStartLoad.transform);
        }
        _effectStartLoad.SetActive(false);
    }

    public override void OnShow()
    {
        base.OnShow();
        _effectStartLoad.SetActive(false);
        if (SpeedUpNode != null)
        {
            SpeedUpNode.SetActive(false);
        }
    }

    // 获得当前等级所需经验
    public void GetCurLevelNeedExp(int level)
    {
        if (mLevelUpExp != null && mDataType == DATA_TYPE.DT_PLAYER_LEVELEXP_CONFIG)
        {
            // Indexes player_levels directly by level. If the config is missing or has the wrong
            // type, CurLevelNeedExp keeps its previous value.
            CurLevelNeedExp = mLevelUpExp.player_levels[level].need_exp;
        }
    }

    // 入口：从缓存队列出来，开始播放
    public void PlayTween(IncExp inc, Vector3 pos)
    {
        IsPlaying = true;
        mCurCmd = inc;
        mLevel = inc.curLevel;
        mCurExp = inc.curExp;
        mDelExp = inc.expInc;
        // The label counts from half the gain up to the full gain, not from zero.
        LabelBeginInc(mCurCmd.expInc / 2, mCurCmd.expInc, _labelIncDuration); // 数字开始跳动
        bool IsInSpeedUp = UEGlobal.GetHostPlayer() == null ? false : UEGlobal.GetHostPlayer().IsInExpSpeedUp();
        mAddExpPer = UEGlobal.GetHostPlayerExpRatio();
        // mStart already holds expInc / 2 here. Example: expInc 300 gives mStart 150, and with
        // ratio 1.5 that is 150 / 1.5 * 0.5 = 50. The speed-up node is then shown if the player is
        // in speed-up. A ratio of 1 gives 0 and the node stays hidden.
        int AddExp = mAddExpPer == 0 ? 0 : Mathf.FloorToInt(mStart / mAddExpPer * (mAddExpPer - 1));
        if (SpeedUpNode != null)
        {
            SpeedUpNode.SetActive(IsInSpeedUp && AddExp > 0);
        }
        UEUITools.PlayTween(this, TweenGroupTaskExp, true);
        GetCurLevelNeedExp(mLevel);
        if (mExpProgress == null)
        {
            DlgExpProgress expdlg = UEGlobal.GetUIMan().GetDialog<DlgExpProgress>();
            if (expdlg != null)
            {
                mExpProgress = expdlg.ExpProgress;
            }
        }
        if (mExpProgress != null)
        {
            // The bar starts at the pre-gain fraction of the level. Example: curExp 400 with need
            // 1000 gives 0.4.
            float progress = mCurExp / CurLevelNeedExp;
            mExpProgress.value = progress;
        }

    }

    // 经验跳动效果
    public void LabelBeginInc(float start, float end, float times)
    {
        mStart = start;
        mEnd = end;
        // Step per second. Example: from 150 to 300 over 0.5 seconds gives 300 per second.
        mStep = (end - start) / times;
        mLabeNeedTick = true;
    }

    private Vector3 GetEffectLocalPos()
    {
        if (mExpProgress != null)
        {
            // Maps the bar value 0..1 to a local x, centred on the bar and shifted by the anchor.
            // Example: value 0.75, width 400 and anchor x 10 give (0.25 * 400) + 10 = 110.
            return new Vector3((mExpProgress.value - 0.5f) * mExpProgress.foregroundWidget.width + _bottomAnchor.transform.localPosition.x, _bottomAnchor.transform.localPosition.y + mExpProgress.transform.localPosition.y, 0);
        }
        return Vector3.zero;
    }

    // 经验条上升动效
    public void EffectFly()
    {
        _effectStartLoad.SetActive(true);
        _effectStartLoad.transform.position = _positionLoad.position;
        _effectEndLoad.transform.localPosition = GetEffectLocalPos();
        // A zero position means no bar was found, so the flying effect is hidden again.
        if (GetEffectLocalPos() == Vector3.zero)
        {
            _effectStartLoad.SetActive(false);
        }
        Vector3 StartPos = _effectStartLoad.transform.position;
        Vector3 EndPos = _effectEndLoad.transform.position;
        Vector3 delPos = EndPos - StartPos;
        // The front control point lies halfway across at the start height. The back control point
        // lies at the end x, halfway up. Together they bend the path into a curve.
        Vector3 FrontControPos = new Vector3(0.5f * delPos.x + StartPos.x, StartPos.y, 0);
        Vector3 BackControlPos = new Vector3(EndPos.x, StartPos.y + 0.5f * delPos.y, 0);
        UEUITools.MoveOnRandomBezier(_effectStartLoad, StartPos, EndPos, FrontControPos, BackControlPos, _bezierDuration,0);
        mFlyBegin = UETimeUtil.GetMilliSecond();
        mFlying = true;
        // Stops Tick from re-pinning the effect to _positionLoad, so the Bezier move alone
        // positions it.
        mIsPlaying31Group = false;
    }

    // 动效飞行后经验条上升
    public void StartProgressInc()
    {
        GetCurLevelNeedExp(mLevel);
        // Fill rate per second. Example: 300 experience over 1.5 seconds gives 200 per second.
        mStepExp = mDelExp / _progressIncDuration;
        mProgressTick = true;
    }

    // 每帧判断是否需要进行2个动画
    protected override void Tick()
    {
        base.Tick();
        if (mLabeNeedTick) // 经验数字跳动
        {
            // Returning here also skips every later stage of Tick for this frame.
            if (_labelSlideHide == null || _effectStartLoad == null || _effectEndLoad == null || _labelSlideHide == null)
            {
                return;
            }
            // Once mStart reaches mEnd, the else branch runs on a following frame. That switches
            // to the wait stage and stamps its start time.
            if (mStart < mEnd)
            {
                mStart += mStep * Time.deltaTime;
                if (mStart > mEnd)
                {
                    mStart = mEnd;
                }
            }
            else
            {
                mLabeNeedTick = false;
                mWaitBegin = true;
                mCurWaitTime = UETimeUtil.GetMilliSecond();
            }
            // The shown value is truncated toward zero.
            _expLabel.text = "EXP+" + ((int)mStart).ToString();
            // 在经验加成时效中，不用显示加成满，只显示一共得到的经验
            if (mAddExpPer > 0 && SpeedExpLabel != null)
            {
                int AddExp = Mathf.FloorToInt(mStart / mAddExpPer * (mAddExpPer - 1));
                if (AddExp > 0)
                {
                    SpeedExpLabel.text = "+" + AddExp.ToString();
                }
                else
                {
                    SpeedExpLabel.text = string.Empty;
                }
            }
        }

        // 数字普增结束后，停留一会播放后续动效
        if (UETimeUtil.GetMilliSecond() - mCurWaitTime > _waitTime * 1000 && mWaitBegin)
        {
            mWaitBegin = false;
            _effectStartLoad.transform.position = _positionLoad.position; // 刷新Load位置
            _effectStartLoad.SetActive(true);
            // Plays the group that hides the label, naming EffectFly as its callback to start the
            // flight.
            UEUITools.PlayTween(this, TweenGroupExpHide, true, "EffectFly"); // 启动后续动效
            // While this flag is set, the end of Tick keeps the effect on _positionLoad until
            // EffectFly clears it.
            mIsPlaying31Group = true;
        }

        // mFlying makes this fire once per flight, after the Bezier duration has passed.
        if ((UETimeUtil.GetMilliSecond() - mFlyBegin) > _bezierDuration * 1000 && mFlying) // 经验条飞行过后上升
        {
            StartProgressInc(); // 对本地所需数值进行赋值
            mFlying = false;
        }

        if (mProgressTick) // 经验条上升
        {
            if (mExpProgress == null)
            {
                // With no bar to fill, the tip ends at once.
                FinishPlay(); // 敲除异常
                return;
            }
            // Filling continues while gain remains. After a rollover, mCurExp falls below the new
            // requirement, so the loop keeps going.
            if (mStartExp < mDelExp && mCurExp < CurLevelNeedExp)
            {
                mStartExp += mStepExp * Time.deltaTime;
                mCurExp += mStepExp * Time.deltaTime;
                // Corrects the overshoot of the last step. Example: mDelExp 300 and mStartExp
                // reaching 305 with mCurExp 705 give 700. mStartExp stays above mDelExp, so the
                // next frame ends filling.
                if (mStartExp > mDelExp) // 防止除不尽
                {
                    mCurExp = mCurExp - mStartExp + mDelExp;
                }
                if (mCurExp >= CurLevelNeedExp) // exp大于当前等级所需经验时，播放升级动画
                {
                    // Rollover example: need 1000 and mCurExp 1020 leave 20 at the next level,
                    // whose requirement is then fetched.
                    mCurExp -= CurLevelNeedExp;
                    mLevel++;
                    GetCurLevelNeedExp(mLevel);
                }
            }
            else
            {
                mProgressTick = false;
                mStartExp = 0;
                UEUITools.PlayTween(this, TweenGroupHide, true, "FinishPlay"); // 所有动效播放完成，开始隐藏Tips
            }
            // The effect follows the leading edge of the bar each frame.
            _effectStartLoad.transform.localPosition = GetEffectLocalPos();
            float progress = mCurExp / CurLevelNeedExp;
            mExpProgress.value = progress;
        }

        if (mIsPlaying31Group) // 32组改变父物体，刷新位置
        {
            _effectStartLoad.transform.position = _positionLoad.position;
        }
    }

    // 提示结束
    public void FinishPlay()
    {
        // Clearing IsPlaying lets the next queued tip start. DlgCommonExp is hidden along with
        // this tip.
        IsPlaying = false;
        _effectStartLoad.SetActive(false);
        Hide();
        UEGlobal.GetUIMan().HideDialog<DlgCommonExp>();
    }

    /// <summary>
    /// Delay in seconds before the next tip, for the ITipTween interface.
    /// </summary>
    public float GetNextTipTime()
    {
        return NextTipTime;
    }
}
