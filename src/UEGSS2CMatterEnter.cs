using GNET.Common;

/// <summary>
/// A matter comes into sight: a mine, a dynamic object, a dropped item or money (InfoMatter).
/// </summary>
public class UEGSS2CMatterEnter : UEGSCmd
{
	public InfoMatter info = new InfoMatter();

	public UEGSS2CMatterEnter()
		: base((int)UEGSCmdOpcode.GSCMD_MATTER_ENTER_SLICE)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		info.mid = os.unmarshal_long();
		info.tid = os.unmarshal_uint();
		info.type = os.unmarshal_int();
		info.pos.x = os.unmarshal_float();
		info.pos.y = os.unmarshal_float();
		info.pos.z = os.unmarshal_float();
		info.sdir = os.unmarshal_byte();
	}
}
