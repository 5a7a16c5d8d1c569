/*
 * Reply 1534 holding an int uclient_sid and an sbyte retcode, written and read in that order.
 * Clone copies both values.
 */
namespace GNET
{

	
	/// <summary>
	/// 家园 设置留言 结果
	/// </summary>
	public class HomeAnnouncementUpdate_Re : Protocol
	{
		/// <summary>
		/// 家园 设置留言 结果
		/// </summary>
		public const int PROTOCOL_TYPE = 1534;

		public int uclient_sid;
		/// <summary>
		/// retcode is a signed byte here, while several other replies use an int. It therefore
		/// takes the sbyte overloads of marshal and unmarshal.
		/// </summary>
		public sbyte retcode;

		public HomeAnnouncementUpdate_Re() : base(PROTOCOL_TYPE)
		{
			uclient_sid = 0;
			retcode = 0;
		}

		public override object Clone()
		{
			return new HomeAnnouncementUpdate_Re(){uclient_sid = uclient_sid,retcode = retcode,};
		}

		public override GNET.Common.OctetsStream marshal(GNET.Common.OctetsStream os)
		{
			os.marshal(uclient_sid);
			os.marshal(retcode);
			return os;
		}

		public override GNET.Common.OctetsStream unmarshal(GNET.Common.OctetsStream os)
		{
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ref retcode);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			return size <= 1024;
		}
	}
}
