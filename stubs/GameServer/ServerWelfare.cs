// Stand-in for the game server: the welfare activities' award state (UEGSCmdActivityAward answers it),
// computed from the role's login days, today's date, what it bought and the awards it has claimed, against the
// client's UIData/ActivityAwardTempl rows; the missed rewards bought back (UIData BuyBack) and the experience a role missed (EXP
// compensation), answered from the role's state and the client's records; and the activities whose state the
// delivery server keeps (level, fight value, VIP, one charge: GetChargeAwardInfo, answered with the stand-in's own
// GetChargeAwardInfo_Re 2050 from the role's level, fight power, VIP level and cash charged).
using System.Collections.Generic;
using BelraVex;
using GNET;
using GNET.Common;

public static class ServerWelfare
{
	public const ushort S2C_ACTIVITY_AWARD_INFO = (ushort)UEGsCmdType.GSC_ACTIVITY_AWARD_INFO;	// [i32 n]([u32 tid][u8 qualification][i32 value][i32 idx][i32 mask][i32 last_time]) x n [i32 0][u8 all]

	public const ushort C2S_ACCEPT_ACTIVITY_AWARD = 72;	// [u32 tid][i32 index_mask]
	public const ushort C2S_USE_GIFT_CARD = 80;			// [u32 size][u8 x size]
	public const ushort C2S_PAY_ACTIVITY_AWARD = UEGCMD.UEGCmdDef.C2SPayActivityAward;	// [u32 tid][i32 cond]
	public const ushort C2S_GAIN_COMPENSATE_EXP = 127;	// [u8 type: 0 free, 1 and 2 paid]
	public const ushort C2S_CLEAR_OPEN_SERVER_ACTIVITY = 166;
	public const ushort C2S_PAY_BUY_BACK_ACTIVITY = 159;	// [u32 tid: a UIData BuyBack row, 0 all]
	public const ushort C2S_CLEAR_BUY_BACK_ACTIVITY = 160;
	public const ushort S2C_BUY_BACK_ACTIVITY_INFO = (ushort)UEGsCmdType.GSC_BUY_BACK_ACTIVITY_INFO;	// [i32 n]([u32 tid][i32 times left]) x n
	public const ushort S2C_COMPENSATE_EXP_INFO = (ushort)gss2c.COMPENSATE_EXP_INFO;	// [i32 n]([u8 type][i32 days][i64 exp]) x n

	// SPECIAL_ID_CONFIG compensate_exp_item: what a tier of EXP compensation is paid with
	private const int COST_MONEY = 1;
	private const int COST_BIND_CASH = 2;	// bound cash first, then cash
	private const int COST_CASH = 3;
	private const uint VIP_CONFIG_ID = 1478;	// UEDataUtil's VIP table

	private static readonly System.Random sRandom = new System.Random();
	private static readonly System.DateTime sOpened = System.DateTime.UtcNow;	// when the server opened: its new server gifts count days from here

	public static bool OnCommand(GameServer server, ServerLink link, ushort id, OctetsStreamLE data)
	{
		switch (id)
		{
			case C2S_ACCEPT_ACTIVITY_AWARD:
				OnAcceptActivityAward(server, link, (int)data.unmarshal_uint(), data.unmarshal_int());
				return true;
			case C2S_USE_GIFT_CARD:
				OnUseGiftCard(server, link, data);
				return true;
			case C2S_PAY_ACTIVITY_AWARD:
				OnPayActivityAward(server, link, (int)data.unmarshal_uint(), data.unmarshal_int());
				return true;
			case C2S_CLEAR_OPEN_SERVER_ACTIVITY:
				link.Role.OpenServerCleared = true;
				server.SendGameData(link, ActivityAwardInfo(link.Role));
				return true;
			case C2S_PAY_BUY_BACK_ACTIVITY:
				OnPayBuyBack(server, link, data.unmarshal_uint());
				return true;
			case C2S_CLEAR_BUY_BACK_ACTIVITY:
				foreach (UIDataBuyBack row in new UIDataMan().GetDataList<UIDataBuyBack>(UIDataType.BuyBack))
				{
					link.Role.BuyBackTaken[row.id] = row.max_times;
				}
				server.SendGameData(link, BuyBackInfo(link.Role));
				return true;
			case C2S_GAIN_COMPENSATE_EXP:
				OnGainCompensateExp(server, link, data.unmarshal_byte());
				return true;
		}
		return false;
	}

	public static bool OnProtocol(GameServer server, ServerLink link, Protocol protocol)
	{
		if (!(protocol is GetChargeAwardInfo))
		{
			return false;
		}
		SendChargeAwardInfo(server, link);
		return true;
	}

	// the delivery server's activities, asked for on entering and sent again after a claim, a purchase, a level up or a
	// change of worn equipment (the fight power)
	public static void SendChargeAwardInfo(GameServer server, ServerLink link)
	{
		server.Send(link.Session, ChargeAwardInfo(link.Role));
	}

	public static void NewRole(ServerRole role, GameServerSettings settings)
	{
		role.CompensateDays = settings.CompensateDays;
		role.CompensateExp = settings.CompensateExp;
	}

	/// <summary>
	/// The experience missed, times the tier's ratio (SPECIAL_ID_CONFIG compensate_exp_info) and the VIP bonus, for the tier's
	/// effort and cost a day missed: the money or cash taken (the bag that changed), the experience given
	/// (RECEIVE_EXP with COMPENSATE_EXP, which spends the client's offer) and the offer cleared. No offer, an
	/// unknown tier or too little to pay: nothing taken or given, the offer sent as it was.
	/// </summary>
	private static void OnGainCompensateExp(GameServer server, ServerLink link, byte type)
	{
		ServerRole role = link.Role;
		SPECIAL_ID_CONFIG special = ServerItem.Record(ServerItem.SPECIAL_ID_CONFIG_ID, ID_SPACE.ID_SPACE_CONFIG) as SPECIAL_ID_CONFIG;
		if (special != null && role.CompensateDays > 0 && type < special.compensate_exp_info.Length)
		{
			SPECIAL_ID_CONFIG.ExpCompensate tier = special.compensate_exp_info[type];
			long cost = (long)tier.compensate_exp_item_num * role.CompensateDays;
			bool paid = false;
			if (tier.effort_value > 0)
			{
				// the stand-in keeps no effort (PLAYER_REPU_EFFORT_ALL is sent as 0): not paid
			}
			else if (tier.compensate_exp_item == 0)
			{
				paid = true;
			}
			else if (tier.compensate_exp_item == COST_MONEY && role.Money >= cost)
			{
				role.Money -= cost;
				paid = true;
			}
			else if (tier.compensate_exp_item == COST_BIND_CASH && role.BindCash + role.Cash >= cost)
			{
				ServerEcon.PayCash(role, cost);
				paid = true;
			}
			else if (tier.compensate_exp_item == COST_CASH && role.Cash >= cost)
			{
				role.Cash -= cost;
				paid = true;
			}
			if (paid)
			{
				// the role's VIP level adds its compensate_ext_ratio, as DlgExpCompensation shows it
				VIP_CONFIG vip = ServerItem.Record(VIP_CONFIG_ID, ID_SPACE.ID_SPACE_CONFIG) as VIP_CONFIG;
				float bonus = vip != null && role.VipLevel < vip.level_conf.Length ? vip.level_conf[role.VipLevel].compensate_ext_ratio : 0;
				int exp = (int)(role.CompensateExp * tier.compensate_exp_ratio * (1 + bonus));
				role.CompensateDays = 0;
				role.CompensateExp = 0;
				ServerItem.SendChanged(server, link);
				ServerHud.GiveExp(server, link, exp, (byte)UEGSS2CReceiveExp.ReasonType.COMPENSATE_EXP, 0, 0, 0);
			}
		}
		server.SendGameData(link, CompensateExpInfo(role));
	}

	// UEGSS2CCompensateExpInfo: the days and experience missed, none when there is nothing to make up
	private static OctetsStreamLE CompensateExpInfo(ServerRole role)
	{
		OctetsStreamLE os = ServerGameData.Command(S2C_COMPENSATE_EXP_INFO);
		os.marshal(role.CompensateDays > 0 ? 1 : 0);
		if (role.CompensateDays > 0)
		{
			os.marshal((byte)0);
			os.marshal(role.CompensateDays);
			os.marshal(role.CompensateExp);
		}
		return os;
	}

	/// <summary>
	/// The tiers of the mask are claimed when each is reached and not yet claimed and their gifts
	/// (UIData BatchAward rows) find room in the bag: the bag that changed, then the award state.
	/// Else nothing is given and the state is sent as it was.
	/// </summary>
	private static void OnAcceptActivityAward(GameServer server, ServerLink link, int tid, int mask)
	{
		ServerRole role = link.Role;
		UIDataActivityAwardTempl templ = new UIDataMan().GetData(UIDataType.ActivityAwardTempl, tid) as UIDataActivityAwardTempl;
		if (templ != null && mask != 0 && (mask & ~Claimable(role, templ)) == 0)
		{
			string[] awards = templ.award_content_id_list.Split(',');
			List<UIDataBatchAward> gifts = new List<UIDataBatchAward>();
			for (int i = 0; i < awards.Length; i++)
			{
				if ((mask & (1 << i)) != 0)
				{
					gifts.Add(new UIDataMan().GetData(UIDataType.BatchAward, int.Parse(awards[i])) as UIDataBatchAward);
				}
			}
			// a sign-in day before today is made up for the template's award_cond_param1 in cash
			int cost = (UEWelfare.WelfareCondition)templ.award_cond == UEWelfare.WelfareCondition.COND_SIGN_IN && mask != 1 << (SignInDay() - 1) ? templ.award_cond_param1 : 0;
			if (role.Cash >= cost && GiveGifts(role, gifts))
			{
				role.Cash -= cost;
				int claimed;
				role.WelfareClaimed.TryGetValue(tid, out claimed);
				role.WelfareClaimed[tid] = claimed | mask;
				ServerItem.SendChanged(server, link);
			}
		}
		SendAwardInfo(server, link, templ);
	}

	// the state of the template's side: the game server's (ACTIVITY_AWARD_INFO) or the delivery server's (GetChargeAwardInfo_Re)
	private static void SendAwardInfo(GameServer server, ServerLink link, UIDataActivityAwardTempl templ)
	{
		if (templ != null && !IsFromGS(templ))
		{
			SendChargeAwardInfo(server, link);
			return;
		}
		server.SendGameData(link, ActivityAwardInfo(link.Role));
	}

	/// <summary>
	/// A cash pack (COND_BUY) or fund (COND_BUY_DAY) not yet bought is bought for its price (award_cond_param2) in
	/// cash: the bag that changed, then the award state, where a pack's gifts now wait to be claimed, a fund's one a
	/// day from the day bought. Bought before, no such pack or too little cash: nothing taken, the state as it was.
	/// </summary>
	private static void OnPayActivityAward(GameServer server, ServerLink link, int tid, int cond)
	{
		ServerRole role = link.Role;
		UIDataActivityAwardTempl templ = new UIDataMan().GetData(UIDataType.ActivityAwardTempl, tid) as UIDataActivityAwardTempl;
		if (templ != null && templ.award_cond == cond && IsBought(templ) && !role.WelfareBought.ContainsKey(tid) && role.Cash >= templ.award_cond_param2)
		{
			role.Cash -= templ.award_cond_param2;
			role.WelfareBought[tid] = GameServer.Now();
			ServerItem.SendChanged(server, link);
		}
		else if (templ != null && templ.award_cond == cond && (UEWelfare.WelfareCondition)cond == UEWelfare.WelfareCondition.COND_RAND)
		{
			DrawScratchCard(server, link, templ);
		}
		else if (templ != null && templ.award_cond == cond && GiftOnSale(role, templ) >= 0)
		{
			BuyGift(server, link, templ, GiftOnSale(role, templ));
		}
		SendAwardInfo(server, link, templ);
	}

	// the gift a VIP gift list (COND_VIP) sells the role, that of its VIP level, or the new server gift of the day
	// (COND_OPEN_SERVER) while open; -1 none
	private static int GiftOnSale(ServerRole role, UIDataActivityAwardTempl templ)
	{
		string[] thresholds = templ.threshold_list.Split(',');
		if ((UEWelfare.WelfareCondition)templ.award_cond == UEWelfare.WelfareCondition.COND_VIP)
		{
			return System.Array.IndexOf(thresholds, role.VipLevel.ToString());
		}
		int day = ConditionValue(role, templ);
		if ((UEWelfare.WelfareCondition)templ.award_cond == UEWelfare.WelfareCondition.COND_OPEN_SERVER && !role.OpenServerCleared && day <= thresholds.Length)
		{
			return day - 1;
		}
		return -1;
	}

	/// <summary>
	/// A gift on sale (award_number_list: once) not bought yet, at its award_price_list price, bound cash first where
	/// award_cond_param2 is 0 as the client's CanCostBindCash has it: into the bag (the bag that changed), kept
	/// bought in WelfareClaimed. Bought before, too little cash or no room: nothing taken.
	/// </summary>
	private static void BuyGift(GameServer server, ServerLink link, UIDataActivityAwardTempl templ, int index)
	{
		ServerRole role = link.Role;
		int bought;
		role.WelfareClaimed.TryGetValue(templ.id, out bought);
		string[] prices = templ.award_price_list.Split(',');
		string[] awards = templ.award_content_id_list.Split(',');
		int price;
		if ((bought & (1 << index)) != 0 || index >= prices.Length || !int.TryParse(prices[index], out price)
			|| (templ.award_cond_param2 == 0 ? role.BindCash + role.Cash : role.Cash) < price)
		{
			return;
		}
		List<UIDataBatchAward> gifts = new List<UIDataBatchAward>();
		gifts.Add(new UIDataMan().GetData(UIDataType.BatchAward, int.Parse(awards[index])) as UIDataBatchAward);
		if (GiveGifts(role, gifts))
		{
			Pay(role, templ, price);
			role.WelfareClaimed[templ.id] = bought | (1 << index);
			ServerItem.SendChanged(server, link);
		}
	}

	// the price taken: bound cash first where award_cond_param2 is 0, else cash
	private static void Pay(ServerRole role, UIDataActivityAwardTempl templ, int price)
	{
		if (templ.award_cond_param2 == 0)
		{
			ServerEcon.PayCash(role, price);
		}
		else
		{
			role.Cash -= price;
		}
	}

	/// <summary>
	/// A scratch card (COND_RAND) bought again: this time's price (award_price_list, by the times bought), bound cash
	/// first where award_cond_param2 is 0 as the client's CanCostBindCash has it, draws one award not drawn before by
	/// award_weight_list, to be claimed once scratched. Every price used or too little cash: nothing taken.
	/// </summary>
	private static void DrawScratchCard(GameServer server, ServerLink link, UIDataActivityAwardTempl templ)
	{
		ServerRole role = link.Role;
		string[] prices = templ.award_price_list.Split(',');
		string[] weights = templ.award_weight_list.Split(',');
		int drawn;
		role.WelfareDrawn.TryGetValue(templ.id, out drawn);
		int times = ConditionValue(role, templ);
		int price;
		if (times >= prices.Length || !int.TryParse(prices[times], out price)
			|| (templ.award_cond_param2 == 0 ? role.BindCash + role.Cash : role.Cash) < price)
		{
			return;
		}
		int total = 0;
		for (int i = 0; i < weights.Length; i++)
		{
			int weight;
			total += (drawn & (1 << i)) == 0 && int.TryParse(weights[i], out weight) ? weight : 0;
		}
		int roll = sRandom.Next(total);
		for (int i = 0; i < weights.Length && total > 0; i++)
		{
			int weight;
			if ((drawn & (1 << i)) == 0 && int.TryParse(weights[i], out weight) && (roll -= weight) < 0)
			{
				Pay(role, templ, price);
				role.WelfareDrawn[templ.id] = drawn | (1 << i);
				ServerItem.SendChanged(server, link);
				return;
			}
		}
	}

	/// <summary>
	/// The missed rewards of a UIData BuyBack row (tid; 0 every row) still left to the role, each the award of the
	/// role's level band, bought back at the row's price a time: the role's effort is none, so the whole price is
	/// paid in cash at SPECIAL_ID_CONFIG's cash_effortvalue_ratio (rounded up). Given into the bag (the bag that
	/// changed), none left, then BUY_BACK_ACTIVITY_INFO. Nothing left, too little cash or no room: nothing taken.
	/// </summary>
	private static void OnPayBuyBack(GameServer server, ServerLink link, uint tid)
	{
		ServerRole role = link.Role;
		SPECIAL_ID_CONFIG special = ServerItem.Record(ServerItem.SPECIAL_ID_CONFIG_ID, ID_SPACE.ID_SPACE_CONFIG) as SPECIAL_ID_CONFIG;
		List<UIDataBatchAward> gifts = new List<UIDataBatchAward>();
		List<UIDataBuyBack> rows = new List<UIDataBuyBack>();
		int price = 0;
		foreach (UIDataBuyBack row in new UIDataMan().GetDataList<UIDataBuyBack>(UIDataType.BuyBack))
		{
			int award = BuyBackAward(row, role.Level);
			int left = BuyBackLeft(role, row);
			if ((tid == 0 || tid == row.id) && award > 0 && left > 0)
			{
				// one time of the row named, every time left of all rows
				for (int i = 0; i < (tid == 0 ? left : 1); i++)
				{
					gifts.Add(new UIDataMan().GetData(UIDataType.BatchAward, award) as UIDataBatchAward);
					price += row.price;
				}
				rows.Add(row);
			}
		}
		long cash = special != null && special.cash_effortvalue_ratio > 0 ? (long)System.Math.Ceiling(price / special.cash_effortvalue_ratio) : -1;
		if (rows.Count > 0 && cash >= 0 && role.Cash >= cash && GiveGifts(role, gifts))
		{
			role.Cash -= cash;
			foreach (UIDataBuyBack row in rows)
			{
				int taken;
				role.BuyBackTaken.TryGetValue(row.id, out taken);
				role.BuyBackTaken[row.id] = tid == 0 ? row.max_times : taken + 1;
			}
			ServerItem.SendChanged(server, link);
		}
		server.SendGameData(link, BuyBackInfo(role));
	}

	// the award of the row for the level: the one whose band (level_list, each from its level) holds it; 0 none
	private static int BuyBackAward(UIDataBuyBack row, int level)
	{
		string[] awards = row.award_content_id_list.Split(',');
		string[] levels = row.level_list.Split(',');
		int award = 0;
		for (int i = 0; i < awards.Length && i < levels.Length; i++)
		{
			int from;
			if (int.TryParse(levels[i], out from) && level >= from)
			{
				int.TryParse(awards[i], out award);
			}
		}
		return award;
	}

	private static int BuyBackLeft(ServerRole role, UIDataBuyBack row)
	{
		int taken;
		role.BuyBackTaken.TryGetValue(row.id, out taken);
		return row.max_times - taken;
	}

	// UEGSS2CBuyBackActivityInfo: by UIData BuyBack row, the missed rewards left to buy back
	private static OctetsStreamLE BuyBackInfo(ServerRole role)
	{
		List<UIDataBuyBack> rows = new UIDataMan().GetDataList<UIDataBuyBack>(UIDataType.BuyBack);
		OctetsStreamLE os = ServerGameData.Command(S2C_BUY_BACK_ACTIVITY_INFO);
		os.marshal(rows.Count);
		foreach (UIDataBuyBack row in rows)
		{
			os.marshal((uint)row.id);
			os.marshal(BuyBackLeft(role, row));
		}
		return os;
	}

	/// <summary>
	/// A code of the settings' list that the role has not used gives its gift into the bag once
	/// (the bag that changed); an unknown or used code, or no room: nothing given.
	/// </summary>
	private static void OnUseGiftCard(GameServer server, ServerLink link, OctetsStreamLE data)
	{
		uint size = data.unmarshal_uint();
		System.Text.StringBuilder code = new System.Text.StringBuilder();
		for (uint i = 0; i < size; i++)
		{
			code.Append((char)data.unmarshal_byte());
		}
		ServerRole role = link.Role;
		int award;
		if (server.Settings.GiftCodes.TryGetValue(code.ToString(), out award) && !role.UsedGiftCodes.Contains(code.ToString()))
		{
			List<UIDataBatchAward> gifts = new List<UIDataBatchAward>();
			gifts.Add(new UIDataMan().GetData(UIDataType.BatchAward, award) as UIDataBatchAward);
			if (GiveGifts(role, gifts))
			{
				role.UsedGiftCodes.Add(code.ToString());
				ServerItem.SendChanged(server, link);
			}
		}
	}

	// each gift's items (award_id1..3) into the bag; false, and nothing given, when one finds no room
	private static bool GiveGifts(ServerRole role, List<UIDataBatchAward> gifts)
	{
		List<int[]> items = new List<int[]>();
		foreach (UIDataBatchAward gift in gifts)
		{
			items.Add(new int[] { gift.award_id1, gift.award_mount1 });
			items.Add(new int[] { gift.award_id2, gift.award_mount2 });
			items.Add(new int[] { gift.award_id3, gift.award_mount3 });
		}
		for (int i = 0; i < items.Count; i++)
		{
			if (items[i][0] > 0 && items[i][1] > 0 && !role.AddItem(items[i][0], items[i][1]))
			{
				for (int j = 0; j < i; j++)
				{
					if (items[j][0] > 0 && items[j][1] > 0)
					{
						role.TakeItem(items[j][0], items[j][1]);
					}
				}
				return false;
			}
		}
		return true;
	}

	public static void EnterWorld(GameServer server, ServerLink link)
	{
		server.SendGameData(link, ActivityAwardInfo(link.Role));
		server.SendGameData(link, CompensateExpInfo(link.Role));
		server.SendGameData(link, BuyBackInfo(link.Role));
	}

	// every activity whose state comes from the game server and whose condition the stand-in counts (continuous login, sign-in and its
	// cumulative gifts, cash packs and funds, the new server gifts, scratch cards): the value reached,
	// the highest tier reached and the tiers reached and not yet claimed
	private static OctetsStreamLE ActivityAwardInfo(ServerRole role)
	{
		List<UIDataActivityAwardTempl> templs = new List<UIDataActivityAwardTempl>();
		foreach (UIDataActivityAwardTempl templ in new UIDataMan().GetDataList<UIDataActivityAwardTempl>(UIDataType.ActivityAwardTempl))
		{
			if (ConditionValue(role, templ) >= 0 && IsFromGS(templ))
			{
				templs.Add(templ);
			}
		}
		OctetsStreamLE os = new OctetsStreamLE();
		os.marshal(S2C_ACTIVITY_AWARD_INFO);
		os.marshal(templs.Count);
		foreach (UIDataActivityAwardTempl templ in templs)
		{
			int value = ConditionValue(role, templ);
			int mask = Claimable(role, templ);
			int claimed;
			role.WelfareClaimed.TryGetValue(templ.id, out claimed);
			int idx = Highest(mask | claimed);
			int bought;
			bool paid = role.WelfareBought.TryGetValue(templ.id, out bought);
			if ((UEWelfare.WelfareCondition)templ.award_cond == UEWelfare.WelfareCondition.COND_BUY)
			{
				idx = mask | claimed;	// a pack's tiers reached, one bit each
			}
			if ((UEWelfare.WelfareCondition)templ.award_cond == UEWelfare.WelfareCondition.COND_RAND)
			{
				idx = value > 0 ? templ.award_content_id_list.Split(',').Length - 1 : -1;	// every award within reach once one is drawn
			}
			if ((UEWelfare.WelfareCondition)templ.award_cond == UEWelfare.WelfareCondition.COND_OPEN_SERVER)
			{
				// the day's gift, open until the list is cleared or the week is over
				idx = value - 1;
				mask = role.OpenServerCleared || value > templ.threshold_list.Split(',').Length ? 0 : (1 << (value - 1)) & ~claimed;
			}
			os.marshal((uint)templ.id);
			os.marshal((byte)(!IsBought(templ) || paid ? 1 : 0));	// award_qualification: a pack or fund once bought
			os.marshal(value);
			os.marshal(idx);
			os.marshal(mask);
			os.marshal(paid ? bought : 0);	// last_award_time: when a fund was bought
		}
		os.marshal(0);				// number_infos
		os.marshal((byte)1);		// all
		return os;
	}

	// the highest bit set, -1 none
	private static int Highest(int bits)
	{
		int idx = -1;
		while ((bits >> (idx + 1)) != 0)
		{
			idx++;
		}
		return idx;
	}

	// GetChargeAwardInfo_Re: every activity whose state the delivery server keeps (level, fight value, VIP level, cash
	// charged): the value reached, the highest tier reached and the tiers reached and not yet claimed; a VIP gift list's
	// mask the gifts bought, which are not claimed
	private static GetChargeAwardInfo_Re ChargeAwardInfo(ServerRole role)
	{
		GetChargeAwardInfo_Re re = new GetChargeAwardInfo_Re();
		re.roleid = role.Id;
		foreach (UIDataActivityAwardTempl templ in new UIDataMan().GetDataList<UIDataActivityAwardTempl>(UIDataType.ActivityAwardTempl))
		{
			if (!IsFromGS(templ))
			{
				GNET.Rpcdata.ChargeAwardInfo info = new GNET.Rpcdata.ChargeAwardInfo();
				int claimed;
				role.WelfareClaimed.TryGetValue(templ.id, out claimed);
				info.tid = templ.id;
				info.roleid = role.Id;
				info.award_value = ConditionValue(role, templ);
				info.award_mask = (UEWelfare.WelfareCondition)templ.award_cond == UEWelfare.WelfareCondition.COND_VIP ? claimed : Claimable(role, templ);
				info.award_idx = Highest(info.award_mask | claimed);
				re.infos.Add(info);
			}
		}
		return re;
	}

	// the game server keeps the state of the conditions after COND_CHARGE_ONCE and of COND_NULL, the delivery server the
	// others (the client's UEWelfareActivity.IsServerDataFormGS)
	private static bool IsFromGS(UIDataActivityAwardTempl templ)
	{
		return templ.award_cond > (int)UEWelfare.WelfareCondition.COND_CHARGE_ONCE || templ.award_cond == (int)UEWelfare.WelfareCondition.COND_NULL;
	}

	// the tiers whose threshold the role's value reaches, less those claimed, one bit each; none of the new
	// server gifts or VIP gifts, which are bought
	private static int Claimable(ServerRole role, UIDataActivityAwardTempl templ)
	{
		int claimed;
		role.WelfareClaimed.TryGetValue(templ.id, out claimed);
		if ((UEWelfare.WelfareCondition)templ.award_cond == UEWelfare.WelfareCondition.COND_OPEN_SERVER
			|| (UEWelfare.WelfareCondition)templ.award_cond == UEWelfare.WelfareCondition.COND_VIP)
		{
			return 0;
		}
		int drawn;
		if ((UEWelfare.WelfareCondition)templ.award_cond == UEWelfare.WelfareCondition.COND_RAND)
		{
			role.WelfareDrawn.TryGetValue(templ.id, out drawn);
			return drawn & ~claimed;
		}
		string[] thresholds = templ.threshold_list.Split(',');
		int value = ConditionValue(role, templ);
		int mask = 0;
		for (int i = 0; i < thresholds.Length; i++)
		{
			int threshold;
			if (int.TryParse(thresholds[i], out threshold) && threshold <= value)
			{
				mask |= 1 << i;
			}
		}
		return mask & ~claimed;
	}

	// today of the month as the client counts sign-in days: server time, the day starting at 05:00
	private static int SignInDay()
	{
		return System.DateTime.UtcNow.AddHours(-5).Day;
	}

	// a pack or a fund: bought before its gifts are given
	private static bool IsBought(UIDataActivityAwardTempl templ)
	{
		return (UEWelfare.WelfareCondition)templ.award_cond == UEWelfare.WelfareCondition.COND_BUY
			|| (UEWelfare.WelfareCondition)templ.award_cond == UEWelfare.WelfareCondition.COND_BUY_DAY;
	}

	// the days signed in with the sign-in activity that names this one (award_cond_param2) as its cumulative gifts
	private static int SignedInDays(ServerRole role, int tid)
	{
		int days = 0;
		foreach (UIDataActivityAwardTempl templ in new UIDataMan().GetDataList<UIDataActivityAwardTempl>(UIDataType.ActivityAwardTempl))
		{
			int claimed;
			if (templ.award_cond_param2 == tid && (UEWelfare.WelfareCondition)templ.award_cond == UEWelfare.WelfareCondition.COND_SIGN_IN
				&& role.WelfareClaimed.TryGetValue(templ.id, out claimed))
			{
				for (; claimed != 0; claimed &= claimed - 1)
				{
					days++;
				}
			}
		}
		return days;
	}

	// the role's value for the template's condition, -1 for a condition the stand-in does not count
	private static int ConditionValue(ServerRole role, UIDataActivityAwardTempl templ)
	{
		switch ((UEWelfare.WelfareCondition)templ.award_cond)
		{
			case UEWelfare.WelfareCondition.COND_NULL:
				return role.LoginDays;
			case UEWelfare.WelfareCondition.COND_LEVEL:
				return role.Level;
			case UEWelfare.WelfareCondition.COND_FIGHT_VALUE:
				return role.FightPower;
			case UEWelfare.WelfareCondition.COND_VIP:
				return role.VipLevel;
			case UEWelfare.WelfareCondition.COND_CHARGE_ONCE:
				return role.CashAdd;
			case UEWelfare.WelfareCondition.COND_SIGN_IN:
				return SignInDay();
			case UEWelfare.WelfareCondition.COND_ACC_SIGN_IN:
				return SignedInDays(role, templ.id);
			case UEWelfare.WelfareCondition.COND_BUY:
				return role.WelfareBought.ContainsKey(templ.id) ? 1 : 0;
			case UEWelfare.WelfareCondition.COND_BUY_DAY:
				int bought;
				return role.WelfareBought.TryGetValue(templ.id, out bought) ? (GameServer.Now() - bought) / 86400 + 1 : 0;
			case UEWelfare.WelfareCondition.COND_OPEN_SERVER:
				return (int)(System.DateTime.UtcNow - sOpened).TotalDays + 1;
			case UEWelfare.WelfareCondition.COND_RAND:
				int drawn;
				role.WelfareDrawn.TryGetValue(templ.id, out drawn);
				int times = 0;
				for (; drawn != 0; drawn &= drawn - 1)
				{
					times++;
				}
				return times;
		}
		return -1;
	}
}
