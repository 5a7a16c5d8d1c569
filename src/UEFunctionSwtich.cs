using System;

/// <summary>
/// Switches that turn features of the client on or off.
/// </summary>
public class UEFunctionSwtich
{
    public enum FUNC_TYPE
    {
        FUNC_GSCMD_NO_STATE_CHECK,  // game commands go out before the game state is reached
        FUNC_CASHPAY_DOUBLECHECK,   // paying cash asks once more
        FUNC_CHAOS_WAR,
        FUNC_GIFT_CARD,
        FUNC_OPEN_VIP,
        FUNC_OPEN_CHARGE,
        FUNC_SIMPLIFY_SKEME_1,      // lighter models for other players
        FUNC_ACCOUNT_FRIEND,
        FUNC_BATTLE,
        FUNC_CLIENT_SERVICE,
        FUNC_SHOW_6YUAN_WELFARE,
        FUNC_COUNT,
    }

    private static UEFunctionSwtich s_Instance = null;

    private bool[] mSwitches = new bool[(int)FUNC_TYPE.FUNC_COUNT];

    public static UEFunctionSwtich Get()
    {
        if (s_Instance == null)
        {
            s_Instance = new UEFunctionSwtich();
        }
        return s_Instance;
    }

    // every feature is on except the debug and lighter-model switches
    public UEFunctionSwtich()
    {
        for (int i = 0; i < mSwitches.Length; i++)
        {
            mSwitches[i] = true;
        }
        mSwitches[(int)FUNC_TYPE.FUNC_GSCMD_NO_STATE_CHECK] = false;
        mSwitches[(int)FUNC_TYPE.FUNC_SIMPLIFY_SKEME_1] = false;
    }

    public bool CheckFuncSwitch(FUNC_TYPE type)
    {
        return mSwitches[(int)type];
    }
}
