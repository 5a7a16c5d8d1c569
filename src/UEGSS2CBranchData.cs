/*
 * Decodes branch skill data for UESkillRuneMan.OnCmdBranchData. It reads the branch int, a
 * count-prefixed list of Skill_pair (a ushort skill ID and a byte base level), then a
 * count-prefixed list of ushort rune skill IDs.
 */
using GNET.Common;

public class UEGSS2CBranchData : UEGSCmd
{
	public class Skill_pair
	{
		public ushort skill_id;
		public byte base_level;

		public void UnMarshal(OctetsStreamLE os)
		{
			skill_id = os.unmarshal_ushort();
			base_level = os.unmarshal_byte();
		}
	}

	public int branch;
	public Skill_pair[] skill_pairs;
	public ushort[] active_rune_skill;

	public UEGSS2CBranchData()
		: base((int)UEGSCmdOpcode.GSCMD_S2C_BRANCH_DATA)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		branch = os.unmarshal_int();
		int skill_pairs_count = os.unmarshal_int();
		skill_pairs = new Skill_pair[skill_pairs_count];
		for (int i = 0; i < skill_pairs_count; i++)
		{
			skill_pairs[i] = new Skill_pair();
			skill_pairs[i].UnMarshal(os);
		}
		int active_rune_skill_count = os.unmarshal_int();
		active_rune_skill = new ushort[active_rune_skill_count];
		for (int i = 0; i < active_rune_skill_count; i++)
		{
			// Rune skill IDs are read as bare ushorts, with no wrapper object for each entry.
			active_rune_skill[i] = os.unmarshal_ushort();
		}
	}
}
