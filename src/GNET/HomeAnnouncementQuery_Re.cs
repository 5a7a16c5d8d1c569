/*
 * Reply 1536 carrying uclient_sid, an sbyte retcode, roleid, two Octets buffers (data and
 * league_name) and two bytes, prof and gender. The two Octets are the only reference fields. The
 * constructor makes them empty, and Clone clones each one so the copy does not share them with the
 * source. Unmarshal fills the existing objects, so both must be non-null before a read.
 */
namespace GNET
{

	
	/// <summary>
	/// 查询家园留言 结果
	/// </summary>
	public class HomeAnnouncementQuery_Re : Protocol
	{
		/// <summary>
		/// 查询家园留言 结果
		/// </summary>
		public const int PROTOCOL_TYPE = 1536;

		public int uclient_sid;
		public sbyte retcode;
		public long roleid;
		public GNET.Common.Octets data;
		public GNET.Common.Octets league_name;
		public byte prof;
		public byte gender;

		public HomeAnnouncementQuery_Re() : base(PROTOCOL_TYPE)
		{
			uclient_sid = 0;
			retcode = 0;
			roleid = 0L;
			data = new GNET.Common.Octets();
			league_name = new GNET.Common.Octets();
			prof = 0;
			gender = 0;
		}

		public override object Clone()
		{
			return new HomeAnnouncementQuery_Re(){uclient_sid = uclient_sid,retcode = retcode,roleid = roleid,data = (GNET.Common.Octets)data.Clone(),league_name = (GNET.Common.Octets)league_name.Clone(),prof = prof,gender = gender,};
		}

		public override GNET.Common.OctetsStream marshal(GNET.Common.OctetsStream os)
		{
			os.marshal(uclient_sid);
			os.marshal(retcode);
			os.marshal(roleid);
			os.marshal(data);
			os.marshal(league_name);
			os.marshal(prof);
			os.marshal(gender);
			return os;
		}

		public override GNET.Common.OctetsStream unmarshal(GNET.Common.OctetsStream os)
		{
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ref retcode);
			os.unmarshal(ref roleid);
			os.unmarshal(data);
			os.unmarshal(league_name);
			os.unmarshal(ref prof);
			os.unmarshal(ref gender);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// The whole message, both Octets included, must come to a size of at most 1024.
			return size <= 1024;
		}
	}
}
