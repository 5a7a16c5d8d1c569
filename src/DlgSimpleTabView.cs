/*
 * Simple grid view for tabs: sets NotSelectIfIndexSame after init; its Init passes null plus a
 * selection callback.
 */
using UnityEngine;

public class DlgSimpleTabView : DlgSimpleGridView
{ 

    public override void OnInit()
    {
        base.OnInit();

        this.NotSelectIfIndexSame = true;
    }

    public void Init(DelegateCellEvent selectCellCallback = null)
    { 
        this.Init(null, selectCellCallback);

    }

}
