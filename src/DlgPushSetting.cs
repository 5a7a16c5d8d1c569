/*
 * Settings panel. OnInit shows or hides region- and channel-specific sections and wires each
 * optional button, skipping any that are null. The push, joystick-follow and 2D/3D toggles each
 * flip a GameSet flag and animate tween group animGroup. The push and joystick handlers also set
 * mChangeGameSetting, and Tick turns that flag into a single SaveGameConfigs call. Link buttons
 * open their configured URLs, and the account buttons route through SDKMan only when a channel SDK
 * is in use.
 */
using UnityEngine;
using System;
using UEPlatform;

public class DlgPushSetting : DlgPanel
{
    /// <summary>
    /// Compared as a string against SDKMan's channel ID. It decides whether LeshiObj is visible and
    /// whether OnClickLeshiLogout acts.
    /// </summary>
    private const int LESHI_CHANNEL_ID = 2094;

    public GameObject hideKoreaParent;
    public GameObject hideClientServiceParent;
    public DlgButton BtnJoyStickFollow;
    public DlgButton Btn3DView;
    public DlgButton BtnPush;
    /// <summary>
    /// Tween group shared by every toggle button. Each toggle handler resets the group for the old
    /// value and then plays it toward the new value.
    /// </summary>
    public int animGroup = 4;
    public UILabel account;
    public DlgButton BtnCopyBtn;
    public DlgButton BtnLogout;
    public DlgButton BtnDeleteAccount;
    public DlgButton BtnForum;
    public DlgButton BtnGm;
    public DlgButton BtnTOU;
    public DlgButton BtnTOP;
    private string logoutTexPath = "Interface&Atlas&Textures&Texture_Korea&login_button_big_logout";
    public UITexture logoutTex;
    public string ForumUrl;
    public string GMUrl;
    public string TOUUrl;
    public string TOPUrl;
    public GameObject LeshiObj;
    public GameObject PushSettingObj;
    public GameObject SoutheastObj;
    public DlgButton BtnLeshi;
    // For South East
    public DlgButton BtnContactUs;

    /// <summary>
    /// Dirty flag consumed by Tick. Setting it several times before the next Tick still yields one
    /// save.
    /// </summary>
    private bool mChangeGameSetting = false;
    public override void OnInit()
    {
        if (null != hideKoreaParent)
        {
            hideKoreaParent.SetActive(false);
        }

        if (!UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_CLIENT_SERVICE))
        {
            hideClientServiceParent.SetActive(false);
        }

        if (account != null)
        {
            if (UEGlobal.IsUseChannelSDK())
            {
                // Without a channel SDK the label is empty, which makes the copy button a no-op.
                account.text = SDKMan.GetInstance().uid;
            }
            else
            {
                account.text = string.Empty;
            }
        }

        if (null != BtnPush)
        {
            BtnPush.SetOnClickCallback(OnClickSetPush);
            
            // The initial push-button state comes from the stored flag, inverted in the same way
            // OnClickSetPush uses it.
            UEUITools.ResetTween(BtnPush.gameObject, animGroup, !UEGlobal.GetConfig().GameSet.isReceivePush, false);
            
        }
        
        if (null != BtnCopyBtn)
        {
            BtnCopyBtn.SetOnClickCallback(OnClickCopyBtn);
        }
        if (null != BtnLogout)
        {
            BtnLogout.SetOnClickCallback(OnClickLogout);
        }
        if (null != BtnDeleteAccount )
        {
            BtnDeleteAccount.SetOnClickCallback(OnClickDeleteAccount);
        }
        if (null != BtnForum)
        {
            BtnForum.SetOnClickCallback(OnClickForum);
        }
        if (null != BtnGm)
        {
            BtnGm.SetOnClickCallback(OnClickGM);
        }
        if (null != BtnTOU)
        {
            BtnTOU.SetOnClickCallback(OnClickTOU);
        }
        if (null != BtnTOP)
        {
            BtnTOP.SetOnClickCallback(OnClickTOP);
        }
        if (null != BtnLeshi)
        {
            BtnLeshi.SetOnClickCallback(OnClickLeshiLogout);
        }
        if (null != LeshiObj)
        {
            // LeshiObj is shown only when the SDK channel equals LESHI_CHANNEL_ID.
            if (String.Equals(SDKMan.GetInstance().GetChannelID(), LESHI_CHANNEL_ID.ToString()))
            {
                LeshiObj.SetActive(true);
            }
            else
            {
                LeshiObj.SetActive(false);
            }
        }
        if (null != BtnJoyStickFollow)
        {
            // The joystick and 3D toggles react on press-up, while the other buttons use click
            // callbacks.
            BtnJoyStickFollow.SetOnPressUpCallback(OnClickJoyStickFollow);
        }
        if (null != Btn3DView)
        {
            Btn3DView.SetOnPressUpCallback(OnClick3DView);
        }
        if(null != BtnContactUs)
        {
            BtnContactUs.SetOnClickCallback(OnClickContactUs);
        }
        if (null != PushSettingObj)
        {
            // This only hides the section. Nothing in this panel shows it again.
            if (UEDistrictConf.IsDisablePushSetting())
            {
                PushSettingObj.SetActive(false);
            }
        }
        if (null != SoutheastObj)
        {
            SoutheastObj.SetActive(UEDistrictConf.ShowSoutheastSetting());
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        if (null != Btn3DView)
        {
            // The 3D and joystick toggle visuals are re-synced from the config on every show. The
            // push toggle is synced only in OnInit.
            UEUITools.ResetTween(Btn3DView.gameObject, animGroup, UEGlobal.GetConfig().GameSet.isGameCam2DMode, false);
        }
        if (null != BtnJoyStickFollow)
        {
            UEUITools.ResetTween(BtnJoyStickFollow.gameObject, animGroup, !UEGlobal.GetConfig().GameSet.joyStickFollow, false);
        }
    }

    /// <summary>
    /// Flips joystickFollow, animates the button and marks the config dirty. If a DlgJoystick
    /// dialog exists, it is passed the new value at once.
    /// </summary>
    private void OnClickJoyStickFollow()
    {
        if (UEGlobal.GetConfig().GameSet.joyStickFollow)
        {
            UEUITools.ResetTween(BtnJoyStickFollow.gameObject, animGroup, true, false);
            UEUITools.PlayTween(BtnJoyStickFollow.gameObject, animGroup, false, false);
            UEGlobal.GetConfig().GameSet.joyStickFollow = false;
            mChangeGameSetting = true;
        }
        else
        {
            UEUITools.ResetTween(BtnJoyStickFollow.gameObject, animGroup, false, false);
            UEUITools.PlayTween(BtnJoyStickFollow.gameObject, animGroup, true, false);
            UEGlobal.GetConfig().GameSet.joyStickFollow = true;
            mChangeGameSetting = true;
        }
        DlgJoystick dlg = UEGlobal.GetUIMan().GetDialog<DlgJoystick>();
        if (dlg != null)
        {
            dlg.SetDynamicJoystic(UEGlobal.GetConfig().GameSet.joyStickFollow);
        }
    }

    // 2D <-> 3D
    private void OnClick3DView()
    {
        // Asks the config to switch camera mode but plays no tween here. TweenOn3DViewChange is
        // the method that animates the button for a given mode.
        bool is2dmode = !UEGlobal.GetConfig().GameSet.isGameCam2DMode;
        UEGlobal.GetConfig().Set2DCamera(is2dmode);
    }

    public void TweenOn3DViewChange(bool is2dmode)
    {
        if (is2dmode)
        {
            UEUITools.ResetTween(Btn3DView.gameObject, animGroup, false, false);
            UEUITools.PlayTween(Btn3DView.gameObject, animGroup, false, false);
        }
        else
        {
            UEUITools.ResetTween(Btn3DView.gameObject, animGroup, true, false);
            UEUITools.PlayTween(Btn3DView.gameObject, animGroup, true, false);
        }
    }

    /// <summary>
    /// Assigns the loaded object to logoutTex as a Texture. A null object is ignored, and an object
    /// that is not a Texture becomes null through the as cast.
    /// </summary>
    void OnTextureLoaded(string str, System.Object obj)
    {
        if (null == obj)
        {
            return;
        }
        if (null != logoutTex)
        {
            logoutTex.mainTexture = obj as Texture;
        }
    }

    /// <summary>
    /// Same flip-and-animate steps as the joystick toggle, followed by ApplyPushSetting with the
    /// new value.
    /// </summary>
    public void OnClickSetPush()
    {
        if (UEGlobal.GetConfig().GameSet.isReceivePush)
        {
            UEUITools.ResetTween(BtnPush.gameObject, animGroup, true, false);
            UEUITools.PlayTween(BtnPush.gameObject, animGroup, false, false);
            UEGlobal.GetConfig().GameSet.isReceivePush = false;
            mChangeGameSetting = true;
        }
        else
        {
            UEUITools.ResetTween(BtnPush.gameObject, animGroup, false, false);
            UEUITools.PlayTween(BtnPush.gameObject, animGroup, true, false);
            UEGlobal.GetConfig().GameSet.isReceivePush = true;
            mChangeGameSetting = true;
        }
        UEGlobal.GetConfig().ApplyPushSetting(UEGlobal.GetConfig().GameSet.isReceivePush);
    }

    public void OnClickCopyBtn()
    {
        if (null == account)
        {
            return;
        }
        string content = account.text;
        if (!string.IsNullOrEmpty(content))
        {
            UEPlatformUtil.Get().CopyTextToSystemClipboard(content);
        }
    }

    /// <summary>
    /// Logs out only when a channel SDK is used and the channel is LESHI_CHANNEL_ID.
    /// </summary>
    public void OnClickLeshiLogout()
    {
        if (UEGlobal.IsUseChannelSDK())
        {
            if (String.Equals(SDKMan.GetInstance().GetChannelID(), LESHI_CHANNEL_ID.ToString()))
            {
                SDKMan.GetInstance().Logout();
            }
        }
    }

    public void OnClickLogout()
    {
        if (UEGlobal.IsUseChannelSDK())
        {
            SDKMan.GetInstance().Logout();
        }
    }

    /// <summary>
    /// Calls the SDK manager's account-cancel method only when a channel SDK is in use; otherwise
    /// the click does nothing.
    /// </summary>
    public void OnClickDeleteAccount()
    {

        if (UEGlobal.IsUseChannelSDK())
        {
            SDKMan.GetInstance().KaKaoCancel();
        }

    }

    /// <summary>
    /// These link handlers do nothing while their URL field is null or empty.
    /// </summary>
    public void OnClickForum()
    {
        if (!string.IsNullOrEmpty(ForumUrl))
        {
            Application.OpenURL(ForumUrl);
        }
    }

    public void OnClickGM()
    {
        if (!string.IsNullOrEmpty(GMUrl))
        {
            Application.OpenURL(GMUrl);
        }
    }

    public void OnClickTOU()
    {
        if (!string.IsNullOrEmpty(TOUUrl))
        {
            Application.OpenURL(TOUUrl);
        }
    }

    public void OnClickTOP()
    {
        if (!string.IsNullOrEmpty(TOPUrl))
        {
            Application.OpenURL(TOPUrl);
        }
    }

    public override void OnClose()
    {
        base.OnClose();
    }

    protected override void Tick()
    {
        base.Tick();
        // The flag is cleared before saving. If the config is null the flag stays set, so the save
        // is tried again on a later Tick.
        if(mChangeGameSetting && UEGlobal.GetConfig()!=null)
        {
            mChangeGameSetting = false;
            UEGlobal.GetConfig().SaveGameConfigs(true);
        }
    }

    // For South East
    private void OnClickContactUs()
    {
        if (UEGlobal.IsUseChannelSDK())
        {
            SDKMan.GetInstance().SouthEastContactUs();
        }
    }
}
