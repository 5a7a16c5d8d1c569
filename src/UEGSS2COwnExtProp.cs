/*
 * Decodes a block of combat and movement properties. UnMarshal reads the base fields and then
 * hands the same stream to UnMarshalProp, which fills every property in one fixed sequence.
 * UnMarshalProp is public and reads no base fields, so it can decode this block from any stream
 * positioned at its start.
 */
using GNET.Common;

public class UEGSS2COwnExtProp : UEGSCmd
{
	public int diffTip;
	public int maxHp;
	public int dmgHigh;
	public int dmgLow;
	public int[] propDmg;
	public int def;
	public int attack;
	public int armor;
	public int luckDmgRate;
	public int critRate;
	public int impairCritRate;
	public int critDmgRatio;
	public int impairCritDmgRatio;
	public int[] hpGen;
	public int[] master;
	public int[] resist;
	public float runSpeed;
	public float mountSpeed;
	public int flySpeed;
	public int maxMp;
	public int maxXp;
	public int mpGen;
	public int xpGen;
	public int[] propDef;
	public int luckHealRate;
	public int specDamage;
	public int specDefense;
	public int dmgRatio;
	public int directDmgRate;
	public int expAddon;
	public int healAddon;

	public UEGSS2COwnExtProp()
		: base((int)gss2c.OWN_EXT_PROP)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		UnMarshalProp(os);
	}

	// the fields, which an observed player's properties (UEGSS2CPlayerExtProp) carry too
	public void UnMarshalProp(OctetsStreamLE os)
	{
		// Values are mostly ints; runSpeed and mountSpeed are floats, followed by flySpeed as an
		// int.
		diffTip = os.unmarshal_int();
		maxHp = os.unmarshal_int();
		dmgHigh = os.unmarshal_int();
		dmgLow = os.unmarshal_int();
		// Each of the five arrays, propDmg, hpGen, master, resist and propDef, is prefixed by its
		// own int count; with a propDmg count of 2, two ints are read before def.
		int propDmg_count = os.unmarshal_int();
		propDmg = new int[propDmg_count];
		for (int i = 0; i < propDmg_count; i++)
		{
			propDmg[i] = os.unmarshal_int();
		}
		def = os.unmarshal_int();
		attack = os.unmarshal_int();
		armor = os.unmarshal_int();
		luckDmgRate = os.unmarshal_int();
		critRate = os.unmarshal_int();
		impairCritRate = os.unmarshal_int();
		critDmgRatio = os.unmarshal_int();
		impairCritDmgRatio = os.unmarshal_int();
		// hpGen, master and resist are read back to back, so a count that disagrees with the
		// stream shifts all following fields.
		int hpGen_count = os.unmarshal_int();
		hpGen = new int[hpGen_count];
		for (int i = 0; i < hpGen_count; i++)
		{
			hpGen[i] = os.unmarshal_int();
		}
		int master_count = os.unmarshal_int();
		master = new int[master_count];
		for (int i = 0; i < master_count; i++)
		{
			master[i] = os.unmarshal_int();
		}
		int resist_count = os.unmarshal_int();
		resist = new int[resist_count];
		for (int i = 0; i < resist_count; i++)
		{
			resist[i] = os.unmarshal_int();
		}
		runSpeed = os.unmarshal_float();
		mountSpeed = os.unmarshal_float();
		flySpeed = os.unmarshal_int();
		maxMp = os.unmarshal_int();
		maxXp = os.unmarshal_int();
		mpGen = os.unmarshal_int();
		xpGen = os.unmarshal_int();
		// propDef comes after the regen values, not next to propDmg, and is followed by seven more
		// ints ending in healAddon.
		int propDef_count = os.unmarshal_int();
		propDef = new int[propDef_count];
		for (int i = 0; i < propDef_count; i++)
		{
			propDef[i] = os.unmarshal_int();
		}
		luckHealRate = os.unmarshal_int();
		specDamage = os.unmarshal_int();
		specDefense = os.unmarshal_int();
		dmgRatio = os.unmarshal_int();
		directDmgRate = os.unmarshal_int();
		expAddon = os.unmarshal_int();
		healAddon = os.unmarshal_int();
	}
}
