/*
 * Request 1559 carrying owner_id and visitor_id as two longs, encoded with the owner first.
 */
namespace GNET
{

	
	/// <summary>
	/// 获取留言列表
	/// </summary>
	public class HomeGetVisitorMessage : Protocol
	{
		/// <summary>
		/// 获取留言列表
		/// </summary>
		public const int PROTOCOL_TYPE = 1559;

		public long owner_id;
		public long visitor_id;

		public HomeGetVisitorMessage() : base(PROTOCOL_TYPE)
		{
			owner_id = 0L;
			visitor_id = 0L;
		}

		public override object Clone()
		{
			return new HomeGetVisitorMessage(){owner_id = owner_id,visitor_id = visitor_id,};
		}

		public override GNET.Common.OctetsStream marshal(GNET.Common.OctetsStream os)
		{
			os.marshal(owner_id);
			os.marshal(visitor_id);
			return os;
		}

		public override GNET.Common.OctetsStream unmarshal(GNET.Common.OctetsStream os)
		{
			os.unmarshal(ref owner_id);
			os.unmarshal(ref visitor_id);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// The limit is 409600, the same as its reply and HomeSetVisitorMessage, even though
			// this request holds only two longs.
			return size <= 409600;
		}
	}
}
