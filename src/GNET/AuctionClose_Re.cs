/*
 * Replies that an auction was closed, pairing the auction id with a mail id and a result code;
 * marshal and unmarshal go through the three fields in one fixed order.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: an auction was taken off sale into a mail.
	/// </summary>
	public class AuctionClose_Re : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTAUCTION_CLOSE_RE;

		public int retcode;
		public long auction_id;
		public int mail_id;

		public AuctionClose_Re() : base(PROTOCOL_TYPE)
		{
			retcode = 0;
			auction_id = 0;
			mail_id = 0;
		}

		public override object Clone()
		{
			AuctionClose_Re o = new AuctionClose_Re();
			o.retcode = retcode;
			o.auction_id = auction_id;
			o.mail_id = mail_id;
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(auction_id);
			os.marshal(mail_id);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref auction_id);
			os.unmarshal(ref mail_id);
			return os;
		}

		/// <summary>
		/// The body is always 16 bytes (4 + 8 + 4), well under this 64-byte cap.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size <= 64;
		}
	}
}
