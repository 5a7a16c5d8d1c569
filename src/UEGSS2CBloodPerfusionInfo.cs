/*
 * Decodes bloodline perfusion info as six ints after the base fields. UEGSCmdSkill passes this
 * command to DlgSkillPerfusion.
 */
using GNET.Common;

public class UEGSS2CBloodPerfusionInfo : UEGSCmd
{
	public int cur_skill_type;
	public int choose_skill_addon;
	public int choose_skill_perfusion_times;
	public int choose_skill_type;
	public int cur_perfusion_value;
	public int last_refresh_skill_time;

	/// <summary>
	/// This is the same opcode value that UEGSCmdSkill registers for its perfusion handler, which
	/// casts the command to this class.
	/// </summary>
	public UEGSS2CBloodPerfusionInfo()
		: base((int)UEGSCmdOpcode.GSCMD_S2C_BLOOD_PERFUSION_INFO)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		cur_skill_type = os.unmarshal_int();
		choose_skill_addon = os.unmarshal_int();
		choose_skill_perfusion_times = os.unmarshal_int();
		choose_skill_type = os.unmarshal_int();
		cur_perfusion_value = os.unmarshal_int();
		last_refresh_skill_time = os.unmarshal_int();
	}
}
