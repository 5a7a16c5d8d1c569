/*
 * Request 804 holding roleid and uclient_sid. Marshal writes them in that order, and unmarshal
 * must read them in the same order or the values land in the wrong fields.
 */
namespace GNET
{

	
	/// <summary>
	/// 限制gm等级来控制的临时关系协议
	/// </summary>
	public class GetTempFriends : Protocol
	{
		/// <summary>
		/// 限制gm等级来控制的临时关系协议
		/// </summary>
		public const int PROTOCOL_TYPE = 804;

		public long roleid;
		public uint uclient_sid;

		public GetTempFriends() : base(PROTOCOL_TYPE)
		{
			roleid = 0L;
			uclient_sid = 0U;
		}

		public override object Clone()
		{
			return new GetTempFriends(){roleid = roleid,uclient_sid = uclient_sid,};
		}

		public override GNET.Common.OctetsStream marshal(GNET.Common.OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(uclient_sid);
			return os;
		}

		public override GNET.Common.OctetsStream unmarshal(GNET.Common.OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Sizes up to 256 are accepted, so 256 passes and 257 fails.
			return size <= 256;
		}
	}
}
