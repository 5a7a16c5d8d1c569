/*
 * Replies after an auction is put on sale again: a result code, a mail id, then the auction
 * record. The two ints come first, so a reader has consumed 8 bytes before the record starts.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: an expired auction was put on sale again.
	/// </summary>
	public class AuctionReOpen_Re : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTAUCTION_REOPEN_RE;

		public int retcode;
		public int mail_id;
		public AuctionDetail auction_detail;

		public AuctionReOpen_Re() : base(PROTOCOL_TYPE)
		{
			retcode = 0;
			mail_id = 0;
			auction_detail = new AuctionDetail();
		}

		public override object Clone()
		{
			AuctionReOpen_Re o = new AuctionReOpen_Re();
			o.retcode = retcode;
			o.mail_id = mail_id;
			o.auction_detail = (AuctionDetail)auction_detail.Clone();
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(mail_id);
			os.marshal(auction_detail);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref mail_id);
			os.unmarshal(auction_detail);
			return os;
		}

		/// <summary>
		/// The record gets at most 1016 bytes of this 1024-byte cap.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size <= 1024;
		}
	}
}
