/*
 * Decodes a blood-arena buff choice. After the base fields come next_section and pass, a
 * count-prefixed NPC_Blood_Info list, token and time_out as uints, and the ready flag. Then come
 * two count-prefixed Buff_Info lists, cumulative first. Each count is read just before its
 * entries, so once decoding ends a list may be empty but is never null.
 */
using GNET.Common;

public class UEGSS2CBloodArenaBuffChoose : UEGSCmd
{
	public class NPC_Blood_Info
	{
		public int fight_value;
		public bool isplayer;
		public int prof;
		public int gender;
		public long roleid;

		public void UnMarshal(OctetsStreamLE os)
		{
			fight_value = os.unmarshal_int();
			// isplayer is a boolean read between ints, and each entry ends with a long roleid. The
			// read order must stay exactly as shown.
			isplayer = os.unmarshal_boolean();
			prof = os.unmarshal_int();
			gender = os.unmarshal_int();
			roleid = os.unmarshal_long();
		}
	}

	public class Buff_Info
	{
		public int id;
		public int price;

		public void UnMarshal(OctetsStreamLE os)
		{
			id = os.unmarshal_int();
			price = os.unmarshal_int();
		}
	}

	public int next_section;
	public int pass;
	public NPC_Blood_Info[] npc;
	public uint token;
	public uint time_out;
	public bool ready;
	public Buff_Info[] buff_cumulative;
	public Buff_Info[] buff_non_cumulative;

	public UEGSS2CBloodArenaBuffChoose()
		: base(290)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		next_section = os.unmarshal_int();
		pass = os.unmarshal_int();
		int npc_count = os.unmarshal_int();
		npc = new NPC_Blood_Info[npc_count];
		for (int i = 0; i < npc_count; i++)
		{
			npc[i] = new NPC_Blood_Info();
			npc[i].UnMarshal(os);
		}
		token = os.unmarshal_uint();
		time_out = os.unmarshal_uint();
		ready = os.unmarshal_boolean();
		int buff_cumulative_count = os.unmarshal_int();
		buff_cumulative = new Buff_Info[buff_cumulative_count];
		for (int i = 0; i < buff_cumulative_count; i++)
		{
			buff_cumulative[i] = new Buff_Info();
			buff_cumulative[i].UnMarshal(os);
		}
		int buff_non_cumulative_count = os.unmarshal_int();
		// The non-cumulative list uses the same two-int Buff_Info layout as the cumulative one.
		buff_non_cumulative = new Buff_Info[buff_non_cumulative_count];
		for (int i = 0; i < buff_non_cumulative_count; i++)
		{
			buff_non_cumulative[i] = new Buff_Info();
			buff_non_cumulative[i].UnMarshal(os);
		}
	}
}
