/*
 * Parses a player's achievement point update: the base command's fields, then a 64-bit player id
 * and a 32-bit point total.
 */
using GNET.Common;

public class UEGSS2CPlayerAchievementPoint : UEGSCmd
{
	public long playerID;
	public int achievementPoint;

	public UEGSS2CPlayerAchievementPoint()
		: base((int)Cmd.eCmdPlayerAchievementPointSyn)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		playerID = os.unmarshal_long();
		achievementPoint = os.unmarshal_int();
	}
}
