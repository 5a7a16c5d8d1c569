/*
 * Reads four ints in the order exp, score, kp, winner after the base fields; that order is the
 * stream layout.
 */
using GNET.Common;

public class UEGSS2CLeagueFreeWarResult : UEGSCmd
{
	public int exp;
	public int score;
	public int kp;
	public int winner;

	public UEGSS2CLeagueFreeWarResult()
		: base((int)UEGSCmdOpcode.GSCMD_S2C_LEAGUE_FREE_WAR_RESULT)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		exp = os.unmarshal_int();
		score = os.unmarshal_int();
		kp = os.unmarshal_int();
		winner = os.unmarshal_int();
	}
}
