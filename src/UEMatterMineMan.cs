using System.Collections.Generic;

/// <summary>
/// The mine side of the matter manager: finds the mines the host can gather.
/// </summary>
public class UEMatterMineMan : UEManager
{
    protected Dictionary<long, UEMatter> mMatterDict = new Dictionary<long, UEMatter>();

    public UEMatterMineMan(UEWorld world)
        : base(world)
    {
    }

    // The nearest mine whose gather check (under checkmask) passes
    public UEMatterMine FindNearestGatherableMine(bool keeping, uint checkmask)
    {
        UEMatterMine ret = null;
        float minDist = float.MaxValue;
        foreach (UEMatter matter in mMatterDict.Values)
        {
            UEMatterMine mine = matter as UEMatterMine;
            if (mine == null || mine.ShouldRemove)
                continue;
            if (mine.GatherCheck(keeping, checkmask) != UEMatter.GATHER_CHECK.CHECK_OK)
                continue;
            if (mine.DistToHost < minDist)
            {
                minDist = mine.DistToHost;
                ret = mine;
            }
        }
        return ret;
    }
}
