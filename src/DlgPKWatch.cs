/*
 * Shows the members of the two sides of a watched PK match in two grids. UpdateTeamList rebuilds
 * both grids from UEPKWatchMan. The create callbacks hand members to cells in list order through
 * per-side counters, so those counters must be reset before each rebuild. RefreshMember later
 * updates a single member's cell, found by role id, without a rebuild.
 */
using UnityEngine;


internal class DlgPKWatch : DlgPanel
{
    public DlgGridView GridViewLeft;
    public DlgGridView GridViewRight;

    int mLeftCellIndex;
    int mRightCellIndex;

    public override void OnInit()
    {
        base.OnInit();
    }

    public override void OnShow()
    {
        base.OnShow();
        UpdateTeamList(UEPKWatchMan.PK_TEAM.LEFT);
        UpdateTeamList(UEPKWatchMan.PK_TEAM.RIGHT);
    }

    public void UpdateTeamList(UEPKWatchMan.PK_TEAM team)
    {
        UEPKWatchMan pkWatchMan = UEGlobal.GetPKWatchMan();
        if (pkWatchMan == null)
        {
            return;
        }
		// The counters are reset here because cells take members by creation order, not by the
		// index argument. Both grids are rebuilt on each call, whatever team is passed.
		mLeftCellIndex = 0;
        mRightCellIndex = 0;
		
		var listMemInfos = pkWatchMan.GetPKTeamMembers(UEPKWatchMan.PK_TEAM.LEFT);
        if (GridViewLeft != null)
		{
			// A null or empty member list builds the grid with zero cells.
			if (listMemInfos == null || listMemInfos.Count == 0)
			{
				GridViewLeft.Init(0, CreateCellLeft);
				GridViewLeft.UpdateView();
			}
			else
			{
            	GridViewLeft.Init(listMemInfos.Count, CreateCellLeft);
            	GridViewLeft.UpdateView();
			}
        }
		
		listMemInfos = pkWatchMan.GetPKTeamMembers(UEPKWatchMan.PK_TEAM.RIGHT);
        if (listMemInfos == null || listMemInfos.Count == 0)
		{
			if (GridViewRight != null)
			{
                GridViewRight.Init(0, CreateCellRight);
                GridViewRight.UpdateView();
			}
		}
		else
		{	
        	GridViewRight.Init(listMemInfos.Count, CreateCellRight);
        	GridViewRight.UpdateView();
		}
    }

    void CreateCellLeft(DlgGridCell dlgGridcell, int index)
    {
        DlgPKWatchCell cell = dlgGridcell as DlgPKWatchCell;
        UEPKWatchMan pkWatchMan = UEGlobal.GetPKWatchMan();
        if (pkWatchMan == null)
            return;

        var memInfoList = pkWatchMan.GetPKTeamMembers(UEPKWatchMan.PK_TEAM.LEFT);
        // Once the counter has run past the list, the cell is cleared and shows as empty, with
        // playerId 0.
        if (memInfoList == null || memInfoList.Count <= mLeftCellIndex)
        {
            cell.SetData(null);
            return;
        }

        // Example: after a reset the first created cell takes member 0 and moves the counter to 1,
        // the next takes member 1, and so on.
        cell.SetData(memInfoList[mLeftCellIndex]);
        cell.InitUI();
        mLeftCellIndex++;
    }

    void CreateCellRight(DlgGridCell dlgGridcell, int index)
    {
        DlgPKWatchCell cell = dlgGridcell as DlgPKWatchCell;
        UEPKWatchMan pkWatchMan = UEGlobal.GetPKWatchMan();
        if (pkWatchMan == null)
            return;

        var memInfoList = pkWatchMan.GetPKTeamMembers(UEPKWatchMan.PK_TEAM.RIGHT);
        if (memInfoList == null || memInfoList.Count <= mRightCellIndex)
        {
            cell.SetData(null);
            return;
        }

        cell.SetData(memInfoList[mRightCellIndex]);
        cell.InitUI();
        mRightCellIndex++;
    }

    public void RefreshMember(UEPKWatchMan.PK_TEAM team, long roleid)
    {
        UEPKWatchMan pkWatchMan = UEGlobal.GetPKWatchMan();
        if (pkWatchMan == null)
            return;
        var memInfo = pkWatchMan.GetPKMemberInfo(team, roleid);
        if (memInfo == null)
            return;

        // Only the matching cell's HP and target are updated; a role id with no cell changes
        // nothing.
        DlgPKWatchCell cell = GetCellByRoleId(team, roleid);
        if(cell != null)
            cell.RefreshMemberInfo(memInfo);



    }

    DlgPKWatchCell GetCellByRoleId(UEPKWatchMan.PK_TEAM team, long roleid)
    {
        // Scans the chosen side's cells for a matching playerId and returns the first one, or null
        // when none matches.
        var list = team == UEPKWatchMan.PK_TEAM.LEFT ? GridViewLeft.GetCellList() : GridViewRight.GetCellList();
        for (int i = 0; i < list.Count; i++)
        {
            if (((list[i] as DlgPKWatchCell).playerId) == roleid)
            {
                return list[i] as DlgPKWatchCell;
            }
        }
        return null;
    }

    /// <summary>
    /// Empties both grids; the member counters stay as they are until the next UpdateTeamList.
    /// </summary>
    public void Clear()
    {
        if (GridViewLeft != null)
        {
            GridViewLeft.Clear();
        }
        if (GridViewRight != null)
        {
            GridViewRight.Clear();
        }
    }

    void ClearCellCreate(DlgGridCell cell, int index)
    {
        var pkwatchCell = cell as DlgPKWatchCell;
        if (pkwatchCell != null)
        {
            pkwatchCell.SetData(null);
        }
    }
}
