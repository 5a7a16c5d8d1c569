/*
 * Reads a 12-byte record: unsigned title id, signed duration, unsigned prop id.
 */
using System.IO;

public class TITLE_PROP_CONFIG: DATA_CONFIG
{
	public uint id_title;
	public int duration;
	public uint id_prop;

	public override void load_data(BinaryReader br)
	{
		id_title = br.ReadUInt32();
		duration = br.ReadInt32();
		id_prop = br.ReadUInt32();
	}
}
