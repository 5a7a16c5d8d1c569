using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Offerings at the league altars: for each altar, the offering the server gave the host (a
/// SACRIFICE_CONFIG: an item and its count), its help token, and whether it is offered or a
/// call for help was sent to the league. The data is asked for once the host is in a league, and
/// again each server day.
/// </summary>
public class UESacrificeMan
{
    public class AltarInfo
    {
        public int altarId;
        public int sacrificeId;
        public int token;               // lets league members help (UEC2SDlv.HelpSacrifice)
        public bool done;
        public bool helpReleased;
    }

    Dictionary<int, AltarInfo> mAltars = new Dictionary<int, AltarInfo>();
    int mRequestDay = -1;
    float mCheckTime = 0;

    public bool Init()
    {
        mAltars.Clear();
        mRequestDay = -1;
        return true;
    }

    public Dictionary<int, AltarInfo> GetAltars()
    {
        return mAltars;
    }

    // The server's record of one altar.
    public void SetAltarInfo(int altarId, int sacrificeId, int token, bool done)
    {
        AltarInfo info;
        if (!mAltars.TryGetValue(altarId, out info))
        {
            info = new AltarInfo();
            info.altarId = altarId;
            mAltars.Add(altarId, info);
        }
        if (info.sacrificeId != sacrificeId)
        {
            info.helpReleased = false;
        }
        info.sacrificeId = sacrificeId;
        info.token = token;
        info.done = done;
    }

    public static SACRIFICE_CONFIG GetSacrificeConfig(int sacrificeId)
    {
        DATA_TYPE dt;
        return UEGlobal.GetDataMan().GetData((uint)sacrificeId, ID_SPACE.ID_SPACE_CONFIG, out dt) as SACRIFICE_CONFIG;
    }

    // The host holds what the altar's offering asks.
    public bool HasSacrificeItems(int altarId)
    {
        AltarInfo info;
        if (!mAltars.TryGetValue(altarId, out info) || info.done)
        {
            return false;
        }
        SACRIFICE_CONFIG config = GetSacrificeConfig(info.sacrificeId);
        UEInventory pack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
        return config != null && pack != null && pack.GetItemTotalNum((uint)config.info.ItemId) >= config.info.ItemCount;
    }

    public void Sacrifice(int altarId)
    {
        if (!HasSacrificeItems(altarId))
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("SACRIFICE_ITEM_NOT_ENOUGH"), DlgTipMan.MessageType.ERROR);
            return;
        }
        UEGSC2SSacrifice cmd = new UEGSC2SSacrifice();
        cmd.altar_id = altarId;
        SendCmd(cmd);
    }

    // Asks the league for the offering's items, once per offering.
    public void ReleaseHelp(int altarId)
    {
        AltarInfo info;
        if (!mAltars.TryGetValue(altarId, out info) || info.done || info.helpReleased)
        {
            return;
        }
        UEGSC2SReleaseSacrificeHelpInfo cmd = new UEGSC2SReleaseSacrificeHelpInfo();
        cmd.altar_id = altarId;
        if (SendCmd(cmd))
        {
            info.helpReleased = true;
        }
    }

    static bool SendCmd(UEGSCmd cmd)
    {
        UESession session = UEGlobal.GetSession();
        return session != null && session.SendGameData(cmd);
    }

    public void Tick(float delTime)
    {
        mCheckTime += delTime;
        if (mCheckTime < 1.0f)
        {
            return;
        }
        mCheckTime = 0;
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host == null || host.GetLeague() == null)
        {
            return;
        }
        int day = UETimeUtil.GetServDay();
        if (day != mRequestDay)
        {
            mRequestDay = day;
            UEC2SCmd.GetSacrificeData();
        }
    }
}
