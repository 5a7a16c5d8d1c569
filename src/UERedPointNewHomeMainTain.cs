using UnityEngine;

/// <summary>
/// A warning point for home maintenance. It derives from the plain base, not the flag-driven one,
/// so it is computed from the host's house info rather than set through ShowRedPoint. It goes on
/// the host player dialog's _prof button and the host dialog's HomeLand tab.
/// </summary>
public class UERedPointNewHomeMainTain : UERedPointBase
{
    public UERedPointNewHomeMainTain()
    {
    }

    public override bool CanShow()
    {
        UEHomeLandMan HomelandMan = UEGlobal.GetHomelandMan();
        if (HomelandMan != null)
        {
            UEHomeLandMan.HostHouseInfo HostInfo = HomelandMan.GetHostHomeInfo();
            if (HostInfo != null)
            {
                // Only maintainstate 1 or 2 shows the point; any other value, or missing homeland
                // data, hides it.
                if (HostInfo.maintainstate == 2 ||
                    HostInfo.maintainstate == 1)
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        return false;
    }

    protected override void SetRedPointBtns()
    {
        DlgHostPlayer dlg = UEGlobal.GetUIMan().GetDialog<DlgHostPlayer>();
        if (dlg != null)
        {
            AddBtn(dlg._prof);
        }
        DlgHostMain hostMain = UEGlobal.GetUIMan().GetDialog<DlgHostMain>();
        if (hostMain != null)
        {
            AddBtn(hostMain._tabView.GetCell((int)DlgHostMain.HostTabType.HomeLand));
        }
    }

    public override DlgButton.RedPointType GetRedPointType()
    {
        return DlgButton.RedPointType.Warning;
    }
}
