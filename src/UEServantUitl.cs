using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Servant formulas and checks shared by the servant dialogs and red points.
/// </summary>
public class UEServantUitl
{
    /// <summary>
    /// A servant attribute: the base plus the growth of each level after the first, the growth
    /// scaled by the refine rate factor, all times the star coefficient (SERVANT_COMMNON_CONFIG).
    /// </summary>
    public static int GetServantItemProp(int init, float rateFactor, float grow, int level, int star)
    {
        return GetServantItemProp(init, rateFactor, grow, level, star, UEDataUtil.GetServantCommonConfig());
    }

    // the same with the common config given (the game server stand-in reads its own)
    public static int GetServantItemProp(int init, float rateFactor, float grow, int level, int star, SERVANT_COMMNON_CONFIG conf)
    {
        float value = init + grow * rateFactor * Mathf.Max(level - 1, 0);
        return (int)(value * GetStarCoefficient(star, conf));
    }

    // 1 when the star has no coefficient
    static float GetStarCoefficient(int star, SERVANT_COMMNON_CONFIG conf)
    {
        if (conf == null || star < 1 || star > conf.star_conf.Length || conf.star_conf[star - 1].coefficient <= 0)
        {
            return 1.0f;
        }
        return conf.star_conf[star - 1].coefficient;
    }

    /// <summary>
    /// The highest refine rate factor (SERVANT_REFINE_CONFIG.quality_factor); 1 without the config.
    /// </summary>
    public static float MaxRateFactor()
    {
        SERVANT_REFINE_CONFIG conf = UEDataUtil.GetServantRefineConfig();
        float max = 1.0f;
        for (int i = 0; conf != null && i < conf.quality_factor.Length; i++)
        {
            max = Mathf.Max(max, conf.quality_factor[i]);
        }
        return max;
    }

    // A servant of the collection can be activated with the stones in the bag
    public static bool CheckCanActiveServant()
    {
        UEHostServant hostServant = UEGlobal.GetHostServant();
        UEHostPackSet packSet = UEGlobal.GetHostPackSet();
        if (hostServant == null || packSet == null)
        {
            return false;
        }
        List<UEHostServant.ServantItem> all = hostServant.LstServantItem;
        for (int i = 0; i < all.Count; i++)
        {
            if (!all[i].IsActive && all[i].BaseConf != null && all[i].BaseConf.stone_id > 0
                && packSet.GetItemNum(all[i].BaseConf.stone_id) >= GetActiveStoneNum(all[i].BaseConf))
            {
                return true;
            }
        }
        return false;
    }

    // Stones that activating asks: the cost of its first star
    public static int GetActiveStoneNum(SERVANT_CONFIG conf)
    {
        SERVANT_COMMNON_CONFIG common = UEDataUtil.GetServantCommonConfig();
        if (common == null || conf.init_star < 1 || conf.init_star > common.star_conf.Length)
        {
            return 1;
        }
        return Mathf.Max(common.star_conf[conf.init_star - 1].cost_stone_num, 1);
    }

    // Some owned servant can rise a star
    public static bool CheckCanUpgradeServant()
    {
        UEHostServant hostServant = UEGlobal.GetHostServant();
        if (hostServant == null)
        {
            return false;
        }
        List<UEHostServant.ServantItem> owned = hostServant.GetActivedServants();
        for (int i = 0; i < owned.Count; i++)
        {
            if (owned[i].CanShowUpgradeRedPoint())
            {
                return true;
            }
        }
        return false;
    }
}
