/*
 * Reply carrying a result code and the count of unlocked auction slots, written and read as
 * retcode then auction_bar_unlocked. Both are ints, so Clone is a plain copy. SizePolicy accepts
 * sizes up to 32.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: the number of unlocked auction slots.
	/// </summary>
	public class UnlockAuctionBar_Re : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTUNLOCKAUCTIONBAR_RE;

		public int retcode;
		/// <summary>
		/// A plain int count; nothing here bounds it or checks it against retcode.
		/// </summary>
		public int auction_bar_unlocked;

		public UnlockAuctionBar_Re() : base(PROTOCOL_TYPE)
		{
			retcode = 0;
			auction_bar_unlocked = 0;
		}

		public override object Clone()
		{
			UnlockAuctionBar_Re o = new UnlockAuctionBar_Re();
			o.retcode = retcode;
			o.auction_bar_unlocked = auction_bar_unlocked;
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(auction_bar_unlocked);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref auction_bar_unlocked);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			return size <= 32;
		}
	}
}
