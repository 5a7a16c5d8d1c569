/*
 * Request 1103 carrying roleid, uclient_sid and a byte camp_id, encoded in that order. All three
 * are value types, so Clone copies them directly.
 */
namespace GNET
{

	
	/// <summary>
	/// 参加战营 client到GameGate的消息
	/// </summary>
	public class JoinCamp : Protocol
	{
		/// <summary>
		/// 参加战营 client到GameGate的消息
		/// </summary>
		public const int PROTOCOL_TYPE = 1103;

		public long roleid;
		public uint uclient_sid;
		/// <summary>
		/// camp_id is an unsigned byte, so only values 0 to 255 can be sent.
		/// </summary>
		public byte camp_id;

		public JoinCamp() : base(PROTOCOL_TYPE)
		{
			roleid = 0L;
			uclient_sid = 0U;
			camp_id = 0;
		}

		public override object Clone()
		{
			return new JoinCamp(){roleid = roleid,uclient_sid = uclient_sid,camp_id = camp_id,};
		}

		public override GNET.Common.OctetsStream marshal(GNET.Common.OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(uclient_sid);
			os.marshal(camp_id);
			return os;
		}

		public override GNET.Common.OctetsStream unmarshal(GNET.Common.OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ref camp_id);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// 256 is the largest accepted size.
			return size <= 256;
		}
	}
}
