using System.IO;

/// <summary>
/// A furniture upgrade template: the furniture of each house tier, and for each tier the items
/// it costs to upgrade a piece from a lower tier.
/// </summary>
public class FURNITURE_UPGRADE_CONFIG : DATA_CONFIG
{
	public class UpgradeConfig
	{
		public class FurnitureCost
		{
			public class CostItem
			{
				public uint tid;
				public int count;
			}

			public CostItem[] cost = new CostItem[4];

			public void load_data(BinaryReader br)
			{
				for (int i = 0; i < cost.Length; i++)
				{
					cost[i] = new CostItem();
					cost[i].tid = br.ReadUInt32();
					cost[i].count = br.ReadInt32();
				}
			}
		}

		public uint furniture;
		// costLst[level]: upgrading from the piece of tier index level to this tier.
		public FurnitureCost[] costLst = new FurnitureCost[5];

		public void load_data(BinaryReader br)
		{
			furniture = br.ReadUInt32();
			for (int i = 0; i < costLst.Length; i++)
			{
				costLst[i] = new FurnitureCost();
				costLst[i].load_data(br);
			}
		}
	}

	// Indexed by house type.
	public UpgradeConfig[] mconfig = new UpgradeConfig[5];

	public override void load_data(BinaryReader br)
	{
		for (int i = 0; i < mconfig.Length; i++)
		{
			mconfig[i] = new UpgradeConfig();
			mconfig[i].load_data(br);
		}
	}
}
