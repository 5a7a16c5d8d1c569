using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One server of the server list: its name, address and the ports a client may connect to.
/// </summary>
public class UEServerInfo
{
    private static System.Random s_Random = new System.Random();

    private List<ushort> mPorts = new List<ushort>();

    public string ServerName { get; set; }
    public string ServerAddress { get; set; }
    public int ServerClusterId { get; set; }
    public SERVER_STATE State { get; set; }

    public List<ushort> Ports
    {
        get { return mPorts; }
    }

    // the ports share the load: each connect picks one of them
    public ushort RadomPort()
    {
        if (mPorts.Count == 0)
        {
            return 0;
        }
        lock (s_Random)
        {
            return mPorts[s_Random.Next(mPorts.Count)];
        }
    }
}
