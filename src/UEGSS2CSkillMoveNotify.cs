/*
 * Parses a skill-driven move: base fields, the position as three floats read x, y, z, then height,
 * the unsigned type and the unsigned duration.
 */
using UnityEngine;
using GNET.Common;

public class UEGSS2CSkillMoveNotify : UEGSCmd
{
	public Vector3 pos;
	public int height;
	public uint type;
	public uint duration;

	public UEGSS2CSkillMoveNotify()
		: base((int)UEGSCmdOpcode.GSCMD_SKILL_MOVE_NOTIFY)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		pos = new Vector3(os.unmarshal_float(), os.unmarshal_float(), os.unmarshal_float());
		height = os.unmarshal_int();
		type = os.unmarshal_uint();
		duration = os.unmarshal_uint();
	}
}
