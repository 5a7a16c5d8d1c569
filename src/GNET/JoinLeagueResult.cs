/*
 * Message 952 carrying roleid, uclient_sid and a byte bAgree, in that order. Clone copies the
 * three values.
 */
namespace GNET
{

	
	/// <summary>
	/// [GameGate协议] GameGate收到客户端的加入帮派结果。
	/// </summary>
	public class JoinLeagueResult : Protocol
	{
		/// <summary>
		/// [GameGate协议] GameGate收到客户端的加入帮派结果。
		/// </summary>
		public const int PROTOCOL_TYPE = 952;

		public long roleid;
		public uint uclient_sid;
		/// <summary>
		/// bAgree is a byte, not a bool, so it is marshalled with the byte overload. The code gives
		/// no meaning to particular values.
		/// </summary>
		public byte bAgree;

		public JoinLeagueResult() : base(PROTOCOL_TYPE)
		{
			roleid = 0L;
			uclient_sid = 0U;
			bAgree = 0;
		}

		public override object Clone()
		{
			return new JoinLeagueResult(){roleid = roleid,uclient_sid = uclient_sid,bAgree = bAgree,};
		}

		public override GNET.Common.OctetsStream marshal(GNET.Common.OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(uclient_sid);
			os.marshal(bAgree);
			return os;
		}

		public override GNET.Common.OctetsStream unmarshal(GNET.Common.OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ref bAgree);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// At most 128 is accepted.
			return size <= 128;
		}
	}
}
