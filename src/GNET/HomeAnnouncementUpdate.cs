/*
 * Request 1533 pairing roleid with a data Octets buffer. data starts empty, is cloned rather than
 * shared by Clone, and is filled in place by unmarshal after roleid is read.
 */
namespace GNET
{

	
	/// <summary>
	/// 家园留言 更新
	/// </summary>
	public class HomeAnnouncementUpdate : Protocol
	{
		/// <summary>
		/// 家园留言 更新
		/// </summary>
		public const int PROTOCOL_TYPE = 1533;

		public long roleid;
		public GNET.Common.Octets data;

		public HomeAnnouncementUpdate() : base(PROTOCOL_TYPE)
		{
			roleid = 0L;
			data = new GNET.Common.Octets();
		}

		public override object Clone()
		{
			return new HomeAnnouncementUpdate(){roleid = roleid,data = (GNET.Common.Octets)data.Clone(),};
		}

		public override GNET.Common.OctetsStream marshal(GNET.Common.OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(data);
			return os;
		}

		public override GNET.Common.OctetsStream unmarshal(GNET.Common.OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(data);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Sizes up to 1024 pass, which bounds roleid and data together.
			return size <= 1024;
		}
	}
}
