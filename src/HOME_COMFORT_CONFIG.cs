/*
 * Reads five comfort tiers, each a float condition, an int name and a float coefficient (12 bytes
 * per tier, 60 in all). A new ComfortConfig is created for each slot and parses its own fields in
 * that order.
 */
using System.IO;
//home_comfort.txt
public class HOME_COMFORT_CONFIG : DATA_CONFIG 
{
	public class ComfortConfig
	{

		public float			condition;//家园舒适度条件
		public int			    name;//名称
		public float			coefficient;//影响的倍数系数

		public void load_data(BinaryReader br)
		{
            condition = br.ReadSingle();
            name = br.ReadInt32();
            coefficient = br.ReadSingle();
        }
	}

	// id 不储存
	public ComfortConfig[]  mconfig = new ComfortConfig[5];

	public override void load_data(BinaryReader br)
	{
        for (int i = 0; i < mconfig.Length; ++i)
        {
            mconfig[i] = new ComfortConfig();
            mconfig[i].load_data(br);
        }
	}
}
