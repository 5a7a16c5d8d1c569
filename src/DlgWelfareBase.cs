/*
 * Base panel that fills its labels from a welfare activity. Name, titles, first description and
 * background are filled on init and again whenever the activity reports a change. Descriptions 2
 * to 5 are rewritten every tick. The background is set as a sprite name and also loaded as a
 * texture, and that texture is released on close.
 */
using BelraVex;
using UEUserWelfareMan;
using UnityEngine;

public class DlgWelfareBase : DlgPanel
{
    public UILabel ActivityName;
    public UILabel ActivityTitle1;
    public UILabel ActivityTitle2;
    public UILabel ActivityDesc1;
    public UILabel ActivityDesc2;
    public UILabel ActivityDesc3;
    public UILabel ActivityDesc4;
    public UILabel ActivityDesc5;
    public UISprite ActivityBg;
    public UITexture ActivityBgTexture;

    protected UEWelfareActivity mActivity;

    /// <summary>
    /// A null activity returns before the change callback is registered, so the labels keep
    /// whatever they showed.
    /// </summary>
    public void InitActivity(UEWelfareActivity activity)
    {
        mActivity = activity;
        if (mActivity == null)
        {
            return;
        }

        OnInitActivity();
        mActivity.SetOnInfoChangeCallback(OnActivityInfoChanged, true);
    }

    /// <summary>
    /// Virtual so subclasses can fill extra fields; also rerun by OnActivityInfoChanged.
    /// </summary>
    protected virtual void OnInitActivity()
    {
        if (mActivity != null)
        {
            if (ActivityName != null)
            {
                ActivityName.text = mActivity.GetName();
            }
            if (ActivityTitle1 != null)
            {
                ActivityTitle1.text = mActivity.GetTitle1();
            }
            if (ActivityTitle2 != null)
            {
                ActivityTitle2.text = mActivity.GetTitle2();
            }
            if (ActivityDesc1 != null)
            {
                ActivityDesc1.text = mActivity.GetDesc1();
            }
            if (ActivityBg != null)
            {
                UEUITools.SetSpriteName(ActivityBg, GetWelfareBg());
            }
            // The texture is requested only while none is assigned, so later refreshes after a
            // load do not request it again.
            if (ActivityBgTexture != null && ActivityBgTexture.mainTexture == null && !string.IsNullOrEmpty(GetWelfareBg()))
            {
                UEGlobal.GetUIAsset(GetWelfareBg(), OnTextureLoaded);
            }
        }
    }

    /// <summary>
    /// Virtual background name used for both the sprite and the texture; an override changes both.
    /// </summary>
    protected virtual string GetWelfareBg()
    {
        if (mActivity != null)
        {
            return mActivity.GetBgIcon();
        }

        return string.Empty;
    }

    public override void OnClose()
    {
        base.OnClose();
        // The release uses the current GetWelfareBg, so it must return the same name that was
        // requested for the release to match.
        if (ActivityBgTexture != null && mActivity != null && !string.IsNullOrEmpty(GetWelfareBg()))
        {
            UEUITools.ReleaseAsset(GetWelfareBg(), OnTextureLoaded);
            ActivityBgTexture.mainTexture = null;
        }
    }

    private void OnTextureLoaded(string str, object obj)
    {
        // A failed or empty load leaves the existing texture in place.
        if (obj == null)
        {
            return;
        }

        if (ActivityBgTexture != null)
        {
            ActivityBgTexture.mainTexture = obj as UnityEngine.Texture;
        }
    }

    protected virtual void OnActivityInfoChanged()
    {
        OnInitActivity();
    }

    public UEWelfareActivity GetActivity()
    {
        return mActivity;
    }

    /// <summary>
    /// Refreshing every frame keeps the time-dependent descriptions current without a change
    /// callback.
    /// </summary>
    protected override void Tick()
    {
        base.Tick();
        RefreshTimeDesc();
    }

    protected void RefreshTimeDesc()
    {
        if (mActivity != null)
        {
            if (ActivityDesc2 != null)
            {
                ActivityDesc2.text = mActivity.GetDesc2();
            }
            if (ActivityDesc3 != null)
            {
                ActivityDesc3.text = mActivity.GetDesc3();
            }
            if (ActivityDesc4 != null)
            {
                ActivityDesc4.text = mActivity.GetDesc4();
            }
            if (ActivityDesc5 != null)
            {
                ActivityDesc5.text = mActivity.GetDesc5();
            }
        }
    }
}
