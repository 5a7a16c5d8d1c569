/*
 * Replies to a filtered search with a result code, two paging ints and a list of auction records.
 * The list is written as a compact count followed by each record. Unmarshal clears the list before
 * refilling it, so a reused instance holds only the new page.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: a page of auctions matching a search.
	/// </summary>
	public class AuctionListWithFilters_Re : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTAUCTION_LIST_WITH_FILTERS_RE;

		public int retcode;
		public int begin;
		public int total;
		public RpcDataVector<AuctionDetail> auction_details;

		public AuctionListWithFilters_Re() : base(PROTOCOL_TYPE)
		{
			retcode = 0;
			begin = 0;
			total = 0;
			auction_details = new RpcDataVector<AuctionDetail>();
		}

		public override object Clone()
		{
			AuctionListWithFilters_Re o = new AuctionListWithFilters_Re();
			o.retcode = retcode;
			o.begin = begin;
			o.total = total;
			o.auction_details = (RpcDataVector<AuctionDetail>)auction_details.Clone();
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(begin);
			os.marshal(total);
			os.marshal(auction_details);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref begin);
			os.unmarshal(ref total);
			os.unmarshal(auction_details);
			return os;
		}

		/// <summary>
		/// The three ints take a fixed 12 bytes, leaving 65524 bytes for the count and the records.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size <= 65536;
		}
	}
}
