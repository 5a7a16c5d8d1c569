/*
 * Each Tick shows, re-aims or hides the DlgNoticeArrow dialog, based on the auto-move agent's
 * final goal, the current world's InstanceID and the host's position. mShown records whether this
 * class has the dialog open, so Release and Tick hide it only when it was shown.
 */
using UnityEngine;

/// <summary>
/// The arrow around the host that points to the goal of its automatic walk (DlgNoticeArrow). It
/// shows while the goal is on this map and farther than SHOW_DISTANCE.
/// </summary>
public class UEHostNoticeArrowMan
{
    public const float SHOW_DISTANCE = 10.0f;

    UEHostPlayer mHost = null;
    bool mShown = false;

    public void Init(UEHostPlayer host)
    {
        mHost = host;
        mShown = false;
    }

    public void Release()
    {
        if (mShown)
        {
            UEGlobal.GetUIMan().HideDialog<DlgNoticeArrow>();
        }
        mShown = false;
        mHost = null;
    }

    public void Tick()
    {
        if (mHost == null)
        {
            return;
        }
        UEAutoMoveAgent agent = UEGlobal.GetAutoMoveAgent();
        UEWorld world = UEGlobal.GetCurWorld();
        UEAutoMoveAgent.AutoMoveGoalNode goal = agent != null ? agent.GetFinalGoalNode() : null;
        bool show = goal != null && world != null && goal.instanceID == world.InstanceID && mHost.IsAutoMoving();
        Vector3 dir = Vector3.zero;
        if (show)
        {
            dir = goal.goalPos - mHost.GetPos();
            dir.y = 0;
            // Distance is measured on the ground plane because y was zeroed: a goal 12 m away
            // sideways but far below shows the arrow, while one at exactly 10 m does not.
            show = dir.magnitude > SHOW_DISTANCE;
        }
        if (show)
        {
            // Once shown, the open dialog is fetched instead of opened again each frame.
            DlgNoticeArrow dlg = mShown ? UEGlobal.GetUIMan().GetDialog<DlgNoticeArrow>() : UEGlobal.GetUIMan().OpenDialog<DlgNoticeArrow>(false);
            if (dlg != null)
            {
                dlg.SetDirection(dir);
            }
            mShown = true;
        }
        else if (mShown)
        {
            UEGlobal.GetUIMan().HideDialog<DlgNoticeArrow>();
            mShown = false;
        }
    }
}
