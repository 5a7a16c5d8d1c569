/*
 * Decodes an int count, then that many SkillData entries, each an int skill id followed by a
 * one-byte level.
 */
using GNET.Common;

public class UEGSS2CHostSkillData : UEGSCmd
{
	public class SkillData
	{
		public int idSkill;
		public byte level;

		public void UnMarshal(OctetsStreamLE os)
		{
			idSkill = os.unmarshal_int();
			level = os.unmarshal_byte();
		}
	}

	public SkillData[] skillData;

	public UEGSS2CHostSkillData()
		: base((int)gss2c.HOST_SKILL_DATA)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		int skillData_count = os.unmarshal_int();
		// The count isn't kept; skillData.Length holds it, and zero gives an empty array.
		skillData = new SkillData[skillData_count];
		for (int i = 0; i < skillData_count; i++)
		{
			skillData[i] = new SkillData();
			skillData[i].UnMarshal(os);
		}
	}
}
