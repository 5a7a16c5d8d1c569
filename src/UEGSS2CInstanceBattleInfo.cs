/*
 * Reads a short count, an int used_time, then count BattleInfo entries of long roleid, int damage
 * and two bytes.
 */
using GNET.Common;

public class UEGSS2CInstanceBattleInfo : UEGSCmd
{
	public class BattleInfo
	{
		public long roleid;
		public int damage;
		public byte prof;
		public byte gender;

		public void UnMarshal(OctetsStreamLE os)
		{
			roleid = os.unmarshal_long();
			damage = os.unmarshal_int();
			prof = os.unmarshal_byte();
			gender = os.unmarshal_byte();
		}
	}

	public short count;
	public int used_time;
	public BattleInfo[] battleInfos;

	public UEGSS2CInstanceBattleInfo()
		: base(166)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		count = os.unmarshal_short();
		used_time = os.unmarshal_int();
		// used_time sits between the count and the list, so count is held until the array is
		// built; zero yields an empty array.
		battleInfos = new BattleInfo[count];
		for (int i = 0; i < count; i++)
		{
			battleInfos[i] = new BattleInfo();
			battleInfos[i].UnMarshal(os);
		}
	}
}
