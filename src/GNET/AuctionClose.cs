using GNET.Common;

namespace GNET
{
	/// <summary>
	/// Client to server: takes one of the host's listings off sale; the item comes back by mail. The answer is AuctionClose_Re.
	/// </summary>
	public class AuctionClose : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTAUCTION_CLOSE;

		public long roleid;
		public long auction_id;

		public AuctionClose() : base(PROTOCOL_TYPE)
		{
		}

		public override object Clone()
		{
			return MemberwiseClone();
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			return os.marshal(roleid).marshal(auction_id);
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			return os.unmarshal(ref roleid).unmarshal(ref auction_id);
		}

		internal override bool SizePolicy(int size)
		{
			return size <= 64;
		}
	}
}
