/*
 * Hosts the mount screen's three tabs and opens one child dialog for the selected tab. OnPostInit
 * sizes childs to TabType.COUNT and starts the tab view, which calls OnTabCellCreate to label each
 * tab and OnTabCellSelect on selection. Selecting a tab closes every other child, opens the chosen
 * dialog and stores it at the tab's index. The crest and slot tabs open only when the seal manager
 * reports a mount that can equip; otherwise a notice is shown and selection falls back to the
 * first tab. Close closes this panel and every stored child, and TabSelect and OperateCall select
 * tabs from outside.
 */
using UnityEngine;
using UEngine;

public class DlgMountSecondPage : DlgPanel
{

    public DlgTabView _tabView;
    private DlgPanel[] childs;
    public enum TabType
    {
        MOUNT = 0,
        MOUNTCREST,
        MOUNTSLOT,
        COUNT,
    }
	
	public override void OnPostInit()
	{
        base.OnPostInit();
        // There is one slot per tab. The enum values are used as indices, so COUNT has to stay
        // last.
        this.childs = new DlgPanel[(int)TabType.COUNT];

        if(_tabView!=null)
        {
            _tabView.Init((int)TabType.COUNT, new DlgGridViewBase.DelegateCellEvent(OnTabCellCreate), new DlgGridViewBase.DelegateCellEvent(OnTabCellSelect));
            _tabView.UpdateView(0);
        }
      
	}
    void OnTabCellCreate(DlgGridCell item, int index)
    {
        DlgTabCell cell = item as DlgTabCell;
        if (cell != null)
        {
            switch (index)
            {
                case (int)TabType.MOUNT:
                    cell.Init(UEGlobal.GetString("MOUNT_TAB1"));
                    break;
                case (int)TabType.MOUNTCREST:
                    cell.Init(UEGlobal.GetString("MOUNT_TAB2"));
                    break;
                case (int)TabType.MOUNTSLOT:
                    cell.Init(UEGlobal.GetString("MOUNT_TAB3"));
                    break;
            }
        }
    }

    public void TabSelect(int index)
    {
        if(_tabView!=null)
        {
            _tabView.SelectCell(index,true);
        }
    }

    void OnTabCellSelect(DlgGridCell item, int index)
    {
        // Closing the others first leaves only the selected tab's child open. Entries are not
        // cleared, so a closed child stays in the array.
        for (int i = 0; i < this.childs.Length; i++)
        {
            if (index != i && this.childs[i] != null)
            {
                this.childs[i].Close();
            }
        }
        
		switch(index)
		{
		case (int)TabType.MOUNT:
            childs[index] = UEGlobal.GetUIMan().OpenDialog<DlgMount>(false);
		break;
		case (int)TabType.MOUNTCREST:
            // A result below zero from GetFirstCanEquipMountId means no mount qualifies, and the
            // tab is refused.
            if (UEGlobal.GetMountSealMan() != null && UEGlobal.GetMountSealMan().GetFirstCanEquipMountId() >= 0)
            {
                childs[index] = UEGlobal.GetUIMan().OpenDialog<DlgMountSeal>(false);
            }
            else
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("MOUNT_SEAL_CAN_NOT_OPEN"), DlgTipMan.MessageType.ERROR, false);
                if (_tabView != null)
                {
                    // Selection goes back to the MOUNT tab so the tab view does not stay on a tab
                    // that opened nothing.
                    _tabView.SelectCell((int)TabType.MOUNT, true);
                }
            }
		break;
		case (int)TabType.MOUNTSLOT:
            if (UEGlobal.GetMountSealMan() != null && UEGlobal.GetMountSealMan().GetFirstCanEquipMountId() >= 0)
            {
                childs[index] = UEGlobal.GetUIMan().OpenDialog<DlgMountSealUpgrade>(false);
            }
            else
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("MOUNT_SLOT_CAN_NOT_OPEN"), DlgTipMan.MessageType.ERROR, false);
                if (_tabView != null)
                {
                    _tabView.SelectCell((int)TabType.MOUNT, true);
                }
            }
		break;
		}
    }

    public override void Close()
    {
        base.Close();

        // Children are closed after the panel itself. Null entries are tabs that were never
        // opened.
        for (int i = 0; i < this.childs.Length; i++)
        {
            if (this.childs[i] != null)
            {
                this.childs[i].Close();
            }
        }
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        this.childs = null;
    }
    public override void OperateCall(string str)
    {
        base.OperateCall(str);

        // int.Parse throws on text that is not an integer. Values outside 0 to COUNT-1 are
        // ignored, so "2" selects MOUNTSLOT and "3" does nothing.
        int tb = int.Parse(str);

        if (tb < 0 || tb >= (int)TabType.COUNT)
            return;

        if(_tabView!=null)
        {
            _tabView.SelectCell(tb, true);
        }
    }
}
