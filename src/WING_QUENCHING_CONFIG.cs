using System.IO;

/// <summary>
/// Wing quenching (refinement): the points a wing opens, where they stand on screen, the value
/// bands of their qualities and what a quench costs.
/// </summary>
public class WING_QUENCHING_CONFIG : DATA_CONFIG
{
	public class QuenchingQuality
	{
		public int lowerLimit;
		public int upperLimit;
	}

	public class QuenchingPointPosition
	{
		public float x;
		public float y;
	}

	public int quench_point_count;
	// Bands in ascending order of upperLimit.
	public QuenchingQuality[] quenchingQualities = new QuenchingQuality[5];
	public QuenchingPointPosition[] quenchingScreenPoints = new QuenchingPointPosition[10];
	public int consumeItemTid;
	public int consumeItemNum;
	public int fee;
	public float suc_prob_uint;				// success chance per material unit
	public int type_only_fee;
	public float type_only_suc_prob_uint;

	public override void load_data(BinaryReader br)
	{
		quench_point_count = br.ReadInt32();
		for (int i = 0; i < quenchingQualities.Length; i++)
		{
			quenchingQualities[i] = new QuenchingQuality();
			quenchingQualities[i].lowerLimit = br.ReadInt32();
			quenchingQualities[i].upperLimit = br.ReadInt32();
		}
		for (int i = 0; i < quenchingScreenPoints.Length; i++)
		{
			quenchingScreenPoints[i] = new QuenchingPointPosition();
			quenchingScreenPoints[i].x = br.ReadSingle();
			quenchingScreenPoints[i].y = br.ReadSingle();
		}
		consumeItemTid = br.ReadInt32();
		consumeItemNum = br.ReadInt32();
		fee = br.ReadInt32();
		suc_prob_uint = br.ReadSingle();
		type_only_fee = br.ReadInt32();
		type_only_suc_prob_uint = br.ReadSingle();
	}
}
