/*
 * Grid cell holding three label references, _serverName, _serverIp and _serverPort, with no logic
 * of its own.
 */
using UnityEngine;



public class DlgLoginCell : DlgGridCell
{  
    public UILabel _serverName;
    public UILabel _serverIp;
    public UILabel _serverPort;
}
