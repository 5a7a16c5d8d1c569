/*
 * Encodes an item id, a count, a price and an item blob; AuctionDetail and Mail both nest it, so
 * changing it changes both of their layouts.
 */
using GNET.Common;

namespace GNET.Rpcdata
{
	/// <summary>
	/// The item of an auction and its price.
	/// </summary>
	public class AuctionItemInfo : MarshalData
	{
		public uint item_id;
		public int count;
		public uint price;
		public Octets item;

		public AuctionItemInfo()
		{
			item_id = 0;
			count = 0;
			price = 0;
			item = new Octets();
		}

		/// <summary>
		/// Only item is cloned; the three numbers are plain value copies.
		/// </summary>
		public override object Clone()
		{
			AuctionItemInfo o = new AuctionItemInfo();
			o.item_id = item_id;
			o.count = count;
			o.price = price;
			o.item = (Octets)item.Clone();
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(item_id);
			os.marshal(count);
			os.marshal(price);
			os.marshal(item);
			return os;
		}

		/// <summary>
		/// Reads in marshal's order, filling item into the Octets the constructor created.
		/// </summary>
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref item_id);
			os.unmarshal(ref count);
			os.unmarshal(ref price);
			os.unmarshal(item);
			return os;
		}
	}
}
