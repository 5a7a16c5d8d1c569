/*
 * Counts the seconds since the panel was shown and displays them formatted. It closes itself as
 * soon as the arena manager reports any state other than Registered. Cancel deregisters the 3v3
 * instance and closes at once.
 */
using UnityEngine;

/// <summary>
/// Waiting for a 3v3 arena match: the time waited, and leaving the queue.
/// </summary>
public class DlgArena3V3Match : DlgPanel
{
    public UILabel WaitTimeLabel;
    public DlgButton CancelBtn;

    private float mWaited = 0;

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (CancelBtn != null)
        {
            CancelBtn.SetOnClickCallback(OnCancelClick);
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        // Restarts the count each time the dialog is shown.
        mWaited = 0;
    }

    protected override void Tick()
    {
        base.Tick();
        mWaited += Time.deltaTime;
        if (WaitTimeLabel != null)
        {
            WaitTimeLabel.text = UIUtility.TimeToString((int)mWaited);
        }
        UEArenaMan man = UEGlobal.GetArenaMan();
        // Any state other than Registered ends the wait and closes the dialog.
        if (man != null && man.GetArenaState() != UEArenaMan.ArenaState.Registered)
        {
            Close();
        }
    }

    void OnCancelClick()
    {
        UEArenaMan man = UEGlobal.GetArenaMan();
        if (man != null)
        {
            man.DoRegisterCancel(DlgArena3V3.ARENA_3V3_INSTANCE_ID);
        }
        Close();
    }
}
