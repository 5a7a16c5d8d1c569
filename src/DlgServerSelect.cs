/*
 * Lets the player pick a login server from the server manager's list. SetInfo reads the manager's
 * current choice and builds the grid with that server selected. Clicking a row changes only the
 * local mSelect and its label; only the confirm button writes the choice back to the manager and
 * saves it. Closing, by confirm or any other way, refreshes the login dialog's server info and
 * shows its main page again.
 */
using UnityEngine;

/// <summary>
/// The server list of the login screen: a server picked here becomes the one the login connects to.
/// </summary>
public class DlgServerSelect : DlgPanel
{
    public DlgGridView _serverGrid;
    public DlgButton _confirmBtn;
    public UILabel _selectServer;

    /// <summary>
    /// The server picked in this dialog, which the manager does not see until confirm.
    /// </summary>
    private UEServerInfo mSelect = null;

    public override void OnInit()
    {
        base.OnInit();
        if (_confirmBtn != null)
        {
            _confirmBtn.SetOnClickCallback(OnConfirmBtnClick);
        }
    }

    // fills the list, the selected server first chosen
    public void SetInfo()
    {
        UEServerMan servMan = UEGlobal.GetServerListMan();
        if (servMan == null)
        {
            return;
        }
        mSelect = servMan.GetSelectServer();
        // The index is -1 when nothing was chosen or when the chosen server is not in the list,
        // because IndexOf returns -1 in that case.
        int index = mSelect != null ? servMan.ServerList.IndexOf(mSelect) : -1;
        if (_serverGrid != null)
        {
            _serverGrid.Init(servMan.ServerList.Count, OnCreateServerItem, OnSelectServerItem);
            _serverGrid.UpdateView(index);
        }
        ShowSelect();
    }

    public void OnCreateServerItem(DlgGridCell item, int index)
    {
        DlgLoginCell cell = item as DlgLoginCell;
        UEServerMan servMan = UEGlobal.GetServerListMan();
        if (cell == null || servMan == null || index >= servMan.ServerList.Count)
        {
            return;
        }
        UEServerInfo info = servMan.ServerList[index];
        if (cell._serverName != null)
        {
            cell._serverName.text = info.ServerName;
        }
        if (cell._serverIp != null)
        {
            cell._serverIp.text = info.ServerAddress;
        }
        if (cell._serverPort != null)
        {
            // Ports are joined with commas, so ports 7001 and 7002 show as 7001,7002.
            cell._serverPort.text = string.Join(",", info.Ports.ConvertAll<string>(delegate(ushort p) { return p.ToString(); }).ToArray());
        }
    }

    public void OnSelectServerItem(DlgGridCell item, int index)
    {
        UEServerMan servMan = UEGlobal.GetServerListMan();
        // An index outside the list is ignored and the earlier pick stays.
        if (servMan != null && index >= 0 && index < servMan.ServerList.Count)
        {
            mSelect = servMan.ServerList[index];
            ShowSelect();
        }
    }

    private void ShowSelect()
    {
        if (_selectServer != null)
        {
            _selectServer.text = mSelect != null ? mSelect.ServerName : string.Empty;
        }
    }

    void OnConfirmBtnClick()
    {
        UEServerMan servMan = UEGlobal.GetServerListMan();
        // With nothing picked, the manager is left as it was and the dialog just closes.
        if (servMan != null && mSelect != null)
        {
            servMan.SelectServer(mSelect);
            servMan.SaveServerSelectRecord();
        }
        Close();
    }

    // the login screen shows again with the chosen server
    public override void OnClose()
    {
        base.OnClose();
        DlgLogin dlgLogin = UEGlobal.GetUIMan().GetDialog<DlgLogin>();
        if (dlgLogin != null)
        {
            dlgLogin.SetServerInfo();
            if (dlgLogin._mainLogin != null)
            {
                dlgLogin._mainLogin.Show();
            }
        }
    }
}
