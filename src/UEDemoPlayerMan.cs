using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The preview players of the dialogs (role creation, equipment, onlookers), by id. Previews
/// handed back are kept under the manager's hidden root for reuse. Previews of the host follow
/// its skin and equipment when they change.
/// </summary>
public class UEDemoPlayerMan
{
    private Dictionary<long, UEDemoPlayer> mPlayers = new Dictionary<long, UEDemoPlayer>();
    private List<UEDemoPlayer> mTickList = new List<UEDemoPlayer>();
    private GameObject mRoot;

    public UEDemoPlayerMan()
    {
        mRoot = new GameObject("DemoPlayers");
        Object.DontDestroyOnLoad(mRoot);
        mRoot.SetActive(false);
    }

    // Set when the host's skin or equipment changed, for its previews to follow
    public bool HostSkinDirty { get; set; }
    public bool HostEquipDirty { get; set; }

    public UEDemoPlayer GetDemoPlayer(long id)
    {
        UEDemoPlayer player;
        mPlayers.TryGetValue(id, out player);
        return player;
    }

    // A new preview of the info, in place of the one of the same id
    public UEDemoPlayer CreateDemoPlayer(DemoPlayerInfo info)
    {
        UEDemoPlayer old;
        if (mPlayers.TryGetValue(info.pid, out old))
        {
            mPlayers.Remove(info.pid);
            old.Release();
        }
        UEDemoPlayer player = new UEDemoPlayer(null);
        mPlayers.Add(info.pid, player);
        player.Init(info);
        return player;
    }

    // A preview a dialog no longer shows: kept hidden under the root
    public void SetChild(UEDemoPlayer player)
    {
        if (player != null && player.ObjTransform != null)
        {
            player.ObjTransform.parent = mRoot.transform;
        }
    }

    private bool IsHostPreview(long id)
    {
        return id == (long)UEDemoPlayerDef.DEMOPLAYER_ID.HOST_VIEW || id == (long)UEDemoPlayerDef.DEMOPLAYER_ID.HOST_ONLOOKER;
    }

    public void Tick(uint delTime)
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        mTickList.Clear();
        mTickList.AddRange(mPlayers.Values);
        for (int i = 0; i < mTickList.Count; i++)
        {
            UEDemoPlayer player = mTickList[i];
            if (host != null && IsHostPreview(player.CID))
            {
                if (HostSkinDirty)
                {
                    player.SetNewSkin(host.SkinID);
                }
                if (HostEquipDirty)
                {
                    player.UpdateEquipment(host.Equips, host.ServerEffectLvl);
                }
            }
            player.Tick(delTime);
        }
        HostSkinDirty = false;
        HostEquipDirty = false;
    }

    public void Release()
    {
        foreach (UEDemoPlayer player in mPlayers.Values)
        {
            player.Release();
        }
        mPlayers.Clear();
    }
}
