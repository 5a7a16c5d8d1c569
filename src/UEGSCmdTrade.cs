/*
 * Applies money changes reported by the game server to the host's treasury. A pickup adds the
 * amount; spending subtracts the cost and also posts it as a local chat line.
 */
using UnityEngine;

public class UEGSCmdTrade
{
    // 拾取金钱ret
    public static int On_GSCmd_PICKUP_MONEY(UEGSCmd gsCmd)
    {
		UEGSS2CPickupMoney cmd = gsCmd as UEGSS2CPickupMoney;

		UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
		if (hostTreasure != null)
		{
			hostTreasure.MoneyDeal(cmd.amount);
		}
		return 0;
    }

	// 花费金钱ret
	public static int On_GSCmd_SPEND_MONEY(UEGSCmd gsCmd)
	{
		UEGSS2CSpendMoney cmd = gsCmd as UEGSS2CSpendMoney;

		UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
		if (hostTreasure != null)
		{
			// The same MoneyDeal used for pickups receives the negated cost, so spending 50
			// becomes -50.
			hostTreasure.MoneyDeal(-cmd.cost);
		}

		string strDetail = "Spend Money: " + cmd.cost.ToString();
		// The chat line is posted even when no treasury exists.
		UEGlobal.AddChatMessage(strDetail, UENetDef.ChatChannel.LOCAL, -1, null, 0, 0, null, -1, 0);
		return 0;
	}

    // 注册
    public static void RegistGSCmdTrade(UEGSCmdHandler handler)
    {
        if (handler == null)
        {
            return;
        }
        handler.RegisterCmdHandler((int)UENetDef.GS_CMD.PICKUP_MONEY, On_GSCmd_PICKUP_MONEY);
		handler.RegisterCmdHandler((int)UENetDef.GS_CMD.SPEND_MONEY, On_GSCmd_SPEND_MONEY);
    }
}
