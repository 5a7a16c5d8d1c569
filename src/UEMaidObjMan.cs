using System;
using System.Collections.Generic;
using UnityEngine;
using BelraVex;

/// <summary>
/// The maids standing in the current house: created when activated (at the house's maid spot),
/// ticked, made to greet the visitor, and dropped on leaving the house. Also makes the preview
/// maids of the maid dialog, which it doesn't keep.
/// </summary>
public class UEMaidObjMan : UEManager
{
    private Dictionary<int, UEMaid> mMaids = new Dictionary<int, UEMaid>();

    public UEMaidObjMan(UEWorld world)
        : base(world)
    {
        this.idManger = (int)MAN.AT_HOME_MAID;
    }

    public UEMaid GetMaid(int mid)
    {
        UEMaid maid;
        mMaids.TryGetValue(mid, out maid);
        return maid;
    }

    /// <summary>
    /// Shows an activated maid at the house's maid spot; a maid of the same index is replaced.
    /// </summary>
    public void ActiveNewMaid(MaidInfo info)
    {
        if (info == null)
        {
            return;
        }
        UEMaid old = GetMaid(info.Mid);
        if (old != null)
        {
            old.Release();
            mMaids.Remove(info.Mid);
        }
        UEMaid maid = new UEMaid();
        if (!maid.Init(info))
        {
            maid.Release();
            return;
        }
        UEHomeLandMan home = UEGlobal.GetHomelandMan();
        UEHomeInstanceConf.HouseInfo hi = home != null ? home.GetCurrentHouseXML() : null;
        if (hi != null)
        {
            maid.SetPos(hi.MaidPosXYZ);
            if (hi.MaidDir.sqrMagnitude > 0.0001f)
            {
                maid.SetDir(hi.MaidDir, Vector3.up);
            }
        }
        mMaids.Add(info.Mid, maid);
    }

    // A maid for a preview, not kept here: its owner releases it
    public UEMaid CreateDemoMaid(MaidInfo info)
    {
        if (info == null)
        {
            return null;
        }
        UEMaid maid = new UEMaid();
        if (!maid.Init(info))
        {
            maid.Release();
            return null;
        }
        return maid;
    }

    public bool IsAllMaidEntityInit()
    {
        foreach (KeyValuePair<int, UEMaid> kv in mMaids)
        {
            if (!kv.Value.IsResReady(UEMODEL_TYPE.ENTITY))
            {
                return false;
            }
        }
        return true;
    }

    // Each maid greets the host, with the actions for its gender
    public void AllMaidWelcom()
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        bool forMan = host == null || host.Gender == 0;
        foreach (KeyValuePair<int, UEMaid> kv in mMaids)
        {
            kv.Value.PlayMaidAction(Action_Type.Welcom, forMan);
        }
    }

    public override void Tick(uint deltime)
    {
        foreach (KeyValuePair<int, UEMaid> kv in mMaids)
        {
            kv.Value.Tick(deltime);
        }
        base.Tick(deltime);
    }

    public override bool OnLeaveWorld()
    {
        foreach (KeyValuePair<int, UEMaid> kv in mMaids)
        {
            kv.Value.Release();
        }
        mMaids.Clear();
        return base.OnLeaveWorld();
    }
}
