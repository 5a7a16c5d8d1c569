/*
 * Carries the reply to a bid: a result code, the auction's id and its item record. Fields are
 * written in declaration order and read back in that same order, so marshal and unmarshal must
 * change together.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: result of buying an auction.
	/// </summary>
	public class AuctionBid_Re : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTAUCTION_BID_RE;

		public int retcode;
		public long auction_id;
		public AuctionItemInfo info;

		public AuctionBid_Re() : base(PROTOCOL_TYPE)
		{
			retcode = 0;
			auction_id = 0;
			info = new AuctionItemInfo();
		}

		public override object Clone()
		{
			AuctionBid_Re o = new AuctionBid_Re();
			o.retcode = retcode;
			o.auction_id = auction_id;
			o.info = (AuctionItemInfo)info.Clone();
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(auction_id);
			os.marshal(info);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref auction_id);
			os.unmarshal(info);
			return os;
		}

		/// <summary>
		/// The int and long take a fixed 12 bytes, which leaves up to 1012 bytes for the item
		/// record before a body fails this check.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size <= 1024;
		}
	}
}
