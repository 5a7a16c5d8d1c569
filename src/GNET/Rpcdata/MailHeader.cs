/*
 * Encodes a mail header: the mail id, the sender kind, the sending role's id and name, the title,
 * the send time and an attribute byte.
 */
using GNET.Common;

namespace GNET.Rpcdata
{
	/// <summary>
	/// The header of a mail; sender is a MAIL_SENDER_TYPE.
	/// </summary>
	public class MailHeader : MarshalData
	{
		public int id;
		public uint sender;
		public long sndr_roleid;
		public Octets sndr_name;
		public Octets title;
		public int send_time;
		public byte attribute;

		public MailHeader()
		{
			id = 0;
			sender = 0;
			sndr_roleid = 0;
			sndr_name = new Octets();
			title = new Octets();
			send_time = 0;
			attribute = 0;
		}

		/// <summary>
		/// Only sndr_name and title need cloning; the other five fields are value copies.
		/// </summary>
		public override object Clone()
		{
			MailHeader o = new MailHeader();
			o.id = id;
			o.sender = sender;
			o.sndr_roleid = sndr_roleid;
			o.sndr_name = (Octets)sndr_name.Clone();
			o.title = (Octets)title.Clone();
			o.send_time = send_time;
			o.attribute = attribute;
			return o;
		}

		/// <summary>
		/// Mail writes this header first, so any field added here shifts where Mail's context and
		/// later fields begin.
		/// </summary>
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(id);
			os.marshal(sender);
			os.marshal(sndr_roleid);
			os.marshal(sndr_name);
			os.marshal(title);
			os.marshal(send_time);
			os.marshal(attribute);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref id);
			os.unmarshal(ref sender);
			os.unmarshal(ref sndr_roleid);
			os.unmarshal(sndr_name);
			os.unmarshal(title);
			os.unmarshal(ref send_time);
			os.unmarshal(ref attribute);
			return os;
		}
	}
}
