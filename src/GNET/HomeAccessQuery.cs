/*
 * Request 1541 holding only roleid, which marshal writes, unmarshal reads back and Clone copies.
 */
namespace GNET
{

	
	/// <summary>
	/// HOME访问权限查询
	/// </summary>
	public class HomeAccessQuery : Protocol
	{
		/// <summary>
		/// HOME访问权限查询
		/// </summary>
		public const int PROTOCOL_TYPE = 1541;

		public long roleid;

		public HomeAccessQuery() : base(PROTOCOL_TYPE)
		{
			roleid = 0L;
		}

		public override object Clone()
		{
			return new HomeAccessQuery(){roleid = roleid,};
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
			// Sizes up to 1024 pass, so 1025 fails.
			return size <= 1024;
		}
	}
}
