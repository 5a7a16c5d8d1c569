/*
 * Carries only opposite_roleid, under a type code taken from the engine's PtlTypes enum. marshal
 * and unmarshal write and read that single long.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: a friend left new private chat.
	/// </summary>
	public class NotifyNewMessage : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTNOTIFYNEWMESSAGE;

		public long opposite_roleid;

		public NotifyNewMessage() : base(PROTOCOL_TYPE)
		{
			opposite_roleid = 0;
		}

		public override object Clone()
		{
			NotifyNewMessage o = new NotifyNewMessage();
			// The single long is copied by value.
			o.opposite_roleid = opposite_roleid;
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(opposite_roleid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref opposite_roleid);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Sizes above 32 return false.
			return size <= 32;
		}
	}
}
