/*
 * Loads a fixed 136-byte record. It holds six requirement integers, two share values, three 64-bit
 * amounts for experience and the money range, then ten monster id and count pairs.
 */
using System.IO;

public class COPY_WIPEOUT_CONFIG:DATA_CONFIG
{
	public int copy_id;
	public int require_level;
	public int require_vital;
	public int require_normal_slot_num;
	public int require_equip_slot_num;
	public int require_servant_slot_num;
	public int[] share_eva = new int[2];
	public long exp;
	public long min_money;
	public long max_money;
	public class WIPEOUT_MONSTER
	{
		public int monster_id;
		public int monster_num;
	}
	public WIPEOUT_MONSTER[] monsters = new WIPEOUT_MONSTER[10];

	public override void load_data(System.IO.BinaryReader br)
	{
		copy_id = br.ReadInt32(); 
		require_level = br.ReadInt32(); 
		require_vital = br.ReadInt32(); 
		require_normal_slot_num = br.ReadInt32(); 
		require_equip_slot_num = br.ReadInt32(); 
		require_servant_slot_num = br.ReadInt32(); 
		for (int i = 0; i < share_eva.Length; i ++)
		{
			share_eva[i] = br.ReadInt32(); 
		}
		// These three are 8-byte reads, unlike the 4-byte fields before and after them.
		exp = br.ReadInt64(); 
		min_money = br.ReadInt64();        
		max_money = br.ReadInt64();
		for (int i = 0; i < monsters.Length; i ++)
		{
			// Each slot needs its own object because WIPEOUT_MONSTER is a class.
			monsters[i] = new WIPEOUT_MONSTER();
			monsters[i].monster_id = br.ReadInt32(); 
			monsters[i].monster_num = br.ReadInt32(); 
		}
	}
}
