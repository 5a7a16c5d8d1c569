/*
 * Replies with a role's own auctions and its auction mails, after a result code and an unlock
 * value. Both lists are written as a compact count followed by each record, auctions first.
 * Unmarshal reads them in that order and clears each list before filling it. Clone copies both
 * lists record by record.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: the role's own auctions and auction mails.
	/// </summary>
	public class AuctionOpenSelfShop_Re : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTAUCTION_OPEN_SELF_SHOP_RE;

		public int retcode;
		public int auction_bar_unlocked;
		public RpcDataVector<AuctionDetail> auction_details;
		public RpcDataVector<Mail> auction_mails;

		public AuctionOpenSelfShop_Re() : base(PROTOCOL_TYPE)
		{
			retcode = 0;
			auction_bar_unlocked = 0;
			auction_details = new RpcDataVector<AuctionDetail>();
			auction_mails = new RpcDataVector<Mail>();
		}

		public override object Clone()
		{
			AuctionOpenSelfShop_Re o = new AuctionOpenSelfShop_Re();
			o.retcode = retcode;
			o.auction_bar_unlocked = auction_bar_unlocked;
			o.auction_details = (RpcDataVector<AuctionDetail>)auction_details.Clone();
			o.auction_mails = (RpcDataVector<Mail>)auction_mails.Clone();
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(auction_bar_unlocked);
			os.marshal(auction_details);
			os.marshal(auction_mails);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref auction_bar_unlocked);
			os.unmarshal(auction_details);
			os.unmarshal(auction_mails);
			return os;
		}

		/// <summary>
		/// The two ints take 8 bytes, so both lists together, counts included, must fit in the
		/// remaining 65528 bytes.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size <= 65536;
		}
	}
}
