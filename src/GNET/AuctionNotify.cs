/*
 * Notifies the client with only the id of a sold auction; the body is a single big-endian long.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: one of the role's auctions was sold.
	/// </summary>
	public class AuctionNotify : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTPTAUCTION_NOTIFY;

		public long auction_id;

		public AuctionNotify() : base(PROTOCOL_TYPE)
		{
			auction_id = 0;
		}

		public override object Clone()
		{
			AuctionNotify o = new AuctionNotify();
			o.auction_id = auction_id;
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(auction_id);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref auction_id);
			return os;
		}

		/// <summary>
		/// The body is always 8 bytes, so it always fits this 32-byte cap.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size <= 32;
		}
	}
}
