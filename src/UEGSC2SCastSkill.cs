using GNET;

/// <summary>
/// Message 242: cast a skill at a target (0 for none) from the caster's position.
/// </summary>
public class UEGSC2SCastSkill : UEGSCmd
{
	public int skill_id;
	public long target;
	public byte force_attack;
	public float pos_x;
	public float pos_y;
	public float pos_z;

	public UEGSC2SCastSkill() : base(242)
	{
	}

	public override GNET.Common.OctetsStreamLE Marshal()
	{
		GNET.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(skill_id);
		os.marshal(target);
		os.marshal(force_attack);
		os.marshal(pos_x);
		os.marshal(pos_y);
		os.marshal(pos_z);
		return os;
	}
}
