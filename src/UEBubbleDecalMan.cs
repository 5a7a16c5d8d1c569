using UnityEngine;

/// <summary>
/// Pops the bubble texts: keeps the list of living bubbles and ages it each frame. Texts of an
/// empty content are not shown.
/// </summary>
public class UEBubbleDecalMan
{
    private static UEBubbleDecalMan msInstance;
    private UEBubbleDecalList mList = new UEBubbleDecalList();
    private float mLastTime;

    public static UEBubbleDecalMan GetInstance()
    {
        if (msInstance == null)
        {
            msInstance = new UEBubbleDecalMan();
        }
        return msInstance;
    }

    public void ShowBubbleDecal(UEBubbleDecalList.BubbleArg arg)
    {
        if (arg == null || string.IsNullOrEmpty(arg._content))
        {
            return;
        }
        Age();
        mList.Add(arg);
    }

    // Ages the bubbles by the time gone since the last look
    private void Age()
    {
        float now = Time.realtimeSinceStartup;
        if (mLastTime > 0)
        {
            mList.Tick(now - mLastTime);
        }
        mLastTime = now;
    }
}
