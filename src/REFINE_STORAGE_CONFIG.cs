/*
 * Holds a package table and reads num followed by all 24 id/weight pairs, 196 bytes, from a binary
 * reader.
 */
using System.IO;


public class REFINE_STORAGE_CONFIG : DATA_CONFIG
{
	public struct PROP {
		public int id_tmpl;//包裹物品模板ID
		public float rate_tmpl;//模版中物品份额权重
	}
	//包裹物品数量
	public int num;
	//奖励物品模版
	public REFINE_STORAGE_CONFIG.PROP[] packages = new REFINE_STORAGE_CONFIG.PROP[24];
	
	public REFINE_STORAGE_CONFIG()
	{
	}
	public override void load_data(System.IO.BinaryReader br)
	{
		// num does not bound the loop, so every slot is read.
		num		=	br.ReadInt32();
		for (int i = 0; i < packages.Length; i++) {
			packages[i].id_tmpl = br.ReadInt32();
			packages[i].rate_tmpl = br.ReadSingle();
		}
	}
}
