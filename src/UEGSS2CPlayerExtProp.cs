using GNET.Common;

public class UEGSS2CPlayerExtProp : UEGSCmd
{
	public long roleid;
	public UEGSS2COwnExtProp prop = new UEGSS2COwnExtProp();	// the player's properties, as the host's own come

	public UEGSS2CPlayerExtProp()
		: base((int)Cmd.eCmdPlayerExtProp)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		roleid = os.unmarshal_long();
		prop.UnMarshalProp(os);
	}
}
