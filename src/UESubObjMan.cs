/*
 * Keeps the sub-objects in sight keyed by id, ticks every one of them each frame, and releases
 * them all when the world is left.
 */
using System.Collections.Generic;

/// <summary>
/// The sub-objects in sight, by sub-object id.
/// </summary>
public class UESubObjMan : UEManager
{
    private Dictionary<long, UESubObj> mSubObjDict = new Dictionary<long, UESubObj>();
    private List<UESubObj> mTickList = new List<UESubObj>();

    public UESubObjMan(UEWorld world)
        : base(world)
    {
        idManger = MAN_TYPE.MAN_SUBOBJ;
    }

    public UESubObj GetSubObj(long sid, uint bornStamp = 0)
    {
        UESubObj obj;
        if (!mSubObjDict.TryGetValue(sid, out obj))
        {
            return null;
        }
        // A nonzero bornStamp gives null for an object whose BornStamp is later; for example,
        // stamp 100 against BornStamp 120 gives null. A stamp of 0 skips the check.
        if (bornStamp != 0 && obj.BornStamp > bornStamp)
        {
            return null;
        }
        return obj;
    }

    public override void Tick(uint deltime)
    {
        // Ticking a snapshot list lets an object's Tick add or remove dictionary entries without
        // breaking the loop. An entry added during the loop is first ticked on the next call.
        mTickList.Clear();
        mTickList.AddRange(mSubObjDict.Values);
        for (int i = 0; i < mTickList.Count; i++)
        {
            mTickList[i].Tick(deltime);
        }
    }

    public override bool OnLeaveWorld()
    {
        foreach (UESubObj obj in mSubObjDict.Values)
        {
            obj.Release();
        }
        mSubObjDict.Clear();
        return base.OnLeaveWorld();
    }
}
