/*
 * Request 1537 holding just roleid, which marshal writes and unmarshal reads as a single long.
 */
namespace GNET
{

	
	/// <summary>
	/// HOME维护查询
	/// </summary>
	public class HomeMaintainQuery : Protocol
	{
		/// <summary>
		/// HOME维护查询
		/// </summary>
		public const int PROTOCOL_TYPE = 1537;

		public long roleid;

		public HomeMaintainQuery() : base(PROTOCOL_TYPE)
		{
			roleid = 0L;
		}

		public override object Clone()
		{
			return new HomeMaintainQuery(){roleid = roleid,};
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
			// Accepts sizes of at most 1024; a size of 1025 returns false.
			return size <= 1024;
		}
	}
}
