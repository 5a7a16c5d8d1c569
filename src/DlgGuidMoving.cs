using UnityEngine;

/// <summary>
/// Newbie guide to walking: shows until the host has walked DONE_DISTANCE from where it was
/// when the guide opened.
/// </summary>
public class DlgGuidMoving : DlgPanel
{
    public const float DONE_DISTANCE = 3.0f;

    private Vector3 mStartPos;
    private bool mStarted = false;

    public override void OnShow()
    {
        base.OnShow();
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        mStarted = host != null;
        if (host != null)
        {
            mStartPos = host.GetPos();
        }
    }

    protected override void Tick()
    {
        base.Tick();
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (mStarted && host != null && Vector3.Distance(host.GetPos(), mStartPos) >= DONE_DISTANCE)
        {
            mStarted = false;
            Close();
        }
    }
}
