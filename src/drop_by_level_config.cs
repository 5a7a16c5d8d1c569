/*
 * Reads 200 four-byte drop table ids into one flat array, 800 bytes per record.
 */
using System.IO;

public class DROP_BY_LEVEL_CONFIG: DATA_CONFIG
{
	public int[] drop_table_id = new int[50 * 4];
	public override void load_data(System.IO.BinaryReader br)
	{
		for (int i = 0;i < drop_table_id.Length;i ++)
		{
			drop_table_id[i] = br.ReadInt32();
		}	
	}
}
