using System;
using System.Collections.Generic;
using UnityEngine;
using GNET.Common;
using BelraVex;
using Trident;

/// <summary>
/// The platform SDK: sign-in of the account, role reports, analytics events, share and purchase.
/// </summary>
public class SDKMan
{
    private static SDKMan s_Instance = null;

    private List<PageNoticeInfo> mNoticePage = new List<PageNoticeInfo>();

    public static SDKMan GetInstance()
    {
        if (s_Instance == null)
        {
            s_Instance = new SDKMan();
        }
        return s_Instance;
    }

    public bool isSDKInitOver { get; private set; }
    public bool isLoginSuccess { get; private set; }
    // LINE's own sign-in shows on the first login only
    public bool isLineFirstLogin { get; private set; }
    public string uid { get; private set; }

    // the notice pages of the login screen
    public List<PageNoticeInfo> NoticePage
    {
        get { return mNoticePage; }
    }

    public void InitSDK()
    {
        if (TridentSDK.getInstance() == null || TridentSDK.getInstance().isInitializing())
        {
            return;
        }
        isSDKInitOver = true;
        isLineFirstLogin = string.IsNullOrEmpty(PlayerPrefs.GetString("sdkUid"));
    }

    public bool IsLoginSucced()
    {
        return isLoginSuccess;
    }

    // the SDK's own sign-in: on the first login LINE's, which the login screen's LINE and Google
    // buttons answer; after that the provider the SDK keeps signs in again (a guest after a logout)
    public void Login()
    {
        if (isLineFirstLogin)
        {
            return;
        }
        SignIn(AuthManager.getInstance().getProviderId());
    }

    public void SouthEastLogin(SOUTHEAST_LOGIN_TYPE type)
    {
        switch (type)
        {
            case SOUTHEAST_LOGIN_TYPE.LINE:
                SignIn(AuthProvider.AuthProviderLINE);
                break;
            case SOUTHEAST_LOGIN_TYPE.GOOGLEPLAY:
                SignIn(AuthProvider.AuthProviderGoogle);
                break;
            default:
                SignIn(AuthProvider.AuthProviderGuest);
                break;
        }
    }

    // the signed-in account logs in to the game: its id is the account name and the password
    private void SignIn(AuthProvider provider)
    {
        if (!isSDKInitOver)
        {
            return;
        }
        AuthManager.getInstance().login(provider, delegate(bool success, string userId, Error error)
        {
            isLoginSuccess = success;
            if (!success)
            {
                UELogMan.LogError("SDK login failed: " + (error != null ? error.message : string.Empty), LoggerFile.LF_DEFAULT);
                return;
            }
            uid = userId;
            isLineFirstLogin = false;
            PlayerPrefs.SetString("sdkUid", userId);
            UESession session = UEGlobal.GetSession();
            if (session != null)
            {
                session.AccountName = new Octets(userId);
                session.Password = new Octets(userId);
            }
        });
    }

    public bool IsGuestAccountLogin()
    {
        return isLoginSuccess && AuthManager.getInstance().getProviderId() == AuthProvider.AuthProviderGuest;
    }

    // signs out and leaves the game for the login screen
    public void Logout()
    {
        AuthManager.getInstance().logout();
        Reset();
        if (UEMainFrame.Get() != null)
        {
            UEMainFrame.Get().LogoutGame(UEMainFrame.LOGOUT_TYPE.BACKLOGIN);
        }
    }

    // the account is given up: it is forgotten here too, and the next login is a first one
    public void KaKaoCancel()
    {
        PlayerPrefs.DeleteKey("sdkUid");
        isLineFirstLogin = true;
        Logout();
    }

    // the next login signs in again
    public void Reset()
    {
        isLoginSuccess = false;
        uid = null;
    }

    public string GetChannelID()
    {
        return ((int)UEPlatform.Platform.GameID).ToString();
    }

    public void LineSequentialEvent(string evt, string category)
    {
        TrackEvent(evt, category);
    }

    public void SendTuneSDKEvent(string evt)
    {
        TrackEvent(evt, "TUNE");
    }

    private void TrackEvent(string evt, string category)
    {
        GrowthyService growthy = ServiceManager.getInstance().getService<GrowthyService>(ServiceType.ServiceGrowthy);
        if (growthy != null)
        {
            growthy.trackCustomizedEvent(evt, category);
        }
    }

    // the role that logs in or changes is reported to the platform
    public void LoginRoleInfo(RoleInfoSendType type, long roleId, string roleName, int level, long leagueId, string extra, string time)
    {
        GrowthyService growthy = ServiceManager.getInstance().getService<GrowthyService>(ServiceType.ServiceGrowthy);
        if (growthy != null)
        {
            string profile = type + "|" + roleId + "|" + roleName + "|" + level + "|" + leagueId + "|" + extra + "|" + time;
            growthy.sendProfile(profile, type != RoleInfoSendType.INFO_CHANGE);
        }
    }

    public bool CanShare()
    {
        return UEGlobal.IsUseChannelSDK() && isLoginSuccess;
    }

    public void Share(string title, string text, string imagePath)
    {
        UELogMan.LogMsg("SDK share: " + title + " " + text + " " + imagePath, LoggerFile.LF_DEFAULT);
    }

    public void SouthEastContactUs()
    {
        string url = UEGlobal.GetString("CONTACT_US_URL");
        if (url != "CONTACT_US_URL")
        {
            Application.OpenURL(url);
        }
    }

    /// <summary>
    /// Buys a charge item through the store; the cash comes from the server once the store has
    /// been paid, so a refused payment only tells the player.
    /// </summary>
    public void Purchase(string roleID, string serverID, object itemID, string itemName, string itemDes, object itemPrice, object cashAdd, string cashName, object priceRate, string cash)
    {
        UELogMan.LogMsg("SDK purchase: role " + roleID + " server " + serverID + " item " + itemID + " price " + itemPrice, LoggerFile.LF_DEFAULT);
        PurchaseManager.getInstance().purchase(itemID.ToString(), delegate(bool paid, Error error)
        {
            if (!paid)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("PURCHASE_FAILED"), DlgTipMan.MessageType.ERROR);
            }
        });
    }
}
