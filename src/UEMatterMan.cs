using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The matters in sight (mines, drops, money, dynamic objects), by matter id. Matters that have
/// faded out (ShouldRemove) are released on the next tick.
/// </summary>
public class UEMatterMan : UEMatterMineMan
{
    private List<UEMatter> mTickList = new List<UEMatter>();

    public UEMatterMan(UEWorld world)
        : base(world)
    {
        idManger = MAN_TYPE.MAN_MATTER;
    }

    public Dictionary<long, UEMatter> GetMatterDict()
    {
        return mMatterDict;
    }

    // A matter coming into sight, made by its kind (InfoMatter.type)
    public UEMatter MatterEnter(InfoMatter info)
    {
        UEMatter matter;
        if (mMatterDict.TryGetValue(info.mid, out matter))
        {
            return matter;
        }
        if (info.type == 0)
            matter = new UEMatterMine(this);
        else if (info.type == 1)
            matter = new UEMatterDynObj(this);
        else if (info.type == 16)
            matter = new UEMatterMoney(this);
        else
            matter = new UEMatterItem(this);
        matter.BornStamp = masterWorld != null ? masterWorld.GetBornStamp() : 0;
        if (!matter.Init(info))
        {
            BelraVex.UELogMan.LogError("matter init failed: " + info.mid);
        }
        mMatterDict.Add(info.mid, matter);
        return matter;
    }

    // A matter going out of sight: it disappears and is released on the next tick
    public void MatterLeave(long mid)
    {
        UEMatter matter;
        if (mMatterDict.TryGetValue(mid, out matter))
        {
            matter.Disappear();
        }
    }

    public UEMatter GetMatter(long mid, uint bornStamp = 0)
    {
        UEMatter matter;
        if (!mMatterDict.TryGetValue(mid, out matter))
        {
            return null;
        }
        if (bornStamp != 0 && matter.BornStamp > bornStamp)
        {
            return null;
        }
        return matter;
    }

    // The mine of template tid nearest to the host; gatherable asks for one the host can gather
    public UEMatterMine FindNearestMine(uint tid, bool gatherable)
    {
        UEMatterMine ret = null;
        float minDist = float.MaxValue;
        foreach (UEMatter matter in mMatterDict.Values)
        {
            UEMatterMine mine = matter as UEMatterMine;
            if (mine == null || mine.TID != tid || mine.ShouldRemove)
                continue;
            if (gatherable && mine.GatherCheck(false, uint.MaxValue) != UEMatter.GATHER_CHECK.CHECK_OK)
                continue;
            if (mine.DistToHost < minDist)
            {
                minDist = mine.DistToHost;
                ret = mine;
            }
        }
        return ret;
    }

    public override void Tick(uint deltime)
    {
        mTickList.Clear();
        mTickList.AddRange(mMatterDict.Values);
        for (int i = 0; i < mTickList.Count; i++)
        {
            UEMatter matter = mTickList[i];
            if (matter.ShouldRemove)
            {
                mMatterDict.Remove(matter.MID);
                matter.Release();
            }
            else
            {
                matter.Tick(deltime);
            }
        }
    }

    public override bool RayTrace(BelraVex.UERayTrace pTraceInfo)
    {
        bool ret = false;
        foreach (UEMatter matter in mMatterDict.Values)
        {
            if (matter.Visible && matter.RayTrace(pTraceInfo))
            {
                ret = true;
            }
        }
        return ret;
    }

    public override bool OnLeaveWorld()
    {
        foreach (UEMatter matter in mMatterDict.Values)
        {
            matter.Release();
        }
        mMatterDict.Clear();
        return base.OnLeaveWorld();
    }
}
