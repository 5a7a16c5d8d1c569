using System.IO;

/// <summary>
/// Skill blood perfusion (record 10603): the items and money a perfusion costs, growing with the
/// perfusion level and times, the level steps and the switch cost.
/// </summary>
public class BLOOD_PERFUSION_CONFIG : DATA_CONFIG
{
	public class CostItem
	{
		// One item id per profession and branch: index profession * 2 + branch.
		public int[] id = new int[10];
		public int num;
	}

	public class SwitchCost
	{
		public int id;
		public int num;
	}

	public class FillingLevelUp
	{
		public int max_addon;			// the addon value this level reaches
		public string name;
	}

	public CostItem[] costItems = new CostItem[2];
	public SwitchCost[] switchCost = new SwitchCost[2];
	public FillingLevelUp[] fillingLevelUps = new FillingLevelUp[5];
	// Per cost: item 0, item 1, money.
	public float[] filling_level_coefficient = new float[3];
	public float[] filling_times_coefficient = new float[3];
	public int max_filling_value;
	public int perfusion_cost_money;
	public int refresh_skill_type_interval;		// seconds
	public int max_random_fuse_value;

	public override void load_data(BinaryReader br)
	{
		for (int i = 0; i < costItems.Length; i++)
		{
			costItems[i] = new CostItem();
			for (int j = 0; j < costItems[i].id.Length; j++)
			{
				costItems[i].id[j] = br.ReadInt32();
			}
			costItems[i].num = br.ReadInt32();
		}
		for (int i = 0; i < switchCost.Length; i++)
		{
			switchCost[i] = new SwitchCost();
			switchCost[i].id = br.ReadInt32();
			switchCost[i].num = br.ReadInt32();
		}
		for (int i = 0; i < fillingLevelUps.Length; i++)
		{
			fillingLevelUps[i] = new FillingLevelUp();
			fillingLevelUps[i].max_addon = br.ReadInt32();
			fillingLevelUps[i].name = CommonUtility.ReadUnicodeString(br, 16);
		}
		for (int i = 0; i < filling_level_coefficient.Length; i++)
		{
			filling_level_coefficient[i] = br.ReadSingle();
		}
		for (int i = 0; i < filling_times_coefficient.Length; i++)
		{
			filling_times_coefficient[i] = br.ReadSingle();
		}
		max_filling_value = br.ReadInt32();
		perfusion_cost_money = br.ReadInt32();
		refresh_skill_type_interval = br.ReadInt32();
		max_random_fuse_value = br.ReadInt32();
	}
}
