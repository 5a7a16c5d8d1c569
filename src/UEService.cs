using UnityEngine;

/// <summary>
/// The host's service at an NPC: the talk ends when the NPC that serves is gone.
/// </summary>
public class UEService
{
    private long mServiceNPC = 0;

    public void Tick(uint deltime)
    {
        DlgFSDialog dlg = UEGlobal.GetUIMan().GetDialog<DlgFSDialog>();
        if (dlg == null || !dlg.IsShow())
        {
            mServiceNPC = 0;
            return;
        }
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (mServiceNPC == 0 && host != null && UENetDef.IsNPCID(host.GetSelTarget()))
        {
            mServiceNPC = host.GetSelTarget();
        }
        if (mServiceNPC != 0 && UEGlobal.GetNPC(mServiceNPC) == null)
        {
            mServiceNPC = 0;
            dlg.Close();
        }
    }
}
