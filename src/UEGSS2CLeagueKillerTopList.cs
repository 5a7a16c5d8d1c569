/*
 * Reads a long leagueId, then an int count and that many KillerInfo entries.
 */
using GNET.Common;

public class UEGSS2CLeagueKillerTopList : UEGSCmd
{
	public class KillerInfo
	{
		public int prof;
		public int gender;
		public string name;
		public int kills;
		public int score;
		public long roleId;

		/// <summary>
		/// Each entry reads prof and gender as ints, a name decoded with the "Unicode" encoding
		/// name, kills and score, and finally a long roleId.
		/// </summary>
		public void UnMarshal(OctetsStreamLE os)
		{
			prof = os.unmarshal_int();
			gender = os.unmarshal_int();
			name = os.unmarshal_String("Unicode");
			kills = os.unmarshal_int();
			score = os.unmarshal_int();
			roleId = os.unmarshal_long();
		}
	}

	public long leagueId;
	public KillerInfo[] killerInfos;

	public UEGSS2CLeagueKillerTopList()
		: base((int)UEGSCmdOpcode.GSCMD_S2C_LEAGUE_KILLER_TOPLIST)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		leagueId = os.unmarshal_long();
		int killerInfos_count = os.unmarshal_int();
		// The count is not stored; killerInfos.Length holds it.
		killerInfos = new KillerInfo[killerInfos_count];
		for (int i = 0; i < killerInfos_count; i++)
		{
			killerInfos[i] = new KillerInfo();
			killerInfos[i].UnMarshal(os);
		}
	}
}
