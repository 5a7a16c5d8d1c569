/*
 * Reads ret as an int, skill_id as a ushort, then real_level and base_level as single bytes; each
 * width must match the stream.
 */
using GNET.Common;

public class UEGSS2CHostLearnSkill : UEGSCmd
{
	public int ret;
	public ushort skill_id;
	public byte real_level;
	public byte base_level;

	public UEGSS2CHostLearnSkill()
		: base((int)gss2c.HOST_LEARN_SKILL)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		ret = os.unmarshal_int();
		skill_id = os.unmarshal_ushort();
		real_level = os.unmarshal_byte();
		base_level = os.unmarshal_byte();
	}
}
