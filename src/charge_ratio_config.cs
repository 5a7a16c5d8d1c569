/*
 * Loads four six-slot tables from a binary stream in the order green, blue, purple, orange. That
 * is 24 four-byte values, so each record takes 96 bytes.
 */
using System.IO;

public class CHARGE_RATIO_CONFIG: DATA_CONFIG
{

	public float[] greenProb = new float[6];
	public float[] blueProb  = new float[6];
	public float[] purpleProb = new float[6];
	public float[] orangeProb = new float[6];

	public override void load_data(System.IO.BinaryReader br)
	{
		for (int i = 0; i < greenProb.Length; i++)
		{
			greenProb[i] = br.ReadInt32();
		}
		for (int i = 0; i < blueProb.Length; i++)
		{
			blueProb[i] = br.ReadInt32();
		}
		for (int i = 0; i < purpleProb.Length; i++)
		{
			purpleProb[i] = br.ReadInt32();
		}
		for (int i = 0; i < orangeProb.Length; i++)
		{
			orangeProb[i] = br.ReadInt32();
		}
	}
}
