/*
 * Request 1555 holding only roleid, written and read as one long; Clone copies it. It shares the
 * 1024 limit with its reply, HomeWorldOpenCountDown_Re.
 */
namespace GNET
{

	
	/// <summary>
	/// 查询家园世界room开启距离现在还有多久
	/// </summary>
	public class HomeWorldOpenCountDown : Protocol
	{
		/// <summary>
		/// 查询家园世界room开启距离现在还有多久
		/// </summary>
		public const int PROTOCOL_TYPE = 1555;

		public long roleid;

		public HomeWorldOpenCountDown() : base(PROTOCOL_TYPE)
		{
			roleid = 0L;
		}

		public override object Clone()
		{
			return new HomeWorldOpenCountDown(){roleid = roleid,};
		}

		public override GNET.Common.OctetsStream marshal(GNET.Common.OctetsStream os)
		{
			os.marshal(roleid);
			return os;
		}

		public override GNET.Common.OctetsStream unmarshal(GNET.Common.OctetsStream os)
		{
			os.unmarshal(ref roleid);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Accepts any size up to 1024, so 1024 passes and 1025 fails.
			return size <= 1024;
		}
	}
}
