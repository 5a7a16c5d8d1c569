/*
 * Hosts three tabs (player info, homeland and game settings), each opening its own dialog when
 * selected. Those dialogs are kept in childs so that switching tabs or closing this panel also
 * closes them. OnPostInit sets up the share-photo button and the tab view, and OperateCall lets a
 * numeric string select a tab.
 */
using UnityEngine;

public class DlgHostMain : DlgPanel
{
    public DlgTabView _tabView;

    public DlgButton TakePhoto;

    private DlgPanel[] childs;

    /// <summary>
    /// Tab count. Both childs and the tab view are sized by it, and the HostTabType values match
    /// tab indices 0-2.
    /// </summary>
    private int TAB_MAX = 3;

    public enum HostTabType : int
    {
        Player = 0,
        HomeLand,
        GameSetting,
    }

    public override void OnPostInit()
    {
        base.OnPostInit();

        if (TakePhoto != null)
        {
            // The share-photo button is shown and given its handler only when the SDK reports that
            // sharing is available.
            if (SDKMan.GetInstance().CanShare() == true)
            {
                TakePhoto.gameObject.SetActive(true);
                TakePhoto.SetOnClickCallback(OnTakePhotoClicked);
            }
            else
            {
                TakePhoto.gameObject.SetActive(false);
            }
        }

        childs = new DlgPanel[TAB_MAX];
        _tabView.Init(TAB_MAX, OnTabCellCreate, OnTabCellSelect);
        _tabView.UpdateView(0);
    }

    void OnTabCellCreate(DlgGridCell item, int index)
    {
        DlgTabCell tabCell = item as DlgTabCell;
        if (tabCell != null)
        {
            switch (index)
            {
                case 0:
                    tabCell.Init(UEGlobal.GetString("HOST_TAB1"));
                    break;
                case 1:
                    tabCell.Init(UEGlobal.GetString("HOST_TAB2"));
                    break;
                case 2:
                    tabCell.Init(UEGlobal.GetString("HOST_TAB3"));
                    break;
            }
        }
    }

    public void TabSelect(int index)
    {
        if (_tabView != null)
        {
            _tabView.SelectCell(index, true);
        }
    }

    /// <summary>
    /// Closes the open dialog of every other tab first. It then opens the dialog for the selected
    /// tab and stores it in childs at that index, so later switches and Close can close it.
    /// </summary>
    void OnTabCellSelect(DlgGridCell item, int index)
    {
        for (int i = 0; i < childs.Length; i++)
        {
            if (index != i && childs[i] != null)
            {
                childs[i].Close();
            }
        }

        switch (index)
        {
            case (int)HostTabType.Player:
                {
                    childs[index] = UEGlobal.GetUIMan().OpenDialog<DlgHostInfo>(false);
                    break;
                }
            case (int)HostTabType.HomeLand:
                {
                    childs[index] = UEGlobal.GetUIMan().OpenDialog<DlgHomeInfo>(false);
                    break;
                }
            case (int)HostTabType.GameSetting:
                {
                    childs[index] = UEGlobal.GetUIMan().OpenDialog<DlgGameSettingMain>(false) as DlgPanel;
                    break;
                }
        }
    }

    /// <summary>
    /// Closes all stored child dialogs along with this panel.
    /// </summary>
    public override void Close()
    {
        base.Close();

        for (int i = 0; i < childs.Length; i++)
        {
            if (childs[i] != null)
            {
                childs[i].Close();
            }
        }
    }

    public void OnTakePhotoClicked()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgSharePictures>(false);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        childs = null;
    }

    /// <summary>
    /// The string is parsed as a tab index, e.g. "1" selects the homeland tab. Text that isn't an
    /// integer is ignored.
    /// </summary>
    public override void OperateCall(string str)
    {
        base.OperateCall(str);
        int index = 0;
        if (int.TryParse(str, out index) && _tabView != null)
        {
            _tabView.SelectCell(index, true);
        }
    }
} 
