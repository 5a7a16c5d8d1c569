/*
 * UpdateTeamInfo gathers the registrations from the five platform managers in a fixed order and
 * closes the panel when none remain. Otherwise it shows one cell per registration in that order
 * and hides the remaining cells. OnShow runs it each time the panel appears.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The match queues the host is in (team dungeons, arena, battlefield, chaos war, blood arena),
/// one DlgTeamWaitingCell each; it closes when the host is in none.
/// </summary>
public class DlgTeamWaiting : DlgPanel
{
    public DlgTeamWaitingCell[] Cells;

    public override void OnShow()
    {
        base.OnShow();
        UpdateTeamInfo();
    }

    static void AddRegistered(UETeamPlatformBaseMan man, List<UETeamPlatformBaseMan.RegisterInfo> lst)
    {
        if (man == null)
        {
            return;
        }
        for (int i = 0; i < man.RegisterInfoList.Count; i++)
        {
            // Only entries whose state is not UnRegister count, so a queue the host has left frees
            // its cell.
            if (man.RegisterInfoList[i].state != UETeamPlatformBaseMan.TeamPlatform_STATE.UnRegister)
            {
                lst.Add(man.RegisterInfoList[i]);
            }
        }
    }

    public void UpdateTeamInfo()
    {
        List<UETeamPlatformBaseMan.RegisterInfo> lst = new List<UETeamPlatformBaseMan.RegisterInfo>();
        AddRegistered(UEGlobal.GetTeamDungeonMan(), lst);
        AddRegistered(UEGlobal.GetArenaMan(), lst);
        AddRegistered(UEGlobal.GetBattleMan(), lst);
        AddRegistered(UEGlobal.GetChaorsWarMan(), lst);
        AddRegistered(UEGlobal.GetBloodArenaMan(), lst);
        if (lst.Count == 0)
        {
            Close();
            return;
        }
        for (int i = 0; Cells != null && i < Cells.Length; i++)
        {
            if (Cells[i] == null)
            {
                continue;
            }
            // Registrations beyond the number of cells are not shown; with three entries and five
            // cells, cells 0 to 2 show and 3 and 4 hide.
            if (i < lst.Count)
            {
                Cells[i].Show();
                Cells[i].UpdataInfo(lst[i]);
            }
            else
            {
                Cells[i].Hide();
            }
        }
    }
}
