/*
 * Holds one mine-pack summon entry and reads its five 4-byte values, 20 bytes, from a binary
 * reader; summon_range is the only Single.
 */
using System.IO;


public class SUMMON_MINE_PACK_CONFIG : DATA_CONFIG
{
	public uint mine_pack_id;
	public int num;
	public int exist_time;
	public float summon_range;
	public int unsummon_on_logout;
	
	public SUMMON_MINE_PACK_CONFIG()
	{
	}
	public override void load_data(System.IO.BinaryReader br)
	{
		mine_pack_id	=	br.ReadUInt32();
		num		=	br.ReadInt32();
		exist_time		=	br.ReadInt32();
		summon_range	=	br.ReadSingle();
		unsummon_on_logout	=	br.ReadInt32();
	}
};
