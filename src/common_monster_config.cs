/*
 * Reads 200 four-byte monster ids into one flat array, 800 bytes per record.
 */
using System.IO;

public class COMMON_MONSTER_CONFIG: DATA_CONFIG
{
	public int[] monster_id = new int[50 * 4];
	public override void load_data(System.IO.BinaryReader br)
	{
		for (int i = 0;i < monster_id.Length;i ++)
		{
			monster_id[i] = br.ReadInt32();
		}	
	}
}
