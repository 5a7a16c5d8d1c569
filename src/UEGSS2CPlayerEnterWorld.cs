/*
 * Parses a player entering the world: after the base fields the payload is one
 * UEGSS2CPlayerInfo.Info record. The record is created new on each call, so an Info taken from an
 * earlier call is never overwritten.
 */
using GNET.Common;

public class UEGSS2CPlayerEnterWorld : UEGSCmd
{
	public class PlayerInfo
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

	public UEGSS2CPlayerInfo.Info playerInfo;

	public UEGSS2CPlayerEnterWorld()
		: base((int)UEGSCmdOpcode.GSCMD_PLAYER_ENTER_WORLD)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		playerInfo = new UEGSS2CPlayerInfo.Info();
		playerInfo.UnMarshal(os);
	}
}
