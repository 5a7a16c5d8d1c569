/*
 * Replies after an item is put on sale, with a result code followed by the new auction's record.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: an item was put on sale.
	/// </summary>
	public class AuctionOpen_Re : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTAUCTION_OPEN_RE;

		public int retcode;
		public AuctionDetail auction_detail;

		public AuctionOpen_Re() : base(PROTOCOL_TYPE)
		{
			retcode = 0;
			auction_detail = new AuctionDetail();
		}

		public override object Clone()
		{
			AuctionOpen_Re o = new AuctionOpen_Re();
			o.retcode = retcode;
			o.auction_detail = (AuctionDetail)auction_detail.Clone();
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(auction_detail);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(auction_detail);
			return os;
		}

		/// <summary>
		/// Leaves 4 bytes for retcode and at most 1020 bytes for the record.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size <= 1024;
		}
	}
}
