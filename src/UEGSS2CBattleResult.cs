/*
 * Decodes a battle result: an int count, that many battle_info entries, then the win_faction int.
 * Each entry reads prof and gender as ints, a long roleId, a Unicode-string name, five ints and a
 * one-byte battle_faction, in that order.
 */
using GNET.Common;

public class UEGSS2CBattleResult : UEGSCmd
{
	public class battle_info
	{
		public int prof;
		public int gender;
		public long roleId;
		public string name;
		public int kill_player_num;
		public int score;
		public int exp;
		public int item_num;
		public int rank;
		public byte battle_faction;

		public void UnMarshal(OctetsStreamLE os)
		{
			prof = os.unmarshal_int();
			gender = os.unmarshal_int();
			roleId = os.unmarshal_long();
			name = os.unmarshal_String("Unicode");
			kill_player_num = os.unmarshal_int();
			score = os.unmarshal_int();
			exp = os.unmarshal_int();
			item_num = os.unmarshal_int();
			rank = os.unmarshal_int();
			// battle_faction is read as a single byte per entry, while win_faction is read as an
			// int.
			battle_faction = os.unmarshal_byte();
		}
	}

	public battle_info[] info;
	public int win_faction;

	public UEGSS2CBattleResult()
		: base(176)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		int info_count = os.unmarshal_int();
		info = new battle_info[info_count];
		for (int i = 0; i < info_count; i++)
		{
			info[i] = new battle_info();
			info[i].UnMarshal(os);
		}
		win_faction = os.unmarshal_int();
	}
}
