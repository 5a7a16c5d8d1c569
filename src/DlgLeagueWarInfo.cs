/*
 * Shows countdowns for the normal and purgatory league wars over a world map texture. On each Tick
 * it reads both remaining times and rewrites a label only when its seconds changed. It shows the
 * waiting object while time remains, and the start object once the time reaches zero or below. The
 * map texture is loaded asynchronously on init and released on close with the same path and
 * callback.
 */
using UnityEngine;

public class DlgLeagueWarInfo : DlgPanel
{
    public UITexture WorldMap;
    public UILabel NormalLeftTime;
    public GameObject NormalWarWaitingObj;
    public GameObject NormalWarStartObj;

    public UILabel PurgatoryLeftTime;
    public GameObject PurgatoryWarWaitingObj;
    public GameObject PurgatoryWarStartObj;

    /// <summary>
    /// -1 forces a label write on the first Tick, unless the remaining time is itself -1.
    /// </summary>
    private int mLastSendLeftTimeNormal = -1;
    private int mLastSendLeftTimePurgatory = -1;

    public override void OnInit()
    {
        base.OnInit();

        // The map loads only when no texture is set, so a texture already assigned in the scene is
        // kept.
        if (null != WorldMap && null == WorldMap.mainTexture)
        {
            UEGlobal.GetUIAsset("Interface&Atlas&Textures&Texture_Map&world", OnTextureLoaded);
        }
    }

    private void OnTextureLoaded(string str, object obj)
    {
        // A failed load (null asset) leaves the map unchanged.
        if (null == obj)
            return;

        if (null != WorldMap)
            WorldMap.mainTexture = obj as Texture;
    }

    protected override void Tick()
    {
        base.Tick();

        if(UEGlobal.GetLeagueActivityMan() != null)
        {
            int secs = UEGlobal.GetLeagueActivityMan().GetLeagueWarLeftSeconds(false);

            if (NormalLeftTime != null && mLastSendLeftTimeNormal != secs)
            {
                mLastSendLeftTimeNormal = secs;
                NormalLeftTime.text = UIUtility.TimeToString2(secs, true);
            }

            // Example: 30 seconds left shows the waiting object; 0 hides it and shows the start
            // object.
            ShowNormalWarWaiting(secs > 0);

            secs = UEGlobal.GetLeagueActivityMan().GetLeagueWarLeftSeconds(true);

            if (PurgatoryLeftTime != null && mLastSendLeftTimePurgatory != secs)
            {
                mLastSendLeftTimePurgatory = secs;
                PurgatoryLeftTime.text = UIUtility.TimeToString2(secs, true);
            }

            ShowPurgatoryWarWaiting(secs > 0);
        }
    }

    private void ShowNormalWarWaiting(bool isShow)
    {
        if (NormalWarWaitingObj != null)
        {
            NormalWarWaitingObj.SetActive(isShow);
        }

        if (NormalWarStartObj != null)
        {
            NormalWarStartObj.SetActive(!isShow);
        }
    }

    private void ShowPurgatoryWarWaiting(bool isShow)
    {
        if (PurgatoryWarWaitingObj != null)
        {
            PurgatoryWarWaitingObj.SetActive(isShow);
        }

        if (PurgatoryWarStartObj != null)
        {
            PurgatoryWarStartObj.SetActive(!isShow);
        }
    }

    public override void OnClose()
    {
        base.OnClose();
        if (null != WorldMap)
        {
            WorldMap.mainTexture = null;
            UEUITools.ReleaseAsset("Interface&Atlas&Textures&Texture_Map&world", OnTextureLoaded);
        }
    }
}
