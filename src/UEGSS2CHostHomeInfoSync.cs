/*
 * Reads a flat home-state snapshot of eleven fields in fixed order after the base fields, all ints
 * except livability, a float, and the two booleans ishavemaid and is_have_gift.
 */
using GNET;
using GNET.Common;

public class UEGSS2CHostHomeInfoSync : UEGSCmd
{
	public int house_id;
	public int tid;
	public int state;
	public int world_id;
	public int time;
	public float livability;
	public int maintainstate;
	public int house_tid;
	public bool ishavemaid;
	public bool is_have_gift;
	public int comfortLevel;

	public UEGSS2CHostHomeInfoSync()
		: base((int)PROTOCOL_TYPE.GSP_TYPE_HOME_INFO_SYNC)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		house_id = os.unmarshal_int();
		tid = os.unmarshal_int();
		state = os.unmarshal_int();
		world_id = os.unmarshal_int();
		time = os.unmarshal_int();
		livability = os.unmarshal_float();
		maintainstate = os.unmarshal_int();
		house_tid = os.unmarshal_int();
		// The two booleans sit between house_tid and comfortLevel; moving any read shifts every
		// later field.
		ishavemaid = os.unmarshal_boolean();
		is_have_gift = os.unmarshal_boolean();
		comfortLevel = os.unmarshal_int();
	}
}
