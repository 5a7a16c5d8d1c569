/*
 * Parses another player's visible data and defines the record layout that several other commands
 * reuse. Info reads identity, faction, level, profession, gender, position and facing, then hands
 * the same stream to InfoState for the remaining fields. Both read strictly in sequence, so
 * InfoState's fields always form the tail of an Info record.
 */
using UnityEngine;
using GNET.Common;

public class UEGSS2CPlayerInfo : UEGSCmd
{
	public class InfoState
	{
		public ulong state;
		public int idChanged;
		public uint servantId;
		public uint followingId;
		public int wingId;
		public uint horcruxId;
		public int caste;
		public long idLeague;
		public int show_title;
		public byte bindType;
		public long idBuddy;

		public void UnMarshal(OctetsStreamLE os)
		{
			// In the default unchecked context the cast keeps all 64 bits, so a value read as -1
			// becomes 18446744073709551615.
			state = (ulong)os.unmarshal_long();
			idChanged = os.unmarshal_int();
			servantId = os.unmarshal_uint();
			followingId = os.unmarshal_uint();
			wingId = os.unmarshal_int();
			horcruxId = os.unmarshal_uint();
			caste = os.unmarshal_int();
			idLeague = os.unmarshal_long();
			show_title = os.unmarshal_int();
			bindType = os.unmarshal_byte();
			idBuddy = os.unmarshal_long();
		}
	}

	public class Info
	{
		public long cid;
		public uint faction;
		public int level;
		public int prof;
		public int gender;
		public Vector3 pos;
		public byte dir;
		public InfoState infoState;

		public void UnMarshal(OctetsStreamLE os)
		{
			cid = os.unmarshal_long();
			faction = os.unmarshal_uint();
			level = os.unmarshal_int();
			prof = os.unmarshal_int();
			gender = os.unmarshal_int();
			pos = new Vector3(os.unmarshal_float(), os.unmarshal_float(), os.unmarshal_float());
			dir = os.unmarshal_byte();
			infoState = new InfoState();
			infoState.UnMarshal(os);
		}
	}

	public Info info;

	public UEGSS2CPlayerInfo()
		: base((int)UEGSCmdOpcode.GSCMD_PLAYER_INFO)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		info = new Info();
		info.UnMarshal(os);
	}
}
