/*
 * Decodes a battle summary. After the base fields come an int count and that many Info entries of
 * three ints each, then six ints read in the order the fields are declared.
 */
using GNET.Common;

public class UEGSS2CBattleBriefInfo : UEGSCmd
{
	public class Info
	{
		public int battle_faction;
		public int scores;
		public int kill_player_num;

		public void UnMarshal(OctetsStreamLE os)
		{
			battle_faction = os.unmarshal_int();
			scores = os.unmarshal_int();
			kill_player_num = os.unmarshal_int();
		}
	}

	public Info[] info;
	public int myFaction;
	public int score;
	public int mine_num;
	public int kill_npc_num;
	public int kill_player_num;
	public int death_num;

	public UEGSS2CBattleBriefInfo()
		: base(174)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		// A count of 0 leaves info as an empty array, not null. A negative count makes the array
		// allocation throw.
		int info_count = os.unmarshal_int();
		info = new Info[info_count];
		for (int i = 0; i < info_count; i++)
		{
			info[i] = new Info();
			info[i].UnMarshal(os);
		}
		myFaction = os.unmarshal_int();
		score = os.unmarshal_int();
		mine_num = os.unmarshal_int();
		kill_npc_num = os.unmarshal_int();
		kill_player_num = os.unmarshal_int();
		death_num = os.unmarshal_int();
	}
}
