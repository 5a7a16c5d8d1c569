/*
 * Reads 100 upgrade_material entries of three (itemId, itemNum) pairs, 2400 bytes, then 100 money
 * values and 100 ratios. The money values and ratios form two separate 400-byte blocks instead of
 * being interleaved per entry.
 */
using System.IO;
public class UPGRADE_EQUIP_CONFIG : DATA_CONFIG
{
	public class upgrade_material
	{
		public material_item[] material = new material_item[3];  

		public void load_data(BinaryReader br)
		{
            for (int i = 0; i < material.Length; ++i)
            {
                // material holds structs, so its elements start zeroed and these writes fill them
                // in place without allocating anything.
                material[i].itemId = br.ReadUInt32();
                material[i].itemNum = br.ReadUInt32();
            }
        }
	};
	public struct material_item
	{
		public uint itemId;                // 背包中的项目
		public uint itemNum;                // 数量
	};

	public  upgrade_material[]	all_upgrage_material = new upgrade_material[100];
	public  uint[]	all_upgrade_momey = new uint[100];
	public  float[]	all_upgrade_ratio = new float[100];

	public override void load_data(BinaryReader br)
	{
        for (int i = 0; i < all_upgrage_material.Length; ++i)
        {
            all_upgrage_material[i] = new upgrade_material();
            all_upgrage_material[i].load_data(br);
        }
        for (int i = 0; i < all_upgrade_momey.Length; ++i)
        {
            all_upgrade_momey[i] = br.ReadUInt32();
        }
        for (int i = 0; i < all_upgrade_ratio.Length; ++i)
        {
            all_upgrade_ratio[i] = br.ReadSingle();
        }
	}
}
