/*
 * Draws one cell of the combo chain according to UseState and, for the canUse cell, runs a
 * countdown bar and a glow effect. DlgSkillSequence sets UseState, ActiveTime and isEnd, then
 * calls UpdateInfo. Update then drains the bar from the time UpdateInfo recorded and, when the
 * window runs out, asks the chain dialog to retract.
 */
using UnityEngine;

/// <summary>
/// 连招技能的格子
/// </summary>
public class DlgSkillSequenceCell : MonoBehaviour
{
    public UISprite _finishLine;
    public UISprite _unfinishLine;

    /// <summary>
    /// 技能小图标
    /// </summary>
    public GameObject _skillGo;

    /// <summary>
    /// 已经完成的格子显示的背景
    /// </summary>
    public GameObject _finishBg;

    /// <summary>
    /// 没有完成的格子的背景
    /// </summary>
    public GameObject _unfinishBg;

    /// <summary>
    /// 让可以释放的格子显示进度的东西
    /// </summary>
    public UISprite _porgress;

    /// <summary>
    /// 没有完成的格子序号
    /// </summary>
    public UISprite _unfinishIndexSp;

    /// <summary>
    /// 已经完成的技能序号
    /// </summary>
    public UISprite _finishIndexSp;

    /// <summary>
    /// 当出现的时候播放的动效,出现线动画结束之后隐藏线
    /// </summary>
    public UIPlayTween _playTween;

    /// <summary>
    /// 消失的时候播放的动效，移动到最开始的位置，使用从后往前遍历，最后一个完成之后关闭这个组件
    /// </summary>
    public TweenPosition _hideTweenPostion;

    public enum USE_STATE
    {
        complete,   // 已经释放过了的技能
        isUsing,        // 正在释放的技能,开动效
        canUse,     // 下一个可以释放的技能，进度显示为正
        unUse,      // 后面一些还不能释放的技能
    }

    public USE_STATE UseState;

    public bool isEnd;

    /// <summary>
    /// Countdown length in seconds; 0 means no countdown and no progress bar.
    /// </summary>
    public float ActiveTime;          //剩余持续时间计时
    /// <summary>
    /// Millisecond timestamp taken when UpdateInfo last ran in canUse; Update measures elapsed time
    /// from it.
    /// </summary>
    uint mTempTime;


    public GameObject _effectNode;           //特效父节点
    string mEffectPath = "Effect&UI&Prefabs&UI_LianXuJi_Guang";
    UIEffect mEffect;

    /// <summary>
    /// Set while an effect load is pending or done, so repeated UpdateInfo calls in canUse request
    /// the effect only once.
    /// </summary>
    bool mLoadEffect;


    public void UpdateInfo()
    {
        // An end cell has no line to the next cell, so both lines are turned off here and each
        // state case skips its line setup.
        if (isEnd)
        {
            _finishLine.gameObject.SetActive(false);
            _unfinishLine.gameObject.SetActive(false);
        }
        switch (UseState)
        {
            case USE_STATE.complete:              //已经使用过的技能,显示为金色
                _finishBg.SetActive(true);
                _unfinishBg.SetActive(false);
                _porgress.gameObject.SetActive(false);
                _finishIndexSp.gameObject.SetActive(true);
                _unfinishIndexSp.gameObject.SetActive(false);
                if (!isEnd)
                {
                    _finishLine.gameObject.SetActive(true);
                    _unfinishLine.gameObject.SetActive(false);
                }
                break;
            case USE_STATE.isUsing:              //当前正在使用的技能动特效
                if (!isEnd)
                {
                    _finishLine.gameObject.SetActive(true);
                    _unfinishLine.gameObject.SetActive(true);
                }

                _finishIndexSp.gameObject.SetActive(true);
                _unfinishIndexSp.gameObject.SetActive(false);
                _finishBg.SetActive(true);
                _unfinishBg.SetActive(true);

                _porgress.gameObject.SetActive(false);
                break;
            case USE_STATE.canUse:              //下一个可以使用的技能
                if (!isEnd)
                {
                    _finishLine.gameObject.SetActive(false);
                    _unfinishLine.gameObject.SetActive(true);
                }

                _finishIndexSp.gameObject.SetActive(false);
                _unfinishIndexSp.gameObject.SetActive(true);
                _finishBg.SetActive(false);
                _unfinishBg.SetActive(true);

                _porgress.gameObject.SetActive(false);

                // The countdown restarts from now on every UpdateInfo call in canUse, even if the
                // cell was already in that state.
                mTempTime = UETimeUtil.GetMilliSecond();
                if (ActiveTime == 0)
                {
                    _porgress.gameObject.SetActive(false);
                }
                else
                {
                    _porgress.gameObject.SetActive(true);
                }
                //添加特效
                if (mEffect == null && !mLoadEffect && _effectNode != null)
                {
                    //destory old
                    int childCount = _effectNode.transform.childCount;
                    // Children are detached and destroyed from last to first, so removing one does
                    // not shift the indices still to be visited.
                    for (int i = childCount - 1; i >= 0; --i)
                    {
                        Transform child = _effectNode.transform.GetChild(i);
                        if (child != null)
                        {
                            child.parent = null;
                                UEMonoTools.Destroy(child.gameObject, false);
                        }
                    }

                    mLoadEffect = true;
                    // The effect arrives through AddUIEffectHandler, which stores it in mEffect
                    // for later teardown.
                    UEGlobal.AddUIEffect(mEffectPath, _effectNode.transform, new DelegateAddEffect(AddUIEffectHandler));
                }
                break;
            case USE_STATE.unUse:                  //之后使用的技能,显示灰色的技能
                if (!isEnd)
                {
                    _finishLine.gameObject.SetActive(false);
                    _unfinishLine.gameObject.SetActive(true);
                }

                _finishIndexSp.gameObject.SetActive(false);
                _unfinishIndexSp.gameObject.SetActive(true);
                _finishBg.SetActive(false);
                _unfinishBg.SetActive(true);


                _porgress.gameObject.SetActive(false);
                break;
            default:
                break;
        }

        // Leaving canUse drops the effect and allows a fresh load the next time the cell becomes
        // canUse.
        if (UseState != USE_STATE.canUse)
        {
            mLoadEffect = false;
            if (mEffect != null)
            {
                mEffect.Destory();
                mEffect = null;
            }
        }

        //修改联系机透明度
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.alpha = 1f;
        }

    }


    void AddUIEffectHandler(UIEffect effect)
    {
        mEffect = effect;
    }

    /// <summary>
    /// 显示新的技能的时候播放一个动效
    /// </summary>
    public void PlayTween()
    {

        // Only the current cell animates; resetOnPlay restarts the tween from its beginning on
        // each call.
        if (UseState == USE_STATE.isUsing)
        {
            _playTween.resetOnPlay = true;
            _playTween.Play(true);

        }
    }

    protected void Update()
    {

        //动态进度条通过当前时间戳计算
        if (UseState != USE_STATE.canUse)
        {
            return;
        }

        if (ActiveTime == 0)
        {
            return;
        }

        // Elapsed seconds since mTempTime. With ActiveTime 3 and 1.5 s elapsed, the bar fill is 1
        // - 1.5/3 = 0.5.
        float temp = ((float)(UETimeUtil.GetMilliSecond() - mTempTime)) / 1000;
        if (temp > ActiveTime)
        {
            // Once the window is exceeded, the chain dialog retracts and ActiveTime is zeroed so
            // this fires once. If the dialog is not found, ActiveTime stays and the check repeats
            // next frame.
            DlgSkillSequence cd = UEGlobal.GetUIMan().GetDialog<DlgSkillSequence>();
            if (cd != null)
            {
                cd.playToHide();
                this.ActiveTime = 0;
            }
            return;
        }
        _porgress.fillAmount = 1 - temp / ActiveTime;

    }

    public void HideLine()
    {
        _finishLine.gameObject.SetActive(false);
        _unfinishLine.gameObject.SetActive(false);
    }

    /// <summary>
    /// Called from the chain dialog's OnHide; drops the effect and stops the appear tween.
    /// </summary>
    public void clear()
    {
        mLoadEffect = false;
        if (mEffect != null)
        {
            mEffect.Destory();
            mEffect = null;
        }

        _playTween.StopAll();
    }

}
