/*
 * Reads skill and damage as ints, attacker as a long, flags, victim as a long, then actAni and
 * attack_stage as ints.
 */
using GNET.Common;

public class UEGSS2CObjBeAttacked : UEGSCmd
{
	public int skill;
	public int damage;
	public long attacker;
	public UENetDef.GP_DAMAGE_FLAG flags;
	public long victim;
	public int actAni;
	public int attack_stage;

	public UEGSS2CObjBeAttacked()
		: base((int)UEGSCmdOpcode.GSCMD_OBJECT_BE_ATTACKED)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		skill = os.unmarshal_int();
		damage = os.unmarshal_int();
		attacker = os.unmarshal_long();
		// The int is cast straight to GP_DAMAGE_FLAG; C# keeps any value, named or not.
		flags = (UENetDef.GP_DAMAGE_FLAG)os.unmarshal_int();
		victim = os.unmarshal_long();
		actAni = os.unmarshal_int();
		attack_stage = os.unmarshal_int();
	}
}
