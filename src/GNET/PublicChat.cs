using GNET.Common;

namespace GNET
{
	/// <summary>
	/// Client to server: a chat line on a public channel (local, world, team, league, cross). data
	/// carries the pack and slot of a linked item, empty without one. The answer is PublicChat_Re.
	/// </summary>
	public class PublicChat : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTPUBLICCHAT;

		public byte channel;
		public byte emotion;
		public long roleid;
		public Octets msg;
		public Octets data;

		public PublicChat() : base(PROTOCOL_TYPE)
		{
			channel = 0;
			emotion = 0;
			roleid = 0;
			msg = new Octets();
			data = new Octets();
		}

		public override object Clone()
		{
			PublicChat o = new PublicChat();
			o.channel = channel;
			o.emotion = emotion;
			o.roleid = roleid;
			o.msg = (Octets)msg.Clone();
			o.data = (Octets)data.Clone();
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(channel);
			os.marshal(emotion);
			os.marshal(roleid);
			os.marshal(msg);
			os.marshal(data);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref channel);
			os.unmarshal(ref emotion);
			os.unmarshal(ref roleid);
			os.unmarshal(msg);
			os.unmarshal(data);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			return size <= 4096;
		}
	}
}
