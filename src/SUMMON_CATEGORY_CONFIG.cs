/*
 * Holds 32 Int32 maximum counts and reads them all, 128 bytes, from a binary reader.
 */
using System.IO;


public class SUMMON_CATEGORY_CONFIG : DATA_CONFIG
{
	public int[]	max_count	= new int[32];
	
	public SUMMON_CATEGORY_CONFIG()
	{
	}
	public override void load_data(System.IO.BinaryReader br)
	{
		for(int i = 0; i < max_count.Length; i++)
		{
			max_count[i]		=	br.ReadInt32();
		}
	}
};
