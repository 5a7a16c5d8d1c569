/*
 * Request 1535 holding two role ids, roleid_Raise and roleid_Query, marshalled in that order. Both
 * are longs starting at 0. Clone copies them directly, and unmarshal must read them in the order
 * marshal writes them.
 */
namespace GNET
{

	
	/// <summary>
	/// 查询家园留言
	/// </summary>
	public class HomeAnnouncementQuery : Protocol
	{
		/// <summary>
		/// 查询家园留言
		/// </summary>
		public const int PROTOCOL_TYPE = 1535;

		public long roleid_Raise;
		public long roleid_Query;

		public HomeAnnouncementQuery() : base(PROTOCOL_TYPE)
		{
			roleid_Raise = 0L;
			roleid_Query = 0L;
		}

		public override object Clone()
		{
			return new HomeAnnouncementQuery(){roleid_Raise = roleid_Raise,roleid_Query = roleid_Query,};
		}

		public override GNET.Common.OctetsStream marshal(GNET.Common.OctetsStream os)
		{
			os.marshal(roleid_Raise);
			os.marshal(roleid_Query);
			return os;
		}

		public override GNET.Common.OctetsStream unmarshal(GNET.Common.OctetsStream os)
		{
			os.unmarshal(ref roleid_Raise);
			os.unmarshal(ref roleid_Query);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// 1024 is the largest accepted size.
			return size <= 1024;
		}
	}
}
