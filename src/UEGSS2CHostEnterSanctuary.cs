/*
 * Reads a single int, instancesId, after the base fields.
 */
using GNET.Common;

public class UEGSS2CHostEnterSanctuary : UEGSCmd
{
	public int instancesId;

	public UEGSS2CHostEnterSanctuary()
		: base((int)gss2c.HOST_ENTER_SANCTUARY)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		instancesId = os.unmarshal_int();
	}
}
