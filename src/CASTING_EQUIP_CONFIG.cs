/*
 * Fills a config record from a binary stream: three material id/count pairs, then a money amount.
 */
using System.IO;

public class CASTING_EQUIP_CONFIG : DATA_CONFIG
{
    public uint needMoney;
    public struct material_item
    {
        public uint itemId;
        public uint itemNum;
    }
    public material_item[] materials = new material_item[3];
    
    public override void load_data(BinaryReader br)
    {
        for (int i = 0; i < materials.Length; i++)
        {
            materials[i] = new material_item();
            materials[i].itemId = br.ReadUInt32();
            materials[i].itemNum = br.ReadUInt32();
        }
        // Read after all material pairs, so the stream must hold 24 bytes of materials before it.
        needMoney = br.ReadUInt32();
    }
}
