/*
 * Shows whether an offline-arena challenge was won or lost and adds it to the combat log; the
 * leave button asks the server to take the host out, then closes.
 */
using UnityEngine;

/// <summary>
/// The end of an offline-arena (ladder) challenge: won or lost; leaving takes the host out.
/// </summary>
public class DlgArenaResult : DlgPanel
{
    public GameObject WinRoot;
    public GameObject LoseRoot;
    public DlgButton LeaveBtn;

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (LeaveBtn != null)
        {
            LeaveBtn.SetOnClickCallback(OnLeaveClick);
        }
    }

    public void Init(bool win)
    {
        // Each call adds one log entry, so a finished challenge logged twice would show twice.
        DlgArenaCombatLog.AddRecord(win);
        if (WinRoot != null)
        {
            WinRoot.SetActive(win);
        }
        if (LoseRoot != null)
        {
            LoseRoot.SetActive(!win);
        }
    }

    void OnLeaveClick()
    {
        UESession session = UEGlobal.GetSession();
        if (session != null)
        {
            session.SendGameData(new UEGSC2SPlayerLeaveOfflineArena());
        }
        Close();
    }
}
