/*
 * Parses a batch of visible players: after the base fields, a 32-bit count, then that many
 * UEGSS2CPlayerInfo.Info records back to back.
 */
using GNET.Common;

public class UEGSS2CPlayerInfoList : UEGSCmd
{
	public class InfoList
	{
		public long cid;
		public int faction;
		public int infoState;

		public void UnMarshal(OctetsStreamLE os)
		{
			cid = os.unmarshal_long();
			faction = os.unmarshal_int();
			infoState = os.unmarshal_int();
		}
	}

	public int count;
	public UEGSS2CPlayerInfo.Info[] infoList;

	public UEGSS2CPlayerInfoList()
		: base((int)UEGSCmdOpcode.GSCMD_PLAYER_INFO_LIST)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		count = os.unmarshal_int();
		// A count of 0 gives an empty array, and a negative count makes the array creation throw
		// OverflowException.
		infoList = new UEGSS2CPlayerInfo.Info[count];
		for (int i = 0; i < count; i++)
		{
			infoList[i] = new UEGSS2CPlayerInfo.Info();
			infoList[i].UnMarshal(os);
		}
	}
}
