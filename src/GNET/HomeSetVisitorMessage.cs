/*
 * Request 1561 carrying owner_id, visitor_id, a content Octets buffer and an int trigger_type,
 * encoded in that order. content is the only reference field. The constructor makes it empty, and
 * Clone clones it. Unmarshal fills the existing buffer between visitor_id and trigger_type, so its
 * position decides where trigger_type is read from.
 */
namespace GNET
{

	
	/// <summary>
	/// 增加留言
	/// </summary>
	public class HomeSetVisitorMessage : Protocol
	{
		/// <summary>
		/// 增加留言
		/// </summary>
		public const int PROTOCOL_TYPE = 1561;

		public long owner_id;
		public long visitor_id;
		public GNET.Common.Octets content;
		public int trigger_type;

		public HomeSetVisitorMessage() : base(PROTOCOL_TYPE)
		{
			owner_id = 0L;
			visitor_id = 0L;
			content = new GNET.Common.Octets();
			trigger_type = 0;
		}

		public override object Clone()
		{
			return new HomeSetVisitorMessage(){owner_id = owner_id,visitor_id = visitor_id,content = (GNET.Common.Octets)content.Clone(),trigger_type = trigger_type,};
		}

		public override GNET.Common.OctetsStream marshal(GNET.Common.OctetsStream os)
		{
			os.marshal(owner_id);
			os.marshal(visitor_id);
			os.marshal(content);
			os.marshal(trigger_type);
			return os;
		}

		public override GNET.Common.OctetsStream unmarshal(GNET.Common.OctetsStream os)
		{
			os.unmarshal(ref owner_id);
			os.unmarshal(ref visitor_id);
			os.unmarshal(content);
			os.unmarshal(ref trigger_type);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// The limit is 409600, as for the visitor message list messages.
			return size <= 409600;
		}
	}
}
