/*
 * Reads one sacrifice entry as five ints: item id, item count, minimum and maximum level, and
 * weight.
 */
using System.IO;

public class SACRIFICE_CONFIG : DATA_CONFIG
{
    public struct SacrificeData
    {
        public int ItemId;
        public int ItemCount;
        public int LevelMin;
        public int LevelMax;
        public int Weight;
    }
    public SACRIFICE_CONFIG.SacrificeData info;
    
    public override void load_data(BinaryReader br)
    {
        // Assigning a new struct resets every field to zero before the five reads overwrite them.
        info = new SACRIFICE_CONFIG.SacrificeData();
        info.ItemId = br.ReadInt32();
        info.ItemCount = br.ReadInt32();
        info.LevelMin = br.ReadInt32();
        info.LevelMax = br.ReadInt32();
        info.Weight = br.ReadInt32();
    }
};
