/*
 * Encodes an auction record as two ids, a nested AuctionItemInfo, an end time and a status byte,
 * in declaration order; unlike the protocols it has no size cap of its own.
 */
using GNET.Common;

namespace GNET.Rpcdata
{
	/// <summary>
	/// An auction: the item on sale, its seller and when it ends.
	/// </summary>
	public class AuctionDetail : MarshalData
	{
		public long auction_id;
		public long seller_roleid;
		public AuctionItemInfo info;
		public int end_time;
		public byte status;

		public AuctionDetail()
		{
			auction_id = 0;
			seller_roleid = 0;
			info = new AuctionItemInfo();
			end_time = 0;
			status = 0;
		}

		public override object Clone()
		{
			AuctionDetail o = new AuctionDetail();
			o.auction_id = auction_id;
			o.seller_roleid = seller_roleid;
			// Calls AuctionItemInfo.Clone, so the copy gets its own item info object rather than
			// this one's.
			o.info = (AuctionItemInfo)info.Clone();
			o.end_time = end_time;
			o.status = status;
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(auction_id);
			os.marshal(seller_roleid);
			// info is written as nested data between the ids and end_time, so AuctionItemInfo's
			// own field order becomes part of this layout.
			os.marshal(info);
			os.marshal(end_time);
			os.marshal(status);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref auction_id);
			os.unmarshal(ref seller_roleid);
			os.unmarshal(info);
			os.unmarshal(ref end_time);
			os.unmarshal(ref status);
			return os;
		}
	}
}
