/*
 * Parses the local player's full state: identity, the shared UEGSS2CPlayerInfo.InfoState block,
 * then progression, social and server values, and finally position and facing. Each field is read
 * once, in the order the fields are declared, from one stream. The field list and the read
 * sequence must therefore stay in step with the sender.
 */
using UnityEngine;
using GNET.Common;

public class UEGSS2CSelfInfo : UEGSCmd
{
	public class InfoState
	{
		public int state;
		public int idChanged;
		public int servantId;
		public int followingId;
		public int wingId;
		public int horcruxId;
		public int caste;
		public int idLeague;

		public void UnMarshal(OctetsStreamLE os)
		{
			state = os.unmarshal_int();
			idChanged = os.unmarshal_int();
			servantId = os.unmarshal_int();
			followingId = os.unmarshal_int();
			wingId = os.unmarshal_int();
			horcruxId = os.unmarshal_int();
			caste = os.unmarshal_int();
			idLeague = os.unmarshal_int();
		}
	}

	public long cid;
	public uint faction;
	public UEGSS2CPlayerInfo.InfoState infoState;
	public float exp_enhance_ratio;
	public int level;
	public int exp;
	public int pkLevel;
	public int prof;
	public int branch;
	public uint flowers;
	public byte help_sacrifice_time;
	public long spouseId;
	public int marry_status;
	public int server_state;
	public uint skinId;
	public Vector3 pos;
	public byte dir;

	public UEGSS2CSelfInfo()
		: base((int)UEGSCmdOpcode.GSCMD_SELF_INFO)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		cid = os.unmarshal_long();
		faction = os.unmarshal_uint();
		// This block uses UEGSS2CPlayerInfo's layout: a 64-bit state first, ending in bindType and
		// a 64-bit buddy id. Any change to that class also changes what this command reads, and
		// with it every field read after it.
		infoState = new UEGSS2CPlayerInfo.InfoState();
		infoState.UnMarshal(os);
		exp_enhance_ratio = os.unmarshal_float();
		level = os.unmarshal_int();
		exp = os.unmarshal_int();
		pkLevel = os.unmarshal_int();
		prof = os.unmarshal_int();
		branch = os.unmarshal_int();
		flowers = os.unmarshal_uint();
		help_sacrifice_time = os.unmarshal_byte();
		spouseId = os.unmarshal_long();
		marry_status = os.unmarshal_int();
		server_state = os.unmarshal_int();
		skinId = os.unmarshal_uint();
		pos = new Vector3(os.unmarshal_float(), os.unmarshal_float(), os.unmarshal_float());
		dir = os.unmarshal_byte();
	}
}
