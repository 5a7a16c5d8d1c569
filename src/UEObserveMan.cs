using UnityEngine;

/// <summary>
/// The player being observed: who (set by the dialog that asked), and the two answers the
/// server sends in either order, the extended properties (UEGSS2CPlayerExtProp) and the
/// appearance (UEGSS2CPlayerInfoForObserve). The observe dialog opens when both are in.
/// </summary>
public class UEObserveMan
{
    static UEObserveMan msInstance = null;

    long mObservePlayerId = 0;
    bool mHasExtProp = false;
    bool mHasDemoInfo = false;

    public string Name { get; set; }
    public UEHostDef.HostProp ExtProp { get; private set; }
    public int MaxHP { get; private set; }
    public UEGSS2CPlayerInfo.Info DemoInfo { get; private set; }

    public static UEObserveMan Get()
    {
        if (msInstance == null)
        {
            msInstance = new UEObserveMan();
        }
        return msInstance;
    }

    // A new player to observe: what was kept of the last one goes.
    public long ObservePlayerId
    {
        get { return mObservePlayerId; }
        set
        {
            mObservePlayerId = value;
            mHasExtProp = false;
            mHasDemoInfo = false;
            ExtProp = null;
            DemoInfo = null;
            MaxHP = 0;
        }
    }

    public void setExtPropInfo(UEGSS2CPlayerExtProp cmd)
    {
        if (cmd == null || cmd.roleid != mObservePlayerId)
        {
            return;
        }
        ExtProp = new UEHostDef.HostProp();
        UEHostPlayer.SetExtProp(ExtProp, cmd.prop);
        MaxHP = cmd.prop.maxHp;
        mHasExtProp = true;
    }

    public void setDemoPlayerInfo(UEGSS2CPlayerInfoForObserve cmd)
    {
        if (cmd == null || cmd.roleid != mObservePlayerId)
        {
            return;
        }
        DemoInfo = cmd.info;
        mHasDemoInfo = true;
    }

    public bool is_getAllInfo()
    {
        return mHasExtProp && mHasDemoInfo;
    }
}
