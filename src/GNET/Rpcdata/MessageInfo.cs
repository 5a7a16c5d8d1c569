/*
 * Holds one stored private chat line as plain fields and moves it through an OctetsStream. marshal
 * and unmarshal walk the same seven fields in the same order, so that order is the byte layout.
 * Clone builds a new instance and calls Clone on both Octets fields rather than sharing them.
 */
using GNET.Common;

namespace GNET.Rpcdata
{
	/// <summary>
	/// A stored private chat line; orientation is MsgOrientation.
	/// </summary>
	public class MessageInfo : MarshalData
	{
		public long roleid;
		public byte orientation;
		public byte emotion;
		public Octets msg;
		public Octets data;
		public int timestamp;
		public byte src_vip;

		public MessageInfo()
		{
			roleid = 0;
			orientation = 0;
			emotion = 0;
			msg = new Octets();
			data = new Octets();
			timestamp = 0;
			src_vip = 0;
		}

		public override object Clone()
		{
			MessageInfo o = new MessageInfo();
			o.roleid = roleid;
			o.orientation = orientation;
			o.emotion = emotion;
			o.msg = (Octets)msg.Clone();
			o.data = (Octets)data.Clone();
			o.timestamp = timestamp;
			o.src_vip = src_vip;
			return o;
		}

		/// <summary>
		/// This write order is the layout that unmarshal reads back. Adding, dropping or moving a
		/// field on one side only makes every later field come from the wrong bytes.
		/// </summary>
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(orientation);
			os.marshal(emotion);
			os.marshal(msg);
			os.marshal(data);
			os.marshal(timestamp);
			os.marshal(src_vip);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref orientation);
			os.unmarshal(ref emotion);
			os.unmarshal(msg);
			os.unmarshal(data);
			os.unmarshal(ref timestamp);
			os.unmarshal(ref src_vip);
			return os;
		}
	}
}
