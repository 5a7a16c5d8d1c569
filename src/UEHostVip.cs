using UnityEngine;

/// <summary>
/// The host's VIP state as the server sends it (UEGSS2CVIPInfo): level, cash charged in all and
/// the VIP gifts bought (bit n for level n), with the exp bonuses of the VIP table.
/// </summary>
public class UEHostVip
{
    // Exp bonuses that a VIP level grants (columns of the VIP table).
    public enum EXP_RATIO
    {
        BOUNTY_EXP_RATIO,
        COMPENSATE_EXT_RATIO,
        FATIGUE_EXP_RATIO,
    }

    int mVipLevel = 0;
    int mCashAdd = 0;
    uint mVipGiftReceived = 0;

    public int VipLevel
    {
        get { return mVipLevel; }
    }

    public int CashAdd
    {
        get { return mCashAdd; }
    }

    public uint VipGiftReceived
    {
        get { return mVipGiftReceived; }
    }

    public void UpdateInfo(long vipLevel, long cashAdd, long vipGiftReceived)
    {
        mVipLevel = (int)vipLevel;
        mCashAdd = (int)cashAdd;
        mVipGiftReceived = (uint)vipGiftReceived;
    }

    // The bonus of a VIP level, 0 when the table or the level is missing.
    public static float GetExpRatio(EXP_RATIO type, int vipLevel)
    {
        VIP_CONFIG config = UEDataUtil.GetVipConfig();
        if (config == null || vipLevel < 0 || vipLevel >= config.level_conf.Length || config.level_conf[vipLevel] == null)
        {
            return 0;
        }
        VIP_CONFIG.VipData data = config.level_conf[vipLevel];
        switch (type)
        {
            case EXP_RATIO.BOUNTY_EXP_RATIO: return data.bounty_exp_ratio;
            case EXP_RATIO.COMPENSATE_EXT_RATIO: return data.compensate_ext_ratio;
            case EXP_RATIO.FATIGUE_EXP_RATIO: return data.fatigue_exp_ratio;
        }
        return 0;
    }

    public static bool IsMyVipHaveExpAddtion(EXP_RATIO type)
    {
        return GetExpRatio(type, UEGlobal.GetHostVipLevel()) > 0;
    }

    // The lowest VIP level with the bonus; 0 when none has it.
    public static int GetFirstExpHaveAddition(EXP_RATIO type)
    {
        VIP_CONFIG config = UEDataUtil.GetVipConfig();
        if (config == null)
        {
            return 0;
        }
        for (int i = 0; i < config.level_conf.Length; i++)
        {
            if (GetExpRatio(type, i) > 0)
            {
                return i;
            }
        }
        return 0;
    }

    // "+N%": the host's bonus, or the first level's one when the host has none.
    public static string GetShowExpString(EXP_RATIO type)
    {
        float ratio = GetExpRatio(type, UEGlobal.GetHostVipLevel());
        if (ratio <= 0)
        {
            ratio = GetExpRatio(type, GetFirstExpHaveAddition(type));
        }
        return "+" + Mathf.RoundToInt(ratio * 100) + "%";
    }

    public static string GetVipIconName(int vipLevel)
    {
        VIP_CONFIG config = UEDataUtil.GetVipConfig();
        if (config == null || vipLevel < 0 || vipLevel >= config.level_conf.Length || config.level_conf[vipLevel] == null)
        {
            return string.Empty;
        }
        return UIUtility.GetIconName((uint)config.level_conf[vipLevel].portrait_path);
    }
}
