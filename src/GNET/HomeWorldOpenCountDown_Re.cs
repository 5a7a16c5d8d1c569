/*
 * Reply 1556 carrying a long uclient_sid, a byte index and two ints, now and limit, written and
 * read in that order. All four are value types, so Clone is a direct field copy.
 */
namespace GNET
{

	
	/// <summary>
	/// 查询家园世界room开启距离现在还有多久
	/// </summary>
	public class HomeWorldOpenCountDown_Re : Protocol
	{
		/// <summary>
		/// 查询家园世界room开启距离现在还有多久
		/// </summary>
		public const int PROTOCOL_TYPE = 1556;

		public long uclient_sid;
		/// <summary>
		/// index is an unsigned byte, so it holds 0 to 255.
		/// </summary>
		public byte index;
		/// <summary>
		/// now and limit are plain ints, and this class computes nothing from them.
		/// </summary>
		public int now;
		public int limit;

		public HomeWorldOpenCountDown_Re() : base(PROTOCOL_TYPE)
		{
			uclient_sid = 0L;
			index = 0;
			now = 0;
			limit = 0;
		}

		public override object Clone()
		{
			return new HomeWorldOpenCountDown_Re(){uclient_sid = uclient_sid,index = index,now = now,limit = limit,};
		}

		public override GNET.Common.OctetsStream marshal(GNET.Common.OctetsStream os)
		{
			os.marshal(uclient_sid);
			os.marshal(index);
			os.marshal(now);
			os.marshal(limit);
			return os;
		}

		public override GNET.Common.OctetsStream unmarshal(GNET.Common.OctetsStream os)
		{
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ref index);
			os.unmarshal(ref now);
			os.unmarshal(ref limit);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			return size <= 1024;
		}
	}
}
