/*
 * Reply with a return code, the other role's id and a vector of MessageInfo, written and read in
 * that order. The vector is filled in place, so the constructor must create it. Clone copies the
 * two numbers and clones the vector.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: the stored private chat with a friend.
	/// </summary>
	public class GetMessage_Re : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTGETMESSAGE_RE;

		public int retcode;
		/// <summary>
		/// Identifies the other side of the chat, not the requester.
		/// </summary>
		public long opposite_roleid;
		public RpcDataVector<MessageInfo> messages;

		public GetMessage_Re() : base(PROTOCOL_TYPE)
		{
			retcode = 0;
			opposite_roleid = 0;
			messages = new RpcDataVector<MessageInfo>();
		}

		public override object Clone()
		{
			GetMessage_Re o = new GetMessage_Re();
			o.retcode = retcode;
			o.opposite_roleid = opposite_roleid;
			o.messages = (RpcDataVector<MessageInfo>)messages.Clone();
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(opposite_roleid);
			os.marshal(messages);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref opposite_roleid);
			os.unmarshal(messages);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Returns false for any size above 65536.
			return size <= 65536;
		}
	}
}
