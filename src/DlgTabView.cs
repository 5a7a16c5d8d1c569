/*
 * Grid view that builds one cell per tab name. Init keeps the names and creates that many cells.
 * OnCreateGridCell gives each DlgTabCell the name at its index, and ChangeView then sets one cell
 * per line.
 */
using UnityEngine;

public class DlgTabView :  DlgGridView
{ 
    protected string[] _tabNames;

    public override void OnInit()
    {
        base.OnInit();

        this.NotSelectIfIndexSame = true;
    }

    public void Init(string[] tabNames, DelegateCellEvent selectCellCallback = null)
    { 
        _tabNames = tabNames;
        // tabNames must not be null; its length sets the cell count, and OnCreateGridCell reads it
        // by index.
        this.Init(_tabNames.Length, this.OnCreateGridCell, selectCellCallback);
    }

    public virtual void OnCreateGridCell(DlgGridCell item, int index)
    {
        DlgTabCell bindCell = item as DlgTabCell;

        if (bindCell != null)
        {
            bindCell.Init(_tabNames[index]);
        }
    }

    protected override void ChangeView()
    {
        base.ChangeView();

        // Set after the base step, so each later use of _rowCount sees one cell per line.
        _rowCount = 1;
    }
}
