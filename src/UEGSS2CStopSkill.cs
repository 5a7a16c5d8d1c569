/*
 * Parses a skill stop: base fields, the 64-bit id who, then the 32-bit skill id.
 */
using GNET.Common;

public class UEGSS2CStopSkill : UEGSCmd
{
	public long who;
	public int idSkill;

	public UEGSS2CStopSkill()
		: base((int)gss2c.GSS2C_CMD_STOP_SKILL)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		who = os.unmarshal_long();
		idSkill = os.unmarshal_int();
	}
}
