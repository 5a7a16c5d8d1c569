/*
 * Level-up popup that plays its opening tween when enabled. The tween is given OpenFinish as its
 * finish callback, which starts a countdown in Tick. Once the countdown drops below zero the
 * dialog closes itself. Tick also keeps the level label in step with the host player's level every
 * frame.
 */
using UnityEngine;

public class DlgLevelUp : DlgPanel, UETipTweenMan.ITipTween
{
    public int FirstPlayTweenID = 1;
    public UILabel LevelLabel;
    public GameObject ExpSpeedUpFlag;
    public float NextTipTime = 1.0f;
    /// <summary>
    /// Waited out only after OpenFinish, so it measures time after the tween, not after the
    /// dialog opened.
    /// </summary>
    public float _waitTime;

    bool mFinish;
    float mRemainTime;

    protected override void Tick()
    {
        base.Tick();
        if (LevelLabel.text != UEGlobal.GetHostPlayerLevel().ToString())
        {
            LevelLabel.text = UEGlobal.GetHostPlayerLevel().ToString();
        }
        if (mFinish)
        {
            // The countdown runs only after OpenFinish sets mFinish; with _waitTime 1.5, the
            // dialog closes on the first frame after more than 1.5 seconds have passed.
            mRemainTime -= Time.deltaTime;
            if (mRemainTime < 0)
            {
                FinishTween();
            }
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        if (LevelLabel != null)
        {
            LevelLabel.text = UEGlobal.GetHostPlayerLevel().ToString();
        }
        if (ExpSpeedUpFlag != null)
        {
            bool isActive = UEGlobal.GetHostPlayer() == null ? false : UEGlobal.GetHostPlayer().IsInExpSpeedUp();
            ExpSpeedUpFlag.SetActive(isActive);
        }
    }

    void OpenFinish()
    {
        mRemainTime = _waitTime;
        mFinish = true;
    }

    void FinishTween()
    {
        Close();
    }

    public float GetNextTipTime()
    {
        return NextTipTime;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Clears the flag so a reopened dialog waits for its tween again instead of counting down
        // at once.
        mFinish = false;
        UEUITools.PlayTween(this, FirstPlayTweenID, true, "OpenFinish");
    }
}
