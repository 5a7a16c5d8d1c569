/*
 * Reads quality, upgrade_num and cultivate_size, then all 20 Cultivate_Info entries of six ints
 * each (480 bytes), whatever cultivate_size holds.
 */
using System.IO;
public class MOUNT_EQUIP_SLOT_UPGRADE_CONFIG : DATA_CONFIG
{
	public struct Cultivate_Info
	{
		public int					id;		// id
		public int num;		// num
		public int id2;		// id2
		public int num2;	// num2
		public int percent;		//概率
		public int level;		// 成长值
	}
    public int              quality;            // quality
    public int              upgrade_num;                // upgrade_num
    public int              cultivate_size;         // cultivate_size
    public Cultivate_Info[] info = new Cultivate_Info[20];         //最多20个条目

	public override void load_data(BinaryReader br)
	{
        quality = br.ReadInt32();
        upgrade_num = br.ReadInt32();
        cultivate_size = br.ReadInt32();
        for (int i = 0; i < info.Length; ++i)
        {
            // info is an array of structs, so these writes go into the stored element. The read
            // order is id, num, id2, num2, percent, level.
            info[i].id = br.ReadInt32();
            info[i].num = br.ReadInt32();
            info[i].id2 = br.ReadInt32();
            info[i].num2 = br.ReadInt32();
            info[i].percent = br.ReadInt32();
            info[i].level = br.ReadInt32();
        }
        
	}
}
