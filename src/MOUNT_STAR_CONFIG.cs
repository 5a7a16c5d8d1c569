/*
 * Holds ten Single star-up ratios and reads all of them, 40 bytes, from a binary reader.
 */
using System.IO;


public class MOUNT_STAR_CONFIG : DATA_CONFIG
{
	public float[] up_star_ratio= new float[10];
	
	public MOUNT_STAR_CONFIG()
	{
	}
	public override void load_data(System.IO.BinaryReader br)
	{
		for(int i = 0; i < up_star_ratio.Length; i++)
		{
			up_star_ratio[i]		=	br.ReadSingle();
		}
	}
}
