/*
 * Parses the end of a cure: base fields, doctor id, dying player id, then a 32-bit reason code, in
 * the order the stream carries them.
 */
using GNET.Common;

public class UEGSS2CPlayerCureStop : UEGSCmd
{
	public long idDoctor;
	public long idDyingPlayer;
	public int reason;

	public UEGSS2CPlayerCureStop()
		: base((int)Cmd.eCmdPlayerCureStop)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		idDoctor = os.unmarshal_long();
		idDyingPlayer = os.unmarshal_long();
		reason = os.unmarshal_int();
	}
}
