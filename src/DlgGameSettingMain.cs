/*
 * Hosts the settings tabs and opens one sub-panel per tab through the UI manager. The system, game
 * and other tabs open DlgGameSetting, DlgGameSettingDetail and DlgPushSetting. Selecting a tab
 * first closes every other child that was opened before. It then opens the chosen child and stores
 * it by tab index. Closing this panel closes all stored children. OnClose saves the game config
 * unless the central-server check is true.
 */
using UnityEngine;

public class	DlgGameSettingMain : DlgPanel
{
    public DlgTabView _tabView;
    private DlgPanel[] childs;
    /// <summary>
    /// The values double as tab indices and child slots; COUNT (3) sizes both the tab view and
    /// childs.
    /// </summary>
    public enum TabType : int
    {
        SYSTEM = 0,
        GAME = 1,
        OTHER = 2,
        COUNT
    }
//   	 启动

    public	override	void	OnPostInit()
    {
        base.OnPostInit();
        // The array is sized before Init, because the select callback writes into it.
        childs = new DlgPanel[(int)TabType.COUNT];
        _tabView.Init((int)TabType.COUNT, OnTabCellCreate, OnTabCellSelect);
        // Shows the tab view with index 0, the system tab, as the initial view.
        _tabView.UpdateView(0);
    }

    /// <summary>
    /// Labels each tab by index; an index outside the three tabs, or a cell that is not a
    /// DlgTabCell, is left without a label.
    /// </summary>
    private void OnTabCellCreate(DlgGridCell item, int index)
    {
        DlgTabCell cell = item as DlgTabCell;
        if (cell != null)
        {
            switch ((TabType)index)
            {
                case TabType.SYSTEM:
                    cell.Init(UEGlobal.GetString("SETTING_SYSTEM"));
                    break;
                case TabType.GAME:
                    cell.Init(UEGlobal.GetString("SETTING_GAME"));
                    break;
                case TabType.OTHER:
                    cell.Init(UEGlobal.GetString("SETTING_OTHER"));
                    break;
            }
        }
    }

    public void TabSelect(int index)
    {
        if (_tabView != null)
        {
            _tabView.SelectCell(index);
        }
    }

    private void OnTabCellSelect(DlgGridCell item, int index)
    {
        // Every other opened child is closed before the selected one is opened; the selected slot
        // is then overwritten with the dialog that OpenDialog returns.
        for (int i = 0; i < childs.Length; i++)
        {
            if (index != i &&childs[i]!=null)
            {
                childs[i].Close();
            }
        }
        switch ((TabType) index)
        {
            case TabType.SYSTEM:
                childs[index] = UEGlobal.GetUIMan().OpenDialog<DlgGameSetting>(false);
                break;
            case TabType.GAME:
                childs[index] =UEGlobal.GetUIMan().OpenDialog<DlgGameSettingDetail>(false);
                break;
            case TabType.OTHER:
                childs[index] = UEGlobal.GetUIMan().OpenDialog<DlgPushSetting>(false);
                break;
        }
    }

    public override void Close()
    {
        base.Close();
        // Closes the children after the base close, skipping slots for tabs that were never
        // selected.
        for (int i = 0; i < childs.Length; i++)
        {
            if (childs[i] != null)
            {
                childs[i].Close();
            }
        }
    }

    public override void OnClose()
    {
        base.OnClose();
        // Settings are saved on close unless UEGlobal.IsServerCentral() is true.
        if (!UEGlobal.IsServerCentral())
        {
            UEGlobal.GetConfig().SaveGameConfigs();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        childs = null;
    }
}
