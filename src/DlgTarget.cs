/*
 * Shows the host player's selected target in a panel: name, level, HP bar, a break gauge for
 * monsters, the target's own target, and a timed skill-cast bar. Each TargetUpdate call reads the
 * host's selection, notes whether it changed since the last call through mPreTargetId and
 * mCurTargetId, and hands off to the player or NPC path. It then advances the skill bar by the
 * frame time. ShowSkillProgress starts that bar, which ends when its elapsed time reaches the
 * total or when the fade started by InterruptSkill finishes. The operate button opens
 * DlgTargetMenu only for player targets.
 */
using UnityEngine;

public class DlgTarget : DlgChild
{
    public UILabel _name;
    public UILabel _lv;
    public DlgHPProgress _hpBar;
    public UISlider _breakValue;
    public UISlider _skillValue;
    public UILabel _skillNameLabel;
    public DlgButton _operateBtn;
    public DlgButton TargetBtn;
    public UILabel TargetLabel;
    public UISprite Icon;
    public DlgContainer DetailContainer;
    /// <summary>
    /// Set only by the player path: false when the HP bar is refreshed for the same target as the
    /// previous call, true on the call that switches targets.
    /// </summary>
    protected bool ChangeTarget = false;

    private long mPreTargetId = 0L; //用户上一帧的目标id
    private long mCurTargetId = 0L; //当前目标的id
    private long mTTId = 0L; //当前选中者的目标id
    /// <summary>
    /// Skill bar timing in seconds, total and elapsed, plus mSkillForward, which makes the bar fill
    /// when true and drain when false.
    /// </summary>
    private float mTotalTime = 0f;
    private float mCurTime = 0f;
    private bool mSkillForward = false;
    private TweenAlpha mSkillTweenAlpha = null;
    private TweenPosition mSkillTweenPostion = null;
    /// <summary>
    /// Captured in OnInit and written back by ShowSkillProgress, so a bar left faded or moved by an
    /// interrupt tween reappears in its normal state.
    /// </summary>
    private float mDefaultAlpha;
    private Vector3 mDefaultPostion;

    #region  mono相关事件
    public override void OnInit()
    {
        base.OnInit();
        if (_operateBtn != null)
        {
            _operateBtn.SetOnClickCallback(OnOperateClick);
        }

        if (TargetBtn != null)
        {
            TargetBtn.SetOnClickCallback(OnTargetClick);
        }

        // Both tweens are looked up on the skill bar's own object. Only the alpha tween's finish
        // is hooked to SkillTweenOver, so without a TweenAlpha an interrupt never hides the bar
        // through that route.
        if (_skillValue != null)
        {            
            mSkillTweenAlpha = _skillValue.gameObject.GetComponent<TweenAlpha>();
            mSkillTweenPostion = _skillValue.gameObject.GetComponent<TweenPosition>();
            if (mSkillTweenAlpha != null)
            {
                mSkillTweenAlpha.onFinished.Add(new EventDelegate(SkillTweenOver));
            }

            mDefaultPostion = _skillValue.transform.localPosition;
            mDefaultAlpha = _skillValue.alpha;

        }
    }

    // 设置主角的目标信息
    public void TargetUpdate()
    {
        if (UEGlobal.GetHostPlayer() == null)
        {
            return;
        }
        long iTargetID = UEGlobal.GetHostPlayer().GetSelTarget();
        // Zero means nothing is selected, so the panel and the operate menu are hidden.
        if (iTargetID == 0)
        {
            Hide();
            ShowOperateMenu(false);
            return;
        }

        // The old id is copied before the comparison. As a result mPreTargetId equals mCurTargetId
        // on every call with an unchanged target and differs only on the call that switches. The
        // HP bar code reads that difference.
        mPreTargetId = mCurTargetId;
        if (iTargetID != mCurTargetId)
        {
            mCurTargetId = iTargetID;
            // A new target drops any skill bar and operate menu left over from the previous one.
            _skillValue.gameObject.SetActive(false);
            ShowOperateMenu(false);
        }

        // An id that is neither a player nor an NPC id updates no panel content.
        if (UENetDef.IsPlayerID(iTargetID))
        {
            UpdateTargetPlayer(iTargetID);
        }
        else if (UENetDef.IsNPCID(iTargetID))
        {
            UpdateTargetNpc(iTargetID);
        }

        // Advances the cast bar. For example, with a total of 2 s, 0.4 s elapsed and a 0.1 s
        // frame, the elapsed time becomes 0.5: the value is 0.25 when filling or 0.75 when
        // draining. Once the elapsed time reaches 2 the bar hides.
        if (_skillValue.gameObject.activeSelf)
        {
            mCurTime += Time.deltaTime;
            if (mSkillForward)
            {
                _skillValue.value = mCurTime / mTotalTime;
            }
            else
            {
                _skillValue.value = 1f - mCurTime / mTotalTime;
            }
            if (mCurTime >= mTotalTime)
            {
                HideSkillProgress();
            }
        }
    }

    protected void UpdateTargetPlayer(long iTargetID)
    {
        UEPlayer player = UEGlobal.GetPlayer(iTargetID);
        if (player == null)
        {
            Hide();
            return;
        }

        Show();
        if (DetailContainer != null)
        {
            DetailContainer.Show(player.ShowDetailTarget());
        }

        if (Icon != null)
        {
            Icon.gameObject.SetActive(true);
            UEUITools.SetSpriteName(Icon, UEPlayerUtil.GetProfIcon(player.Profession));
        }

        // The name is shown only when RenameTime is positive; otherwise the label is blanked while
        // its colour and the level still update.
        if (player.RenameTime > 0)
        {
            _name.text = player.Name;
            UIUtility.AppendDebugMaxHP(_name, player.CurHP, player.MaxHP);
        }
        else
        {
            _name.text = string.Empty;
        }
        _name.color = player.GetNameColor();
        _lv.text = UEGlobal.GetString("LEVEL") + player.Level;
        _lv.color = player.GetNameColor();
        // A MaxHP of zero leaves the HP bar untouched. On an unchanged target the bar gets the
        // plain call; on a switch the extra false argument is passed and ChangeTarget becomes
        // true.
        if (player.MaxHP != 0)
        {
            if (mPreTargetId == mCurTargetId)
            {
                // Players always pass 1 as the third argument, where NPCs pass GetHpBarNum.
                _hpBar.SetValue(player.CurHP, player.MaxHP, 1);
                ChangeTarget = false;
            }
            else
            {
                _hpBar.SetValue(player.CurHP, player.MaxHP, 1, false);
                ChangeTarget = true;
            }
        }
        // Player targets never show the break gauge.
        _breakValue.gameObject.SetActive(false);

        // Records whom this player is targeting so that UpdateTT can offer a jump to it.
        mTTId = player.GetSelTarget();
        UpdateTT();
    }

    protected virtual void UpdateTargetNpc(long iTargetID)
    {
        UENPC npc = UEGlobal.GetNPC(iTargetID);

        if (npc == null)
        {
            Hide();
            return;
        }

        Show();
        if (DetailContainer != null)
        {
            DetailContainer.Show(npc.ShowDetailTarget());
        }

        if (Icon != null)
        {
            Icon.gameObject.SetActive(false);
        }

        string name = npc.Name;

        // Labels are compared before assignment so unchanged text and colour are not rewritten on
        // every call.
        if (!_name.text.Equals(name))
        {
            _name.text = name;
        }

        UIUtility.AppendDebugMaxHP(_name, npc.CurHP, npc.MaxHP);

        if (npc.GetNameColor() != _name.color)
        {
            _name.color = npc.GetNameColor();
        }

        // Inside a blood arena instance the level label is cleared instead of showing the NPC's
        // level.
        UEBloodArenaMan ua = UEGlobal.GetBloodArenaMan();
        if (ua != null && ua.IsInBloodArenaInstance())
        {
            if (_lv != null)
            {
               _lv.text = null;
            }
        }
        else
        {
            string lv = UEGlobal.GetString("LEVEL") + npc.Level;
            if (!lv.Equals(_lv.text))
            {
                _lv.text = lv;
            }
            if (_lv.color != npc.GetNameColor())
            {
                _lv.color = npc.GetNameColor();
            }
        }
        if (npc.MaxHP != 0)
        {
            // This is the same switch test as the player path, but ChangeTarget is left as it was
            // and the bar count comes from the NPC.
            if (mPreTargetId == mCurTargetId)
            {
                _hpBar.SetValue(npc.CurHP, npc.MaxHP, npc.GetHpBarNum());
            }
            else
            {
                _hpBar.SetValue(npc.CurHP, npc.MaxHP, npc.GetHpBarNum(), false);
            }
        }
        
        // The gauge shows only for monsters with a positive MaxBP, which also keeps the division
        // off zero. For example, CurBP 30 of MaxBP 120 gives 0.25.
        if (npc.IsMonster() && npc.MaxBP > 0)
        {           
            _breakValue.gameObject.SetActive(true);
            _breakValue.value = (float)npc.CurBP / (float)npc.MaxBP;
        }
        else
        {
            _breakValue.gameObject.SetActive(false);
        }
        mTTId = npc.GetSelTarget();
        UpdateTT();
    }

    private void UpdateTT()
    {
        if (TargetBtn != null && TargetLabel != null)
        {
            UEObject ttObj = UEGlobal.GetObject(mTTId);
            string tname = string.Empty;
            // Only NPCs and players supply a name; any other object, or a missing one, leaves
            // tname empty.
            if (ttObj != null && ttObj is UENPC)
            {
                tname = (ttObj as UENPC).Name;
            }
            else if (ttObj != null && ttObj is UEPlayer)
            {
                tname = (ttObj as UEPlayer).Name;
            }

            // The jump button hides when there is no name or when the current target is targeting
            // itself.
            if (string.IsNullOrEmpty(tname) || mCurTargetId == mTTId)
            {
                TargetBtn.Show(false);
            }
            else
            {
                TargetLabel.text = tname;
                TargetBtn.Show(true);
            }
        }
    }

    public virtual void ShowSkillProgress(bool forward, float totalTime, float currentTime, string skillName)
    {
        if (_skillValue == null)
        {
            return;
        }
        mTotalTime = totalTime;
        mCurTime = currentTime;
        mSkillForward = forward;

        // A zero total yields 0 instead of dividing by zero. For example, a total of 3 with 1
        // elapsed gives 0.333, shown as 0.667 when draining.
        float value = mTotalTime == 0f ? 0 : (mCurTime / mTotalTime);
        if (forward)
        {
            _skillValue.value = value;
        }
        else
        {
            _skillValue.value = 1f - value;
        }

        // Stops any running interrupt fade. The alpha tween is reset to its start, the position
        // tween is sent to its end, and both are disabled before the defaults are restored below.
        if (mSkillTweenAlpha != null)
        {
            mSkillTweenAlpha.ResetToBeginning();
            mSkillTweenAlpha.enabled = false;
        }

        if (mSkillTweenPostion != null)
        {
            mSkillTweenPostion.RestToEnd();
            mSkillTweenPostion.enabled = false;
        }

        _skillValue.gameObject.SetActive(true);
        _skillNameLabel.text = skillName;
        _skillValue.transform.localPosition = mDefaultPostion;
        _skillValue.alpha = mDefaultAlpha;
    }

    public virtual void HideSkillProgress()
    {
        _skillValue.gameObject.SetActive(false);
    }
    #endregion

    private void OnOperateClick()
    {
        bool isPlayer = UENetDef.IsPlayerID(mCurTargetId);
        if (!isPlayer)
        {
            return;
        }
        DlgTargetMenu dlg = UEGlobal.GetUIMan().GetDialog<DlgTargetMenu>();
        // Opens the menu only when it is not already showing, and never while IsServerCentral is
        // true.
        if (dlg == null || !dlg.IsShow())
        {
            if (UEGlobal.IsServerCentral())
            {
                return;
            }
            ShowOperateMenu(true);
        }
    }

    private void OnTargetClick()
    {
        // Moves the host's selection to the target's target, ignoring zero and the host itself.
        // The next TargetUpdate then sees a new id and resets the skill bar and menu.
        if (mTTId > 0 && mTTId != UEGlobal.GetHostPlayerID())
        {
            UEHostPlayer host = UEGlobal.GetHostPlayer();
            if (host != null)
            {
                host.UCSelectTarget(mTTId);
            }
        }
    }

    private void ShowOperateMenu(bool isShow)
    {
        if (isShow)
        {
            // After opening, the menu is bound to the current target through SetPlayer.
            DlgTargetMenu dlg = UEGlobal.GetUIMan().OpenDialog<DlgTargetMenu>(false);
            if (dlg)
            {
                dlg.SetPlayer(mCurTargetId);
            }
        }
        else
        {
            UEGlobal.GetUIMan().HideDialog<DlgTargetMenu>();
        }
    }

    public virtual void InterruptSkill()
    {
        // Replays the fade from its start. The position tween runs only alongside an alpha tween,
        // and the alpha tween's finish calls SkillTweenOver, which hides the bar.
        if (mSkillTweenAlpha != null)
        {
            mSkillTweenAlpha.ResetToBeginning();
            mSkillTweenAlpha.PlayForward();
            if (mSkillTweenPostion != null)
            {
                mSkillTweenPostion.ResetToBeginning();
                mSkillTweenPostion.PlayForward();
            }
        }
    }

    private void SkillTweenOver()
    {
        if (mSkillTweenPostion != null)
        {
            mSkillTweenPostion.enabled = false;
        }
        if (mSkillTweenAlpha != null)
        {
            mSkillTweenAlpha.enabled = false;
        }
        HideSkillProgress();
    }

    public override void OnHide()
    {
        base.OnHide();
        // Hiding the panel also hides the skill bar and clears the HP bar.
        HideSkillProgress();
        if (_hpBar != null)
        {
            _hpBar.Clear();
        }
    }
}
