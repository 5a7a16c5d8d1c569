using System.Collections.Generic;
using UnityEngine;
using Trident;

/// <summary>
/// What the login screen shows beside the login: the local version and the login notice.
/// </summary>
public class UELoginNoticeMan
{
    private const string VERSION_PATH = "Version/version";
    private const string NOTICE_POSITION = "login";

    private string mNoticeContent = string.Empty;

    public UELoginNoticeMan()
    {
        InGameNoticeService noticeService = ServiceManager.getInstance().getService<InGameNoticeService>(ServiceType.ServiceInGameNotice);
        if (noticeService != null)
        {
            noticeService.getBanners(NOTICE_POSITION, OnNoticeBanners);
        }
    }

    // the version shows when the build carries its version file
    public bool CanShowLocalVersion
    {
        get { return !string.IsNullOrEmpty(GetVersionFromLocal()); }
    }

    public string NoticeContent
    {
        get { return mNoticeContent; }
    }

    // the first line of the version file
    public string GetVersionFromLocal()
    {
        TextAsset asset = Resources.Load<TextAsset>(VERSION_PATH);
        if (asset == null || string.IsNullOrEmpty(asset.text))
        {
            return string.Empty;
        }
        return asset.text.Split('\n')[0].Trim();
    }

    private void OnNoticeBanners(bool success, IGNBannerInfoList banners, Error error)
    {
        if (success && banners != null)
        {
            mNoticeContent = string.Join("\n", banners.ToArray());
        }
    }
}
