/*
 * Parses a revive: base fields, player id, revive type, then the position. C# evaluates the
 * Vector3 arguments left to right, so the floats are taken as x, y and z.
 */
using UnityEngine;
using GNET.Common;

public class UEGSS2CPlayerRevive : UEGSCmd
{
	public long idPlayer;
	public int sReviveType;
	public Vector3 pos;

	public UEGSS2CPlayerRevive()
		: base((int)Cmd.eCmdPlayerRevive)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		idPlayer = os.unmarshal_long();
		sReviveType = os.unmarshal_int();
		pos = new Vector3(os.unmarshal_float(), os.unmarshal_float(), os.unmarshal_float());
	}
}
