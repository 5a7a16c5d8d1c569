/*
 * Holds a 200-entry Int32 weight table and reads all of it, 800 bytes, from a binary reader.
 */
using System.IO;


public class LEVEL_ADAPT_WEIGHT_CONFIG : DATA_CONFIG
{
	public int[] weight	= new int[200];
	
	public LEVEL_ADAPT_WEIGHT_CONFIG()
	{
	}
	public override void load_data(System.IO.BinaryReader br)
	{
		for(int i = 0; i < weight.Length; i++)
		{
			weight[i]		=	br.ReadInt32();
		}
	}
}
