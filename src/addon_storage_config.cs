/*
 * Reads a count and then twelve package id and rate pairs, 100 bytes in all; every slot is read
 * whatever value num holds.
 */
using System.IO;

public class ADDON_STORAGE_CONFIG: DATA_CONFIG
{

	public int num;
	public struct PACKAGE_PROB
	{
		public int id_package;
		public float package_rate;
	}
	public PACKAGE_PROB[] packages = new PACKAGE_PROB[12];

	public override void load_data(System.IO.BinaryReader br)
	{
		num = br.ReadInt32();
		for (int i = 0; i < packages.Length; i++)
		{
			packages[i].id_package = br.ReadInt32();
			packages[i].package_rate = br.ReadSingle();
		}
	}
}
