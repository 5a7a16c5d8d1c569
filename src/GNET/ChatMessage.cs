/*
 * Carries a chat line: channel and emotion bytes, the sender's role id, two length-prefixed byte
 * strings, and a trailing src_vip byte. Fields are written in declaration order and read back in
 * that same order.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: a chat line on a channel (UENetDef.ChatChannel).
	/// </summary>
	public class ChatMessage : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTCHATMESSAGE;

		public byte channel;
		public byte emotion;
		public long src_roleid;
		public Octets msg;
		public Octets data;
		public byte src_vip;

		public ChatMessage() : base(PROTOCOL_TYPE)
		{
			channel = 0;
			emotion = 0;
			src_roleid = 0;
			msg = new Octets();
			data = new Octets();
			src_vip = 0;
		}

		public override object Clone()
		{
			ChatMessage o = new ChatMessage();
			o.channel = channel;
			o.emotion = emotion;
			o.src_roleid = src_roleid;
			o.msg = (Octets)msg.Clone();
			o.data = (Octets)data.Clone();
			o.src_vip = src_vip;
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(channel);
			os.marshal(emotion);
			os.marshal(src_roleid);
			os.marshal(msg);
			os.marshal(data);
			os.marshal(src_vip);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref channel);
			os.unmarshal(ref emotion);
			os.unmarshal(ref src_roleid);
			os.unmarshal(msg);
			os.unmarshal(data);
			os.unmarshal(ref src_vip);
			return os;
		}

		/// <summary>
		/// The fixed fields take 11 bytes (1+1+8+1), and msg and data share the rest with their
		/// count prefixes. For example, a 200-byte msg costs 202 bytes, because a count of 128 or
		/// more takes two bytes.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size <= 4096;
		}
	}
}
