/*
 * Boss variant of the target dialog. While a skill progress bar is up, it attaches a UI effect
 * loaded from effectPath under effectNode, and releases that effect when the bar is hidden or
 * interrupted. On each target update it swaps the shield visuals between BeforeBroken and
 * AfterBroken according to _breakValue. It also runs a warning tween once the break value falls to
 * BreakWaringValue, and pulses the HP bar when CurHpIndex changes. BreakWaring and preHpIndex
 * carry state between updates so each tween fires once per transition; OnHide clears preHpIndex.
 */
using Games.GlobeDefine;
using GameClient;
using ProtoBuf;
using UnityEngine;

public class DlgBossTarget : DlgTarget
{



    public GameObject effectNode;
      
    // Boss护盾
    public GameObject BeforeBroken;
    public GameObject AfterBroken;
    /// <summary>
    /// Compared against _breakValue.value with &lt;=. With 0.2, a value of 0.15 starts the warning
    /// tween, and rising to 0.25 resets it.
    /// </summary>
    public float BreakWaringValue = 0.2f;
    public string effectPath;   //boss技能
    /// <summary>
    /// Latch that makes tween 50 start once when the value drops to the threshold and reset once
    /// when it climbs back above it, instead of on every update. A value of 0 is also at or below
    /// any non-negative threshold, so the latch stays set after the shield breaks.
    /// </summary>
    private bool BreakWaring=false;

    /// <summary>
    /// A value of 0 means no previous index is known. The HP bar pulse only fires when this is
    /// nonzero and differs from the current index.
    /// </summary>
    private int preHpIndex = 0;

    #region DlgNpcTarget 接口

    /// <summary>
    /// The effect is added only when effectNode is assigned. HideSkillProgress and InterruptSkill
    /// release it by the same effectPath.
    /// </summary>
    public override void ShowSkillProgress(bool forward, float totalTime, float currentTime, string skillName)
    {
        base.ShowSkillProgress(forward, totalTime, currentTime, skillName);
        if (effectNode != null)
        {
            UEGlobal.AddUIEffect(effectPath, effectNode.transform,null,null);
        }
    }

    public override void HideSkillProgress()
    {
        base.HideSkillProgress();
        if (effectNode != null)
        {
            UEGlobal.GetUIMan().ReleaseEffect(effectPath);
        }
    }

    public override void InterruptSkill()
    {
        base.InterruptSkill();
        if (effectNode != null)
        {
            UEGlobal.GetUIMan().ReleaseEffect(effectPath);
        }
    }

    #endregion DlgNpcTarget 接口

    protected override void UpdateTargetNpc(long iTargetID)
    {
        base.UpdateTargetNpc(iTargetID);

        // Shield visuals are touched only while the break bar object is active. Otherwise
        // BeforeBroken and AfterBroken keep whatever state they last had.
        if (_breakValue.gameObject.activeSelf)
        {
            if (_breakValue.value > 0)
            {
                if (AfterBroken != null)
                {
                    AfterBroken.SetActive(false);
                }
                if (BeforeBroken != null)
                {
                    BeforeBroken.SetActive(true);
                }
            }
            else
            {
                // The activeSelf check makes tween 51 reset and replay only at the moment the
                // shield breaks, not on every update while it stays at zero.
                if (AfterBroken != null && !AfterBroken.activeSelf)
                {
                    AfterBroken.SetActive(true);

                    UEUITools.ResetTween(AfterBroken, 51, true);
                    UEUITools.PlayTween(AfterBroken, 51, true);
                }
                if (BeforeBroken != null)
                {
                    BeforeBroken.SetActive(false);
                }
            }

            if (_breakValue.value <= BreakWaringValue)
            {
                if (!BreakWaring)
                {
                    UEUITools.PlayTween(BeforeBroken, 50, true);
                    BreakWaring = true;
                }
            }
            else
            {
                if (BreakWaring)
                {
                    UEUITools.ResetTween(BeforeBroken, 50, true);
                    BreakWaring = false;
                }
            }
        }

        // Skipped while ChangeTarget is set. For example, with preHpIndex 3 and CurHpIndex 2,
        // tween 52 plays on the HP bar; with preHpIndex 0, nothing plays.
        if (!ChangeTarget && preHpIndex != 0 && preHpIndex != _hpBar.CurHpIndex)
            UEUITools.PlayTween(_hpBar.gameObject, 52, true);
        preHpIndex = _hpBar.CurHpIndex;
    }

    public override void OnShow()
    {
        base.OnShow();

        // Tween -2 plays only if BeforeBroken is active in the hierarchy when the dialog is shown.
        if(BeforeBroken != null && BeforeBroken.activeInHierarchy)
            UEUITools.PlayTween(BeforeBroken, -2, true);
    }

    public override void OnHide()
    {
        base.OnHide();
        // Cleared so the first update after the next show does not compare against an old index.
        preHpIndex = 0;
    }
}
