/*
 * Plays the scene-opening banner with the current instance's names and hides the main UI while it
 * runs. Tick shows the main UI again once _ShowUITime seconds have passed. The dialog closes only
 * after that has happened and the tween has reported finishing through OnFinish. Replay resets
 * both flags and reattaches the finish callback if the list is empty, which is how OnFinish leaves
 * it after firing.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

using UE = UnityEngine;
using UnityEngine.SceneManagement;
using BelraVex;

internal class DlgSceneOpen:DlgPanel
{
    public UIPlayTween _OpenPlayTween;
    public float _ShowUITime;
    public UILabel NameLabelCn;
    public UILabel NameLabelEn;
    public GameObject OwnerLeagueObj;
    public UILabel OwnerLeagueLabel;

    float mPlayTime;
    bool mTweenFinish;
    bool mIsShowUI;
    string mLeagueName;

    /// <summary>
    /// Wires the finish callback and starts playback only when the tween and its callback list
    /// exist. EventDelegate binds OnFinish by method name, so renaming that method breaks the
    /// hookup.
    /// </summary>
    protected override void Awake()
    {
        if (_OpenPlayTween != null && _OpenPlayTween.onFinished != null)
        {
            _OpenPlayTween.resetOnPlay = true;
            EventDelegate temp = new EventDelegate(this, "OnFinish");
            _OpenPlayTween.onFinished.Add(temp);
            Replay();
        }
    }

    public void Replay()
    {
        mPlayTime = 0.0f;
        mTweenFinish = false;
        mIsShowUI = false;

        if (UEGlobal.GetInsanceConf() != null && UEGlobal.GetCurWorld() != null)
        {
            InstanceInfo tInstanceInfo = UEGlobal.GetInsanceConf().GetInstanceInfo(UEGlobal.GetCurWorld().InstanceID);
            if (NameLabelCn != null && tInstanceInfo != null)
            {
                NameLabelCn.text = tInstanceInfo.Name;
            }

            if (NameLabelEn != null && tInstanceInfo != null)
            {
                NameLabelEn.text = tInstanceInfo.NameEn;
            }
        }

        if (_OpenPlayTween != null)
        {
            // The callback is added only when the list is empty, so a Replay right after Awake
            // does not register OnFinish twice.
            if (_OpenPlayTween.onFinished != null && _OpenPlayTween.onFinished.Count == 0)
            {
                _OpenPlayTween.onFinished.Add(new EventDelegate(this, "OnFinish"));
            }
            _OpenPlayTween.Play(true);
        }
    }

    void OnFinish()
    {
        if (_OpenPlayTween != null && _OpenPlayTween.onFinished != null)
        {
            // Cleared so callbacks do not pile up; Replay wires a fresh one.
            _OpenPlayTween.onFinished.Clear();
        }

        mTweenFinish = true;
    }

    protected override void Tick()
    {
        base.Tick();

        // The owner league label is refreshed on every tick, and an empty or null league name
        // hides its object.
        if (OwnerLeagueLabel != null && UEGlobal.GetSceneInfoMan() != null && UEGlobal.GetLeagueMan() != null)
        {
            mLeagueName = UEGlobal.GetLeagueMan().GetLeagueName(UEGlobal.GetSceneInfoMan().OwnerLeagueID);
            OwnerLeagueLabel.text = string.Format(UEGlobal.GetString("LEAGUE_SCENE_OWNER"), mLeagueName);

            if(OwnerLeagueObj != null)
            {
                OwnerLeagueObj.SetActive(!string.IsNullOrEmpty(mLeagueName));
            }
        }

        // Elapsed time is counted in seconds of frame time; the main UI is shown once, when that
        // time first reaches _ShowUITime.
        mPlayTime += UnityEngine.Time.deltaTime;
        if (mPlayTime >= _ShowUITime && !mIsShowUI)
        {
            mIsShowUI = true;
            UIUtility.ShowOrHideMainUI(true);
        }

        if (mIsShowUI && mTweenFinish)
        {
            UEGlobal.GetUIMan().CloseDialog<DlgSceneOpen>();
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        UIUtility.ShowOrHideMainUI(false);

    }

    public bool CanShowMainUI()
    {
        return mIsShowUI;
    }
}
