/*
 * Fills one record from a binary stream as 32 bytes in this order: affix, description text id,
 * five addon property ids, then fight power.
 */
using System.IO;

public class ADDON_PACKAGE_CONFIG: DATA_CONFIG
{
	public int affix;
	public uint desc_text;
	public int[] id_addon_prop = new int[5];
	public int fight_power;

	public override void load_data(System.IO.BinaryReader br)
	{
		affix = br.ReadInt32();
		desc_text = br.ReadUInt32();
		for (int i = 0; i < id_addon_prop.Length; i++)
		{
			id_addon_prop[i] = br.ReadInt32();
		}
		fight_power = br.ReadInt32();
	}
}
