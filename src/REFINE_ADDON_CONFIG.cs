/*
 * Holds one refine add-on entry and reads its nine 4-byte values, 36 bytes, from a binary reader
 * in declaration order.
 */
using System.IO;


public class REFINE_ADDON_CONFIG : DATA_CONFIG
{
	//词条组ID
	public uint desc_text;
	//属性ID
	public uint prop_type;
	//属性最小值
	public uint prop_set;
	//属性值下限
	public float low;
	//属性值上限
	public float high;
	//随机范围
	public int diff;	
	//增加战斗力，备用
	public int combat;
	//属性值乘算因子，例如降17.8%则填-0.178
	public float param;
	//备用
	public int reserve;
	
	public REFINE_ADDON_CONFIG()
	{
	}
	public override void load_data(System.IO.BinaryReader br)
	{
		desc_text		=	br.ReadUInt32();
		prop_type	=	br.ReadUInt32();
		prop_set		=	br.ReadUInt32();
		low		=	br.ReadSingle();
		high	=	br.ReadSingle();
		// diff is an Int32 read between the Single bounds and combat, and it is not derived from
		// low and high.
		diff=	br.ReadInt32();		
		combat	=	br.ReadInt32();
		param		=	br.ReadSingle();
		reserve	=	br.ReadInt32();
	}
}
