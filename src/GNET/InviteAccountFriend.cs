/*
 * Request 1704 carrying roleid, two Octets buffers (src_aid and dest_aid) and uclient_sid, encoded
 * in that order. The two buffers are the only reference fields. They start empty, and Clone clones
 * each so the copy shares neither. Unmarshal reads into the existing objects, so both must be
 * non-null before reading.
 */
namespace GNET
{

	
	/// <summary>
	/// 账号好友(账号拉人协议)
	/// </summary>
	public class InviteAccountFriend : Protocol
	{
		/// <summary>
		/// 账号好友(账号拉人协议)
		/// </summary>
		public const int PROTOCOL_TYPE = 1704;

		public long roleid;
		public GNET.Common.Octets src_aid;
		public GNET.Common.Octets dest_aid;
		public uint uclient_sid;

		public InviteAccountFriend() : base(PROTOCOL_TYPE)
		{
			roleid = 0L;
			src_aid = new GNET.Common.Octets();
			dest_aid = new GNET.Common.Octets();
			uclient_sid = 0U;
		}

		public override object Clone()
		{
			return new InviteAccountFriend(){roleid = roleid,src_aid = (GNET.Common.Octets)src_aid.Clone(),dest_aid = (GNET.Common.Octets)dest_aid.Clone(),uclient_sid = uclient_sid,};
		}

		public override GNET.Common.OctetsStream marshal(GNET.Common.OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(src_aid);
			os.marshal(dest_aid);
			os.marshal(uclient_sid);
			return os;
		}

		public override GNET.Common.OctetsStream unmarshal(GNET.Common.OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(src_aid);
			os.unmarshal(dest_aid);
			os.unmarshal(ref uclient_sid);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Sizes up to 512 pass.
			return size <= 512;
		}
	}
}
