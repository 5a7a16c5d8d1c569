using UnityEngine;

/// <summary>
/// What the device does for the game: the clipboard and the push notifications.
/// </summary>
public class UEPlatformUtil
{
    private const string PUSH_STOPPED_KEY = "PushStopped";

    private static UEPlatformUtil s_Instance = null;

    public static UEPlatformUtil Get()
    {
        if (s_Instance == null)
        {
            s_Instance = new UEPlatformUtil();
        }
        return s_Instance;
    }

    public void CopyTextToSystemClipboard(string text)
    {
        GUIUtility.systemCopyBuffer = text;
    }

    // the device keeps whether pushes are stopped
    public void StopOrResumeJPush(bool stop)
    {
        PlayerPrefs.SetInt(PUSH_STOPPED_KEY, stop ? 1 : 0);
        PlayerPrefs.Save();
    }
}
