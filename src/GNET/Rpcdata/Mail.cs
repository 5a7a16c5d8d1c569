/*
 * Encodes a mail as a nested MailHeader, the body in context, an attached money amount and an
 * attached AuctionItemInfo, in that order.
 */
using GNET.Common;

namespace GNET.Rpcdata
{
	/// <summary>
	/// A mail with its attachments.
	/// </summary>
	public class Mail : MarshalData
	{
		public MailHeader header;
		public Octets context;
		public uint attach_money;
		/// <summary>
		/// The constructor creates an empty one, so a mail without an item still writes a zeroed
		/// AuctionItemInfo.
		/// </summary>
		public AuctionItemInfo attach_item;

		public Mail()
		{
			header = new MailHeader();
			context = new Octets();
			attach_money = 0;
			attach_item = new AuctionItemInfo();
		}

		/// <summary>
		/// header and attach_item are cloned through their own Clone methods, context through
		/// Octets.Clone.
		/// </summary>
		public override object Clone()
		{
			Mail o = new Mail();
			o.header = (MailHeader)header.Clone();
			o.context = (Octets)context.Clone();
			o.attach_money = attach_money;
			o.attach_item = (AuctionItemInfo)attach_item.Clone();
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(header);
			os.marshal(context);
			os.marshal(attach_money);
			os.marshal(attach_item);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(header);
			os.unmarshal(context);
			os.unmarshal(ref attach_money);
			os.unmarshal(attach_item);
			return os;
		}
	}
}
