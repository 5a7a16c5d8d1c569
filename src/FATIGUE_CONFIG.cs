/*
 * Reads a maximum fatigue value, two level entries of one int and three floats each, then ten
 * clearing costs, 19 four-byte values in all.
 */
using System.IO;

public class FATIGUE_CONFIG : DATA_CONFIG
{
	public struct LevelData
	{
        public int fatigue_value;
        public float exp_ratio;
        public float money_ratio;
        public float drop_ratio;
	}
	public int max_fatigue_value;
    public FATIGUE_CONFIG.LevelData[] level_data = new FATIGUE_CONFIG.LevelData[2];
    public int[] clear_times_cost_vital = new int[10];
	public override void load_data( BinaryReader br )
	{
		max_fatigue_value = br.ReadInt32();
		for (int i = 0; i < level_data.Length; ++i)
		{
            level_data[i].fatigue_value = br.ReadInt32();
            // The three ratios are read as 4-byte floats with ReadSingle, not as ints, so the
            // stream must hold them in that form.
            level_data[i].exp_ratio = br.ReadSingle();
            level_data[i].money_ratio = br.ReadSingle();
            level_data[i].drop_ratio = br.ReadSingle();
		}

        for (int i = 0; i < clear_times_cost_vital.Length; ++i)
		{
			clear_times_cost_vital[i] = br.ReadInt32();
		}
	}
}
