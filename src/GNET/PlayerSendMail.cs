using GNET.Common;

namespace GNET
{
	/// <summary>
	/// Client to server: a mail from the host to a role, by id or, when the id is 0, by name, with
	/// one attached item (pack, slot, count; slot -1 for none). The server answers with
	/// AnnounceNewMail to the receiver.
	/// </summary>
	public class PlayerSendMail : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTPLAYERSENDMAIL;

		public long roleid;
		public long receiver;
		public Octets receiver_name;
		public Octets context;
		public int pack;
		public int slot;
		public int count;

		public PlayerSendMail() : base(PROTOCOL_TYPE)
		{
			roleid = 0;
			receiver = 0;
			receiver_name = new Octets();
			context = new Octets();
			pack = 0;
			slot = -1;
			count = 0;
		}

		public override object Clone()
		{
			PlayerSendMail o = new PlayerSendMail();
			o.roleid = roleid;
			o.receiver = receiver;
			o.receiver_name = (Octets)receiver_name.Clone();
			o.context = (Octets)context.Clone();
			o.pack = pack;
			o.slot = slot;
			o.count = count;
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			return os.marshal(roleid).marshal(receiver).marshal(receiver_name).marshal(context).marshal(pack).marshal(slot).marshal(count);
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			return os.unmarshal(ref roleid).unmarshal(ref receiver).unmarshal(receiver_name).unmarshal(context).unmarshal(ref pack).unmarshal(ref slot).unmarshal(ref count);
		}

		internal override bool SizePolicy(int size)
		{
			return size <= 4096;
		}
	}
}
