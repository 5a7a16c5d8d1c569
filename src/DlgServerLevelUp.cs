/*
 * Tip panel that announces the server stage. OnEnable plays the opening tween, whose finish calls
 * OpenFinish by name. From then on Tick counts _waitTime down and closes the panel once it goes
 * below zero. CanShow fills both labels for stage 1 or higher and reports whether the tip can be
 * shown.
 */
using UnityEngine;

class DlgServerLevelUp : DlgPanel, UETipTweenMan.ITipTween
{
    public UILabel ServerLevel;
    public UILabel ServerLevelBg;

    public int FirstPlayTweenID = 2;
    public float NextTipTime = 2.10f;

    private bool mFinish = false;
    public float _waitTime = 0.0f;

    protected override void Tick()
    {
        base.Tick();
        if(mFinish)
        {
            // Starts counting only after the opening tween has finished.
            _waitTime -= Time.deltaTime;
            if (_waitTime < 0.0f)
                FinishTween();
        }
    }

    public bool CanShow()
    {
        int curStage = UEGlobal.GetHostPlayer().ServerStage;
        string title = null;
        if (curStage >= 1)
        {
            // The key uses stage+1, so stage 1 reads SERVER_LEVEL2.
            title = string.Format(UEGlobal.GetString("SERVER_LEVEL" + (curStage + 1).ToString()));
        }
        else
        {
            title = null;
            return false;
        }

        if (title != null && ServerLevel != null && ServerLevelBg != null)
        {
            ServerLevel.text = title;
            ServerLevelBg.text = title;
            return true;
        }
        return false;
    }

    public override void OnShow()
    {
        base.OnShow();
    }

    private void OpenFinish()
    {
        mFinish = true;
    }

    private void FinishTween()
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
        mFinish = false;
        UEUITools.PlayTween(this,FirstPlayTweenID, true, "OpenFinish");
    }
}
