/*
 * Server chat line carrying the channel, emotion, sender id, name, text, extra data and a vip
 * byte. The fields are written and read in that order: two bytes, a long, three Octets, then one
 * byte. Clone calls Clone on name, msg and data, so the copy shares none of them. The single 4096
 * cap covers all three variable-length fields together.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: a world or cross-server chat line with the sender's name.
	/// </summary>
	public class WorldChat : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTWORLDCHAT;

		public byte channel;
		public byte emotion;
		public long roleid;
		public Octets name;
		/// <summary>
		/// msg and data are both Octets; swapping their order on one side only would swap text and
		/// extra data without any error.
		/// </summary>
		public Octets msg;
		public Octets data;
		public byte src_vip;

		public WorldChat() : base(PROTOCOL_TYPE)
		{
			channel = 0;
			emotion = 0;
			roleid = 0;
			name = new Octets();
			msg = new Octets();
			data = new Octets();
			src_vip = 0;
		}

		public override object Clone()
		{
			WorldChat o = new WorldChat();
			o.channel = channel;
			o.emotion = emotion;
			o.roleid = roleid;
			o.name = (Octets)name.Clone();
			o.msg = (Octets)msg.Clone();
			o.data = (Octets)data.Clone();
			o.src_vip = src_vip;
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(channel);
			os.marshal(emotion);
			os.marshal(roleid);
			os.marshal(name);
			os.marshal(msg);
			os.marshal(data);
			os.marshal(src_vip);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref channel);
			os.unmarshal(ref emotion);
			os.unmarshal(ref roleid);
			os.unmarshal(name);
			os.unmarshal(msg);
			os.unmarshal(data);
			os.unmarshal(ref src_vip);
			return os;
		}

		/// <summary>
		/// True up to and including 4096, so 4097 is refused.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size <= 4096;
		}
	}
}
