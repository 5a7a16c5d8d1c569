using GNET.Common;

namespace GNET
{
	/// <summary>
	/// Client to server: buys an auction listing at its price. The answer is AuctionBid_Re.
	/// </summary>
	public class AuctionBid : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTAUCTION_BID;

		public long roleid;
		public long auction_id;
		public uint price;

		public AuctionBid() : base(PROTOCOL_TYPE)
		{
		}

		public override object Clone()
		{
			return MemberwiseClone();
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			return os.marshal(roleid).marshal(auction_id).marshal(price);
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			return os.unmarshal(ref roleid).unmarshal(ref auction_id).unmarshal(ref price);
		}

		internal override bool SizePolicy(int size)
		{
			return size <= 64;
		}
	}
}
