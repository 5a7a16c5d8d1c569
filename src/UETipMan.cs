using UnityEngine;

/// <summary>
/// Shows the toast notices through DlgTipMan: errors in the error style, the others in the
/// success style. A notice equal to the last one within REPEAT_INTERVAL seconds is dropped
/// unless showImmediately.
/// </summary>
public class UETipMan
{
    public const float REPEAT_INTERVAL = 1.0f;

    private static UETipMan msInstance = null;

    private string mLastMsg = null;
    private float mLastTime = 0f;

    public static UETipMan Instance
    {
        get
        {
            if (msInstance == null)
            {
                msInstance = new UETipMan();
            }
            return msInstance;
        }
    }

    public void ShowNotify(string msg, DlgTipMan.MessageType type, bool showImmediately)
    {
        if (string.IsNullOrEmpty(msg))
        {
            return;
        }
        float now = Time.realtimeSinceStartup;
        if (!showImmediately && msg == mLastMsg && now - mLastTime < REPEAT_INTERVAL)
        {
            return;
        }
        mLastMsg = msg;
        mLastTime = now;

        DlgTipMan dlg = UIManager.Instance.OpenDialog<DlgTipMan>(false);
        if (dlg == null)
        {
            return;
        }
        if (type == DlgTipMan.MessageType.ERROR)
        {
            dlg.ShowErrorTip(msg);
        }
        else
        {
            dlg.ShowSuccessTip(msg);
        }
    }
}
