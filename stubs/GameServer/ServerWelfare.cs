// Stand-in game server, WELFARE part: the welfare activities' award state (UEGSCmdActivityAward answers it),
// computed from the role's login days and the awards it has claimed, against the client's
// UIData/ActivityAwardTempl rows.
using System.Collections.Generic;
using BelraVex;
using GNET.Common;

public static class ServerWelfare
{
	public const ushort S2C_ACTIVITY_AWARD_INFO = (ushort)UEGsCmdType.GSC_ACTIVITY_AWARD_INFO;	// [i32 n]([u32 tid][u8 qualification][i32 value][i32 idx][i32 mask][i32 last_time]) x n [i32 0][u8 all]

	public static void EnterWorld(GameServer server, ServerLink link)
	{
		server.SendGameData(link, ActivityAwardInfo(link.Role));
	}

	// every activity whose state comes from the game server and whose condition the stand-in counts (continuous login): the value reached,
	// the highest tier reached and the tiers reached and not yet claimed
	private static OctetsStreamLE ActivityAwardInfo(ServerRole role)
	{
		List<UIDataActivityAwardTempl> templs = new List<UIDataActivityAwardTempl>();
		foreach (UIDataActivityAwardTempl templ in new UIDataMan().GetDataList<UIDataActivityAwardTempl>(UIDataType.ActivityAwardTempl))
		{
			if (ConditionValue(role, templ) >= 0)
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
			string[] thresholds = templ.threshold_list.Split(',');
			int idx = -1;
			int mask = 0;
			for (int i = 0; i < thresholds.Length; i++)
			{
				int threshold;
				if (int.TryParse(thresholds[i], out threshold) && threshold <= value)
				{
					idx = i;
					mask |= 1 << i;
				}
			}
			int claimed;
			role.WelfareClaimed.TryGetValue(templ.id, out claimed);
			os.marshal((uint)templ.id);
			os.marshal((byte)1);	// award_qualification
			os.marshal(value);
			os.marshal(idx);
			os.marshal(mask & ~claimed);
			os.marshal(0);			// last_award_time
		}
		os.marshal(0);				// number_infos
		os.marshal((byte)1);		// all
		return os;
	}

	// the role's value for the template's condition, -1 for a condition the stand-in does not count
	private static int ConditionValue(ServerRole role, UIDataActivityAwardTempl templ)
	{
		switch ((UEWelfare.WelfareCondition)templ.award_cond)
		{
			case UEWelfare.WelfareCondition.COND_NULL:
				return role.LoginDays;
		}
		return -1;
	}
}
