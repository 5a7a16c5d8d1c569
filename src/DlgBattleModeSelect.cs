/*
 * Dialog that lists the difficulty cells. InitModelSelect binds each non-null cell to its index,
 * runs the create callback on it and then stores the select callback. OnCellClick forwards clicks
 * to that stored callback. UnCheckOtherCellBut clears the highlight of every other cell, and
 * SelectModeCell replays a click on one cell. OnCellClick does nothing until InitModelSelect has
 * stored a select callback.
 */
using UnityEngine;

public class DlgBattleModeSelect : DlgPanel
{
    public DlgBattleModeCell[] cells;

    public delegate void CellDelegate(
        DlgBattleModeCell cell,
        int index
        );

    /// <summary>
    /// Null until InitModelSelect runs; set from the battle panel's ModeCellOnSelect.
    /// </summary>
    CellDelegate onselectcell;

    public void InitModelSelect(
        DlgBattle battle,
        CellDelegate oncreate,
        CellDelegate onselect
        )
    {
        if(cells == null)
        {
            return;
        }
        for(int i = 0; i < cells.Length; i++)
        {
            if(cells[i] != null)
            {
                cells[i].InitCell(this, i);
                if(oncreate != null)
                {
                    oncreate(cells[i], i);
                }
            }
        }

        onselectcell = onselect;
    }

    public void OnCellClick(DlgBattleModeCell cell, int index)
    {
        if(onselectcell != null)
        {
            onselectcell(cell, index);
        }
    }

    public void UnCheckOtherCellBut(int index)
    {
        if(cells == null)
        {
            return;
        }

        for(int i = 0; i < cells.Length; i++)
        {
            if(cells[i] != null && i != index)
            {
                cells[i].SetSelectEffect(false);
            }
        }
    }

    /// <summary>
    /// Indexes outside cells, and cells without a checkbox, are ignored.
    /// </summary>
    public void SelectModeCell(int index)
    {
        if(cells == null)
        {
            return;
        }
        if(index < 0 || index >= cells.Length)
        {
            return;
        }

        if(cells[index] != null
            && cells[index].checkbox != null)
        {
            cells[index].SimulateCellClick();
        }
    }

    /// <summary>
    /// The close button only closes this dialog; the battle panel stays as it was.
    /// </summary>
    protected override void CloseButtonOnClick()
    {
        Close();
    }
}
