/*
 * Keeps every NPC in sight in one dictionary keyed by NPC id, creating or updating an entry when
 * the server reports an NPC entering and releasing it when it leaves. The same dictionary serves
 * lookups by id or by template id, the nearest-NPC search, per-frame ticking and ray picking.
 * Leaving the world releases every entry and empties the dictionary, so ids held elsewhere no
 * longer resolve afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The NPCs and monsters in sight, by NPC id.
/// </summary>
public class UENPCMan : UEManager
{
    /// <summary>
    /// The single owner of NPC instances; an NPC leaves this dictionary and is released in the same
    /// step.
    /// </summary>
    private Dictionary<long, UENPC> mNPCDict = new Dictionary<long, UENPC>();
    /// <summary>
    /// Reused every tick to hold a snapshot of the dictionary values, so no new list is allocated
    /// per frame.
    /// </summary>
    private List<UENPC> mTickList = new List<UENPC>();

    public UENPCMan(UEWorld world)
        : base(world)
    {
        idManger = MAN_TYPE.MAN_NPC;
    }

    public Dictionary<long, UENPC> GetNpcDict()
    {
        return mNPCDict;
    }

    // An NPC coming into sight: created, or placed again when already known
    public UENPC NPCEnter(UEGSS2CNPCEnter info)
    {
        UENPC npc;
        // Identity fields are set only when the id is new; a repeated enter for a known id keeps
        // its first birth stamp, template id and object name and only refreshes the state below.
        if (!mNPCDict.TryGetValue(info.nid, out npc))
        {
            npc = new UENPC(this);
            npc.NID = info.nid;
            npc.BornStamp = masterWorld != null ? masterWorld.GetBornStamp() : 0;
            npc.TID = info.tid;
            npc.ObjTransform.gameObject.name = "NPC_" + info.nid;
            mNPCDict.Add(info.nid, npc);
        }
        // Position, server position, direction, HP, camp and level are refreshed on every enter,
        // whether the NPC is new or already known.
        npc.SetPos(info.pos);
        npc.SetServerPos(info.pos);
        npc.SetDir(BelraVex.UEMathUtil.DecompressDirH(info.dir));
        npc.CurHP = info.hp;
        npc.MaxHP = info.max_hp;
        npc.CampMask = info.faction;
        npc.Level = info.level;
        return npc;
    }

    // An NPC going out of sight: released and forgotten
    public void NPCLeave(long nid)
    {
        UENPC npc;
        if (mNPCDict.TryGetValue(nid, out npc))
        {
            // Removed before Release, so a lookup made while Release runs no longer finds the NPC.
            mNPCDict.Remove(nid);
            npc.Release();
        }
    }

    public UENPC GetNPC(long nid, uint bornStamp = 0, bool onlyAlive = false)
    {
        UENPC npc;
        if (!mNPCDict.TryGetValue(nid, out npc))
        {
            return null;
        }
        // A nonzero bornStamp rejects NPCs born after it: an NPC with BornStamp 12 asked for with
        // bornStamp 10 gives null, while 12 or 0 returns it.
        if ((bornStamp != 0 && npc.BornStamp > bornStamp) || (onlyAlive && npc.IsDead()))
        {
            return null;
        }
        return npc;
    }

    // Any known NPC, whatever its state
    public UENPC SeekOutNPC(long nid)
    {
        UENPC npc;
        mNPCDict.TryGetValue(nid, out npc);
        return npc;
    }

    public UEObject GetNPCByTid(uint tid)
    {
        // Looking up by template wraps the id in a one-item list and passes every flag as false,
        // so the nearest NPC of that template is returned even when it is dead or off screen.
        List<uint> tids = new List<uint>();
        tids.Add(tid);
        return FindNearestNPC(tids, false, false, false, false);
    }

    // The NPC of one of tids nearest to the host; the flags leave out dead, unselectable,
    // unseen and unattackable NPCs
    public UENPC FindNearestNPC(List<uint> tids, bool onlyAlive, bool onlySelectable, bool onlyInView, bool onlyAttackable)
    {
        UENPC ret = null;
        float minDist = float.MaxValue;
        foreach (UENPC npc in mNPCDict.Values)
        {
            // A null tids list lets every template through.
            if (tids != null && !tids.Contains(npc.TID))
                continue;
            if ((onlyAlive && npc.IsDead()) || (onlySelectable && !npc.CanSelect()) ||
                (onlyInView && !npc.IsInViewFrustum()) || (onlyAttackable && !npc.CanBeAttacked()))
                continue;
            // DistToHost is whatever the NPC's last CalculateDist stored; the strict comparison
            // keeps the first of equal distances, and an empty dictionary returns null.
            if (npc.DistToHost < minDist)
            {
                minDist = npc.DistToHost;
                ret = npc;
            }
        }
        return ret;
    }

    public override void Tick(uint deltime)
    {
        // Ticking a snapshot lets an NPC's Tick enter or leave NPCs, since changing a Dictionary
        // while enumerating it throws.
        mTickList.Clear();
        mTickList.AddRange(mNPCDict.Values);
        for (int i = 0; i < mTickList.Count; i++)
        {
            mTickList[i].Tick(deltime);
        }
    }

    public override bool RayTrace(BelraVex.UERayTrace pTraceInfo)
    {
        bool ret = false;
        // Every visible NPC is traced without stopping at the first hit, so the trace can keep the
        // nearest one; ret is true if any NPC hit.
        foreach (UENPC npc in mNPCDict.Values)
        {
            if (npc.Visible && npc.RayTrace(pTraceInfo))
            {
                ret = true;
            }
        }
        return ret;
    }

    public override bool OnLeaveWorld()
    {
        foreach (UENPC npc in mNPCDict.Values)
        {
            npc.Release();
        }
        mNPCDict.Clear();
        return base.OnLeaveWorld();
    }
}
