/*
 * Parses a teammate's position: base fields, the 64-bit role id, the world tid, then a Vector3
 * whose floats are read x, y, z.
 */
using UnityEngine;
using GNET.Common;

public class UEGSS2CTeammatePos : UEGSCmd
{
	public long roleid;
	public int world_tid;
	public Vector3 pos;

	public UEGSS2CTeammatePos()
		: base((int)UENetDef.GS_CMD.S2C_CMD_TEAM_POS)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		roleid = os.unmarshal_long();
		world_tid = os.unmarshal_int();
		pos = new Vector3(os.unmarshal_float(), os.unmarshal_float(), os.unmarshal_float());
	}
}
