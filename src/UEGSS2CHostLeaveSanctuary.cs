/*
 * Has no fields; UnMarshal only performs the base read.
 */
using GNET.Common;

public class UEGSS2CHostLeaveSanctuary : UEGSCmd
{
	public UEGSS2CHostLeaveSanctuary()
		: base((int)gss2c.HOST_LEAVE_SANCTUARY)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
	}
}
