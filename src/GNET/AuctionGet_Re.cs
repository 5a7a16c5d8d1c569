/*
 * Replies with one auction record and a result code. Clone copies the record through its own
 * Clone, so the copy doesn't share it with the original.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: one auction.
	/// </summary>
	public class AuctionGet_Re : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTAUCTION_GET_RE;

		public int retcode;
		public AuctionDetail auction_detail;

		public AuctionGet_Re() : base(PROTOCOL_TYPE)
		{
			retcode = 0;
			auction_detail = new AuctionDetail();
		}

		public override object Clone()
		{
			AuctionGet_Re o = new AuctionGet_Re();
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
		/// Leaves 4 bytes for retcode and up to 1020 bytes for the record.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size <= 1024;
		}
	}
}
