/*
 * Holds both teams' fighters for a watched PK match in a two-slot array indexed by PK_TEAM.
 * Starting a watch replaces both rosters and opens the watch dialog. Member updates then change
 * the stored info in place and refresh that member's row if the dialog is open, and stopping
 * clears both lists and closes the dialog. The dialog reads the lists through GetPKTeamMembers,
 * which hands out the live lists.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Watching a PK match: the two teams' fighters and their HP and targets as the server reports
/// them. The watch dialog (DlgPKWatch) shows both sides while watching is on.
/// </summary>
public class UEPKWatchMan
{
    public enum PK_TEAM
    {
        LEFT = 0,
        RIGHT = 1,
    }

    /// <summary>
    /// Slot 0 is the left team and slot 1 the right, matching the PK_TEAM values used as indices.
    /// </summary>
    List<UEPKMemberInfo>[] mTeams = new List<UEPKMemberInfo>[] { new List<UEPKMemberInfo>(), new List<UEPKMemberInfo>() };

    public bool PKWatchOn { get; private set; }

    // Watching starts with both rosters.
    public void StartWatch(List<UEPKMemberInfo> left, List<UEPKMemberInfo> right)
    {
        // The rosters are copied into the manager's own lists, so later changes to the caller's
        // lists do not reach them; the member objects themselves are shared. A null roster leaves
        // that side empty.
        mTeams[(int)PK_TEAM.LEFT].Clear();
        mTeams[(int)PK_TEAM.RIGHT].Clear();
        if (left != null)
        {
            mTeams[(int)PK_TEAM.LEFT].AddRange(left);
        }
        if (right != null)
        {
            mTeams[(int)PK_TEAM.RIGHT].AddRange(right);
        }
        PKWatchOn = true;
        // The dialog is opened after the lists and PKWatchOn are set, so its team updates read the
        // new rosters.
        DlgPKWatch dlg = UEGlobal.GetUIMan().OpenDialog<DlgPKWatch>(false);
        if (dlg != null)
        {
            dlg.UpdateTeamList(PK_TEAM.LEFT);
            dlg.UpdateTeamList(PK_TEAM.RIGHT);
        }
    }

    public void StopWatch()
    {
        PKWatchOn = false;
        mTeams[(int)PK_TEAM.LEFT].Clear();
        mTeams[(int)PK_TEAM.RIGHT].Clear();
        UEGlobal.GetUIMan().CloseDialog<DlgPKWatch>();
    }

    // A fighter's HP or target changed.
    public void UpdateMember(long roleid, int curHp, int maxHp, long selTarget)
    {
        // The first team holding the role id wins, so a role listed in both teams updates only the
        // left entry; an unknown id changes nothing.
        for (int t = 0; t < mTeams.Length; t++)
        {
            UEPKMemberInfo info = GetPKMemberInfo((PK_TEAM)t, roleid);
            if (info != null)
            {
                info.CurHp = curHp;
                info.MaxHp = maxHp;
                info.SelTarget = selTarget;
                DlgPKWatch dlg = UEGlobal.GetUIMan().GetDialog<DlgPKWatch>();
                if (dlg != null)
                {
                    dlg.RefreshMember((PK_TEAM)t, roleid);
                }
                return;
            }
        }
    }

    public List<UEPKMemberInfo> GetPKTeamMembers(PK_TEAM team)
    {
        // The live list, not a copy; changes made by the caller affect what the manager holds.
        return mTeams[(int)team];
    }

    public UEPKMemberInfo GetPKMemberInfo(PK_TEAM team, long roleid)
    {
        List<UEPKMemberInfo> lst = mTeams[(int)team];
        for (int i = 0; i < lst.Count; i++)
        {
            if (lst[i].PlayerID == roleid)
            {
                return lst[i];
            }
        }
        return null;
    }
}
