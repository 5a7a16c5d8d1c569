/*
 * Parses the player's combat power breakdown: nine 32-bit values read in a fixed order after the
 * base fields. The order of the assignments is the stream order, so moving any one line shifts
 * every later value into the wrong field.
 */
using GNET.Common;

public class UEGSS2CPlayerFightValue : UEGSCmd
{
	public int equip_power;
	public int servant_power;
	public int gem_power;
	public int skill_power_for_helper;
	public int wing_power;
	public int mount_power;
	public int self_power;
	public int skill_power;
	public int horcrux_power;

	public UEGSS2CPlayerFightValue()
		: base((int)Cmd.eCmdSelfPower)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		equip_power = os.unmarshal_int();
		servant_power = os.unmarshal_int();
		gem_power = os.unmarshal_int();
		skill_power_for_helper = os.unmarshal_int();
		wing_power = os.unmarshal_int();
		mount_power = os.unmarshal_int();
		self_power = os.unmarshal_int();
		skill_power = os.unmarshal_int();
		horcrux_power = os.unmarshal_int();
	}
}
