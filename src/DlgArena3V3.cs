/*
 * Shows the host's 3v3 record from the arena manager as wins/losses for today and for the week,
 * plus the reset count. It shows the join or the cancel button depending on whether the arena
 * state is anything other than Null. Join registers for ARENA_3V3_INSTANCE_ID only when
 * ArenaTimeOpen(true) passes, and cancel deregisters it. The ticket button opens the ticket
 * dialog, and reset sends a record-reset request. The labels refresh only on OnShow or when
 * UpdateArenaInfo is called from outside.
 */
using UnityEngine;

/// <summary>
/// The 3v3 arena: today's and this week's wins and losses (UEArenaMan), whether it is open, and
/// queueing or leaving the queue on the arena platform; buying tickets (DlgArena3V3Ticket) and
/// resetting today's record.
/// </summary>
public class DlgArena3V3 : DlgPanel
{
    public const uint ARENA_3V3_INSTANCE_ID = 7240;     // the 3v3 arena map

    public UILabel TodayLabel;
    public UILabel WeekLabel;
    public UILabel ResetLabel;
    public DlgButton JoinBtn;
    public DlgButton CancelBtn;
    public DlgButton TicketBtn;
    public DlgButton ResetBtn;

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
        if (TicketBtn != null)
        {
            TicketBtn.SetOnClickCallback(OnTicketClick);
        }
        if (ResetBtn != null)
        {
            ResetBtn.SetOnClickCallback(OnResetClick);
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        UpdateArenaInfo();
    }

    public void UpdateArenaInfo()
    {
        UEArenaMan man = UEGlobal.GetArenaMan();
        if (man == null)
        {
            return;
        }
        if (TodayLabel != null)
        {
            // Written as wins/losses, so 3 wins and 1 loss gives "3/1".
            TodayLabel.text = man.TodayWinNum + "/" + man.TodayFailNum;
        }
        if (WeekLabel != null)
        {
            WeekLabel.text = man.WeekWinNum + "/" + man.WeekFailNum;
        }
        if (ResetLabel != null)
        {
            ResetLabel.text = man.ResetTimes.ToString();
        }
        // Any state other than Null counts as queued, so join hides and cancel shows.
        bool queued = man.GetArenaState() != UEArenaMan.ArenaState.Null;
        if (JoinBtn != null)
        {
            JoinBtn.Show(!queued);
        }
        if (CancelBtn != null)
        {
            CancelBtn.Show(queued);
        }
    }

    void OnJoinClick()
    {
        UEArenaMan man = UEGlobal.GetArenaMan();
        if (man != null && man.ArenaTimeOpen(true))
        {
            man.DoRegister(ARENA_3V3_INSTANCE_ID);
        }
    }

    void OnCancelClick()
    {
        UEArenaMan man = UEGlobal.GetArenaMan();
        if (man != null)
        {
            man.DoRegisterCancel(ARENA_3V3_INSTANCE_ID);
        }
    }

    void OnTicketClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgArena3V3Ticket>(false);
    }

    void OnResetClick()
    {
        UESession session = UEGlobal.GetSession();
        if (session != null)
        {
            // Only sends the request; the labels change only when UpdateArenaInfo runs again.
            session.SendGameData(new UEGSC2SResetArenaRecord());
        }
    }
}
