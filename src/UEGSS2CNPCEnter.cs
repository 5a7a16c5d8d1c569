using GNET.Common;

/// <summary>
/// An NPC or monster comes into sight: its id, template, position, facing, HP, faction and level.
/// </summary>
public class UEGSS2CNPCEnter : UEGSCmd
{
	public long nid;
	public uint tid;
	public UnityEngine.Vector3 pos;
	public byte dir;
	public int hp;
	public int max_hp;
	public uint faction;
	public int level;

	public UEGSS2CNPCEnter()
		: base((int)UEGSCmdOpcode.GSCMD_NPC_ENTER_SLICE)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		nid = os.unmarshal_long();
		tid = os.unmarshal_uint();
		pos.x = os.unmarshal_float();
		pos.y = os.unmarshal_float();
		pos.z = os.unmarshal_float();
		dir = os.unmarshal_byte();
		hp = os.unmarshal_int();
		max_hp = os.unmarshal_int();
		faction = os.unmarshal_uint();
		level = os.unmarshal_int();
	}
}
