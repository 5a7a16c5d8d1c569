/*
 * Takes the dungeon groups from UEDungeon.LstsDungeon and makes one tab per group, named
 * DUNGEON_TYPE1 onwards by position. Choosing a tab points mCurDungeons at that group and redraws
 * the grid with its first dungeon selected. mSelectIndex then tracks the cell chosen within that
 * group. OnShow refreshes the stamina text and the sign-up mark, and the remaining buttons each
 * open their own dialog.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The dungeon list: one tab a dungeon kind (a group of the dungeon table), one cell a dungeon,
/// the host's stamina, a mark while the host is signed up for some team run, the automatic match
/// of the team dungeons open at the host's level and the random dungeon's sign-up.
/// </summary>
public class DlgDungeon : DlgPanel
{
    public DlgTabView _typeTab;
    public DlgSimpleGridView _dungeonView;
    public UILabel _vitalLabel;
    public DlgButton _vitalBtn;
    public DlgButton _helpBtn;
    public DlgButton _autoMatchBtn;
    public DlgButton _randomBtn;
    public GameObject _registerFlag;

    private List<UIDataDungeon> mCurDungeons = new List<UIDataDungeon>();
    /// <summary>
    /// A value of -1 means no cell is chosen; it is reset on every tab change.
    /// </summary>
    private int mSelectIndex = -1;

    public override void OnInit()
    {
        base.OnInit();
        // _dungeonView and _typeTab are used without null checks, so both must be assigned.
        _dungeonView.Init(OnCreateDungeonCell, OnSelectDungeonCell);
        if (_vitalBtn != null)
            _vitalBtn.SetOnClickCallback(OnVitalClick);
        if (_helpBtn != null)
            _helpBtn.SetOnClickCallback(OnHelpClick);
        if (_autoMatchBtn != null)
            _autoMatchBtn.SetOnClickCallback(OnAutoMatchClick);
        if (_randomBtn != null)
            _randomBtn.SetOnClickCallback(OnRandomClick);
    }

    public override void OnPostInit()
    {
        base.OnPostInit();
        // The tab count is fixed here; a group added later gets no tab.
        List<List<UIDataDungeon>> groups = GetGroups();
        string[] names = new string[groups.Count];
        for (int i = 0; i < names.Length; i++)
        {
            // Tab names count from 1, so tab 0 is DUNGEON_TYPE1.
            names[i] = UEGlobal.GetString("DUNGEON_TYPE" + (i + 1));
        }
        _typeTab.Init(names, OnSelectType);
        _typeTab.UpdateView(0);
    }

    public override void OnShow()
    {
        base.OnShow();
        if (_vitalLabel != null && UEGlobal.GetHostTreasure() != null)
        {
            _vitalLabel.text = UEGlobal.GetHostTreasure().GetVitalStr(false);
        }
        CheckRegisterFlag();
    }

    private static List<List<UIDataDungeon>> GetGroups()
    {
        UEDungeon dungeon = UEGlobal.GetDungeon();
        List<List<UIDataDungeon>> groups = dungeon != null ? dungeon.LstsDungeon : null;
        // With no dungeon man or no groups, an empty list is returned and no tabs are made.
        return groups != null ? groups : new List<List<UIDataDungeon>>();
    }

    private void OnSelectType(DlgGridCell cell, int index)
    {
        List<List<UIDataDungeon>> groups = GetGroups();
        // An index past the groups gives an empty list, and the grid is drawn with nothing
        // selected.
        mCurDungeons = index < groups.Count ? groups[index] : new List<UIDataDungeon>();
        mSelectIndex = -1;
        // the cells are drawn by initing the grid
        _dungeonView.Init(OnCreateDungeonCell, OnSelectDungeonCell);
        _dungeonView.UpdateView(mCurDungeons.Count > 0 ? 0 : -1);
    }

    private void OnCreateDungeonCell(DlgGridCell cell, int index)
    {
        DlgDungeonCell dungeonCell = cell as DlgDungeonCell;
        if (dungeonCell == null)
        {
            return;
        }
        // The grid can hold more cells than this group has dungeons; the spare cells are hidden.
        if (index < mCurDungeons.Count)
        {
            dungeonCell.Show();
            dungeonCell.Init(mCurDungeons[index]);
        }
        else
        {
            dungeonCell.Hide();
        }
    }

    private void OnSelectDungeonCell(DlgGridCell cell, int index)
    {
        mSelectIndex = index;
    }

    public DlgDungeonCell GetCurrentSelectCell()
    {
        // A cell of another type gives null.
        return mSelectIndex >= 0 ? _dungeonView.GetCell(mSelectIndex) as DlgDungeonCell : null;
    }

    // The shown cell of a dungeon (single or team instance id); null when it isn't shown
    public DlgDungeonCell GetDungeonCell(uint tid)
    {
        // Only the cells of the current group are searched, so a dungeon listed under another tab
        // gives null.
        for (int i = 0; i < mCurDungeons.Count; i++)
        {
            DlgDungeonCell cell = _dungeonView.GetCell(i) as DlgDungeonCell;
            if (cell != null && cell.IsDungeon(tid))
            {
                return cell;
            }
        }
        return null;
    }

    public void CheckRegisterFlag()
    {
        UETeamDungeonMan teamMan = UEGlobal.GetTeamDungeonMan();
        bool registered = false;
        // Any entry whose state is not UnRegister shows the mark. An empty list or a missing team
        // man hides it.
        for (int i = 0; teamMan != null && i < teamMan.RegisterInfoList.Count; i++)
        {
            if (teamMan.RegisterInfoList[i].state != UETeamPlatformBaseMan.TeamPlatform_STATE.UnRegister)
            {
                registered = true;
                break;
            }
        }
        if (_registerFlag != null)
        {
            _registerFlag.SetActive(registered);
        }
    }

    private void OnVitalClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgStrengthPoint>(false);
    }

    private void OnHelpClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgDungeonHelp>(false);
    }

    private void OnAutoMatchClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgOneKeyAutoMatch>(false);
    }

    private void OnRandomClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgDungeonRandom>(false);
    }
}
