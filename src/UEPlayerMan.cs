/*
 * Keeps every other player in sight in one dictionary by character id; the host is never stored
 * there. Players are created or refreshed on enter and released on leave. GetPlayer checks the
 * host's id first and only then falls back to the dictionary, so callers can resolve any player id
 * in one call. The same dictionary drives ticking, ray picking and the search for a dying friend
 * within reach, and leaving the world releases every entry.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The other players in sight, by character id. Lookups of the host's id give the host player.
/// </summary>
public class UEPlayerMan : UEManager
{
    private Dictionary<long, UEElsePlayer> mPlayerDict = new Dictionary<long, UEElsePlayer>();
    private List<UEElsePlayer> mTickList = new List<UEElsePlayer>();

    public UEPlayerMan(UEWorld world)
        : base(world)
    {
        idManger = MAN_TYPE.MAN_PLAYER;
    }

    public Dictionary<long, UEElsePlayer> GetPlayerDict()
    {
        return mPlayerDict;
    }

    // The players on this map
    public Dictionary<long, UEElsePlayer> GetMapPlayer()
    {
        // Returns the same dictionary as GetPlayerDict.
        return mPlayerDict;
    }

    // A player coming into sight: created, or refreshed when already known
    public UEElsePlayer ElsePlayerEnter(UEGSS2CPlayerInfo.Info info, bool bornInSight)
    {
        // The host's own id is never stored, so an enter for it returns null.
        if (info == null || info.cid == UEGlobal.GetHostPlayerID())
        {
            return null;
        }
        UEElsePlayer player;
        if (!mPlayerDict.TryGetValue(info.cid, out player))
        {
            player = new UEElsePlayer(this);
            player.BornStamp = masterWorld != null ? masterWorld.GetBornStamp() : 0;
            // Added before Init, so a player whose Init fails stays in the dictionary and is still
            // returned; the failure is only logged.
            mPlayerDict.Add(info.cid, player);
            if (!player.Init(info, bornInSight))
            {
                BelraVex.UELogMan.LogError("else player init failed: " + info.cid);
            }
        }
        else
        {
            // A known player gets its level, info state and server position refreshed, and the new
            // position is passed to SetDestPos with a time of 100 instead of being set outright.
            player.Level = info.level;
            player.SetInfoState(info.infoState);
            player.SetServerPos(info.pos);
            player.SetDestPos(info.pos, 100);
        }
        return player;
    }

    // A player going out of sight: released and forgotten
    public void ElsePlayerLeave(long cid)
    {
        UEElsePlayer player;
        if (mPlayerDict.TryGetValue(cid, out player))
        {
            mPlayerDict.Remove(cid);
            player.Release();
        }
    }

    public UEPlayer GetPlayer(long cid, uint bornStamp = 0, bool onlyAlive = false)
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null && host.CID == cid)
        {
            // The host ignores bornStamp; only the onlyAlive test applies to it.
            return (onlyAlive && host.IsDead()) ? null : host;
        }
        return GetElsePlayer(cid, bornStamp, onlyAlive);
    }

    public UEElsePlayer GetElsePlayer(long cid, uint bornStamp = 0, bool onlyAlive = false)
    {
        UEElsePlayer player;
        if (!mPlayerDict.TryGetValue(cid, out player))
        {
            return null;
        }
        // Same rule as for NPCs: a player with BornStamp 12 asked for with bornStamp 10 gives
        // null, while 12 or 0 returns it.
        if ((bornStamp != 0 && player.BornStamp > bornStamp) || (onlyAlive && player.IsDead()))
        {
            return null;
        }
        return player;
    }

    // Any known player, whatever its state
    public UEElsePlayer SeekOutElsePlayer(long cid)
    {
        UEElsePlayer player;
        mPlayerDict.TryGetValue(cid, out player);
        return player;
    }

    // The nearest dying player within reach who isn't an enemy of the host
    public UEElsePlayer GetCanCureFriendPlayer()
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host == null)
        {
            return null;
        }
        UEElsePlayer ret = null;
        // Starting at 3 makes 3 the reach, in the units of DistToHost; within it the nearest wins,
        // and with <= a later player at an equal distance replaces an earlier one.
        float minDist = 3.0f;
        foreach (UEElsePlayer player in mPlayerDict.Values)
        {
            // Any bit shared between the player's camp mask and the host's enemy mask makes the
            // player an enemy, and enemies are skipped.
            if (player.IsDying() && (player.CampMask & host.EnemyCampMask) == 0 && player.DistToHost <= minDist)
            {
                minDist = player.DistToHost;
                ret = player;
            }
        }
        return ret;
    }

    public override void Tick(uint deltime)
    {
        mTickList.Clear();
        // Ticks a snapshot so a player's Tick can add or remove entries without breaking
        // enumeration.
        mTickList.AddRange(mPlayerDict.Values);
        for (int i = 0; i < mTickList.Count; i++)
        {
            mTickList[i].Tick(deltime);
        }
    }

    public override bool RayTrace(BelraVex.UERayTrace pTraceInfo)
    {
        bool ret = false;
        foreach (UEElsePlayer player in mPlayerDict.Values)
        {
            // Every visible player is traced without stopping at the first hit, so the trace can
            // keep the nearest one.
            if (player.Visible && player.RayTrace(pTraceInfo))
            {
                ret = true;
            }
        }
        return ret;
    }

    public override bool OnLeaveWorld()
    {
        foreach (UEElsePlayer player in mPlayerDict.Values)
        {
            // Each player is released before the dictionary is cleared, so no entry is dropped
            // while still holding its GameObject.
            player.Release();
        }
        mPlayerDict.Clear();
        return base.OnLeaveWorld();
    }
}
