/*
 * Lets the host queue for or leave the chaos war instance CHAORS_WAR_INSTANCEID. The join or
 * cancel button and a state text follow whether that instance is in the registration list. Joining
 * must pass CheckCanRegister first. The buttons change only on OnShow or when RefreshRegisterState
 * is called from outside, not right after a click.
 */
using UnityEngine;

/// <summary>
/// The chaos war: queueing alone for it on the match platform, or leaving the queue; the
/// buttons follow the host's queue state.
/// </summary>
public class DlgChaosBattle : DlgPanel
{
    public DlgButton JoinBtn;
    public DlgButton CancelBtn;
    public UILabel StateLabel;

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (JoinBtn != null)
        {
            JoinBtn.SetOnClickCallback(OnJoinClick);
        }
        if (CancelBtn != null)
        {
            CancelBtn.SetOnClickCallback(OnCancelClick);
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        RefreshRegisterState();
    }

    public void RefreshRegisterState()
    {
        UEChaorsWarMan man = UEGlobal.GetChaorsWarMan();
        // A missing manager counts as not queued, so the join button shows.
        bool queued = man != null && man.RegisterContain(UEChaorsWarMan.CHAORS_WAR_INSTANCEID);
        if (JoinBtn != null)
        {
            JoinBtn.Show(!queued);
        }
        if (CancelBtn != null)
        {
            CancelBtn.Show(queued);
        }
        if (StateLabel != null)
        {
            StateLabel.text = UEGlobal.GetString(queued ? "CHAOS_WAR_QUEUED" : "CHAOS_WAR_NOT_QUEUED");
        }
    }

    void OnJoinClick()
    {
        UEChaorsWarMan man = UEGlobal.GetChaorsWarMan();
        // DoRegister runs only when CheckCanRegister passes.
        if (man != null && man.CheckCanRegister())
        {
            man.DoRegister(UEChaorsWarMan.CHAORS_WAR_INSTANCEID);
        }
    }

    void OnCancelClick()
    {
        UEChaorsWarMan man = UEGlobal.GetChaorsWarMan();
        if (man != null)
        {
            man.DoRegisterCancel(UEChaorsWarMan.CHAORS_WAR_INSTANCEID);
        }
    }
}
