/*
 * Static welfare helpers. Three of them turn the server-open, role-creation and server-merge
 * timestamps into server-time DateTimes. The rest decide whether the welfare package dialog pops
 * at login, combining the in-memory once-per-login flag with the saved choice. The saved choice is
 * reset to always pop once the server day changes.
 */
using System;
using GNET;
using UEngine;
using UEngine.Win.UI;

public class UEWelfareUtil
{
    public static DateTime GetServerOpenDateTime()
    {
        // Each date getter returns default(DateTime) when the game or the role info is missing.
        DateTime result = default(DateTime);
        if (UEGlobal.GetGame() != null)
        {
            result = UEGlobal.GetGame().GetServDateTime(UEGlobal.GetGame().GetServOpenStampTime());
        }
        return result;
    }

    public static DateTime GetRoleCreateDateTime()
    {
        DateTime result = default(DateTime);
        GNET.Rpcdata.NetRoleInfo roleInfo = UELogin.Get().GetRoleInfo(UEGlobal.GetHostPlayerID());
        if (roleInfo != null && UEGlobal.GetGame() != null)
        {
            result = UEGlobal.GetGame().GetServDateTime(roleInfo.create_time);
        }
        return result;
    }

    public static DateTime GetServerMerageDateTime()
    {
        DateTime result = default(DateTime);
        if (UEGlobal.GetGame() != null)
        {
            result = UEGlobal.GetGame().GetServDateTime(UEGlobal.GetGame().GetServerMerageStampTime());
        }
        return result;
    }

    public static bool IsNeedPopWelfarePackage
    {
        get
        {
            // The getter needs the welfare manager to exist. The setter saves the choice with the
            // current server time, not the per-login flag.
            return !UEGlobal.GetWelfareMan().IsPoppedWelPackThisLogin && UEWelfareUtil.IsAlwaysPopWelfarePackage();
        }
        set
        {
            if (UEGlobal.GetWelfareMan() != null)
            {
                UEGlobal.GetWelfareMan().SetPopWelfarePackage(value);
            }
        }
    }

    /// <summary>
    /// If the last saved choice is not from the same day as now, the choice is reset to always pop
    /// and true is returned. On the same day the saved choice decides. This call can write and save
    /// the config.
    /// </summary>
    public static bool IsAlwaysPopWelfarePackage()
    {
        if (UEGlobal.GetWelfareMan() == null || UEGlobal.GetGame() == null)
        {
            return false;
        }
        int num;
        bool result = UEGlobal.GetWelfareMan().IsPopWelfarePackage(out num);
        int curServStampTime = UEGlobal.GetGame().GetCurServStampTime();
        bool flag = UETimeUtil.InSameDay(num, curServStampTime, true);
        if (!flag)
        {
            UEGlobal.GetWelfareMan().SetPopWelfarePackage(true);
        }
        return !flag || result;
    }

    /// <summary>
    /// Pops at most once per login. It needs the pop flag, a non-empty package, the host outside an
    /// instance, and a level at or above the configured minimum. It then saves the configured
    /// default choice, stamped now, before opening the dialog.
    /// </summary>
    public static void PopDlgWelfarePackage()
    {
        if (!UEWelfareUtil.IsNeedPopWelfarePackage)
        {
            return;
        }
        if (!UEGlobal.GetWelfareMan().IsValidWelfarePackage())
        {
            return;
        }
        UEClientSpecialConf clientSpecialConf = UEGlobal.GetClientSpecialConf();
        if (UEPlayerUtil.IsHostInInstance() || clientSpecialConf == null || UEGlobal.GetHostPlayerLevel() < clientSpecialConf.NeedMinimumLevelPopWelPack)
        {
            return;
        }
        bool isDefaultAlwaysPopWelPack = clientSpecialConf.IsDefaultAlwaysPopWelPack;
        UEGlobal.GetWelfareMan().SetPopWelfarePackage(isDefaultAlwaysPopWelPack);
        UEGlobal.GetUIMan().OpenDialog<DlgWelfarePackage>(false);
        UEGlobal.GetWelfareMan().IsPoppedWelPackThisLogin = true;
    }
}
