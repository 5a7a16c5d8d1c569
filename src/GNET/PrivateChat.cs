/*
 * Carries one private chat line: the sender's id, name and VIP byte, the target id, an emotion
 * byte, the text and an extra data blob.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// A private chat line between two roles.
	/// </summary>
	public class PrivateChat : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTPRIVATECHAT;

		public long src_roleid;
		public Octets src_name;
		public long dst_roleid;
		public byte emotion;
		public Octets msg;
		public Octets data;
		public byte src_vip;

		public PrivateChat() : base(PROTOCOL_TYPE)
		{
			src_roleid = 0;
			src_name = new Octets();
			dst_roleid = 0;
			emotion = 0;
			msg = new Octets();
			data = new Octets();
			src_vip = 0;
		}

		/// <summary>
		/// The three Octets fields are cloned one by one, so the copy does not hold this message's
		/// Octets instances.
		/// </summary>
		public override object Clone()
		{
			PrivateChat o = new PrivateChat();
			o.src_roleid = src_roleid;
			o.src_name = (Octets)src_name.Clone();
			o.dst_roleid = dst_roleid;
			o.emotion = emotion;
			o.msg = (Octets)msg.Clone();
			o.data = (Octets)data.Clone();
			o.src_vip = src_vip;
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(src_roleid);
			os.marshal(src_name);
			os.marshal(dst_roleid);
			os.marshal(emotion);
			os.marshal(msg);
			os.marshal(data);
			os.marshal(src_vip);
			return os;
		}

		/// <summary>
		/// Octets fields are filled into the instances the constructor made, while scalars go
		/// through ref; the order matches marshal exactly, with src_vip last.
		/// </summary>
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref src_roleid);
			os.unmarshal(src_name);
			os.unmarshal(ref dst_roleid);
			os.unmarshal(ref emotion);
			os.unmarshal(msg);
			os.unmarshal(data);
			os.unmarshal(ref src_vip);
			return os;
		}

		/// <summary>
		/// Name, text and data together must fit in 4096, so a size of 4097 is refused.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size <= 4096;
		}
	}
}
