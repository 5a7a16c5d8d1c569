using System.IO;

/// <summary>
/// An item record (ID_SPACE_ESSENCE). Every item starts with the common ITEM_PROP block, which
/// DataMan reads before the item's own load_data.
/// </summary>
public class DATA_ESSENCE : DATA_BASE
{
	public ITEM_PROP item_prop;

	/// <summary>
	/// Reads the twelve 4-byte ITEM_PROP fields in declaration order.
	/// </summary>
	public void load_item_prop(BinaryReader br)
	{
		item_prop.item_quality = br.ReadInt32();
		item_prop.drop_model = br.ReadUInt32();
		item_prop.icon_path = br.ReadUInt32();
		item_prop.sell_price = br.ReadInt32();
		item_prop.pile_num_max = br.ReadInt32();
		item_prop.max_hold = br.ReadInt32();
		item_prop.proc_type = br.ReadUInt32();
		item_prop.auction_type0 = br.ReadInt32();
		item_prop.auction_type1 = br.ReadInt32();
		item_prop.auction_type2 = br.ReadInt32();
		item_prop.auction_price_min = br.ReadUInt32();
		item_prop.auction_price_max = br.ReadUInt32();
	}
}
