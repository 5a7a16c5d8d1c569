/*
 * Parses the data of an observed role: base fields, a 64-bit role id, then one
 * UEGSS2CPlayerInfo.Info record.
 */
using GNET.Common;

public class UEGSS2CPlayerInfoForObserve : UEGSCmd
{
	public long roleid;
	public UEGSS2CPlayerInfo.Info info;

	public UEGSS2CPlayerInfoForObserve()
		: base((int)Cmd.eCmdPlayerInfoForObserve)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		roleid = os.unmarshal_long();
		info = new UEGSS2CPlayerInfo.Info();
		info.UnMarshal(os);
	}
}
