/*
 * Reads a furniture suite: three ints, then 30 furniture ids as one block and 30 livable bonuses
 * as a second block, 252 bytes in all. The loops always read all 30 slots, whatever count holds.
 */
using System.IO;
public class FURNITURE_SUITE_CONFIG : DATA_CONFIG 
{
	public int                      style_name;       //整装风格的名称, nameId
	public int                      suite_name;       //整装的名称, nameId
	public int                      count;           //整装内至少0个家具

	public uint[]					furniture_id = new uint[30];      //家具库表ID
	public uint[]					addon_livable = new uint[30];		//家具带来的宜居度加成

	public override void load_data(BinaryReader br)
	{
        style_name = br.ReadInt32();
        suite_name = br.ReadInt32();
        count = br.ReadInt32();
        for (int i = 0; i < furniture_id.Length; ++i)
        {
            furniture_id[i] = br.ReadUInt32();
        }
        for (int i = 0; i < addon_livable.Length; ++i)
        {
            addon_livable[i] = br.ReadUInt32();
        }
	}
}
