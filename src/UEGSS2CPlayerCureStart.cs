/*
 * Parses the start of a cure: base fields, then the doctor's and the dying player's 64-bit ids in
 * that order, then the duration in seconds.
 */
using GNET.Common;

public class UEGSS2CPlayerCureStart : UEGSCmd
{
	public long idDoctor;
	public long idDyingPlayer;
	public int use_time_in_sec;

	public UEGSS2CPlayerCureStart()
		: base((int)Cmd.eCmdPlayerCureStart)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		idDoctor = os.unmarshal_long();
		idDyingPlayer = os.unmarshal_long();
		use_time_in_sec = os.unmarshal_int();
	}
}
