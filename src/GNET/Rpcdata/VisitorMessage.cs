/*
 * Holds one visitor-board message and round-trips its nine fields through an OctetsStream in
 * declaration order. The two Octets fields, name and content, sit between the single-byte and int
 * fields. Clone calls Clone on both Octets fields. unmarshal fills the instances the constructor
 * made rather than creating new ones.
 */
using GNET.Common;

namespace GNET.Rpcdata
{
	/// <summary>
	/// A message left on a home's visitor board.
	/// </summary>
	public class VisitorMessage : MarshalData
	{
		public long roleid;
		public Octets name;
		public byte gender;
		public byte prof;
		public Octets content;
		/// <summary>
		/// A byte flag that travels between content and house_id.
		/// </summary>
		public byte is_have_gift;
		public int house_id;
		public int world_id;
		public int time;

		public VisitorMessage()
		{
			roleid = 0;
			name = new Octets();
			gender = 0;
			prof = 0;
			content = new Octets();
			is_have_gift = 0;
			house_id = 0;
			world_id = 0;
			time = 0;
		}

		public override object Clone()
		{
			VisitorMessage o = new VisitorMessage();
			o.roleid = roleid;
			o.name = (Octets)name.Clone();
			o.gender = gender;
			o.prof = prof;
			o.content = (Octets)content.Clone();
			o.is_have_gift = is_have_gift;
			o.house_id = house_id;
			o.world_id = world_id;
			o.time = time;
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(name);
			os.marshal(gender);
			os.marshal(prof);
			os.marshal(content);
			os.marshal(is_have_gift);
			os.marshal(house_id);
			os.marshal(world_id);
			os.marshal(time);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(name);
			os.unmarshal(ref gender);
			os.unmarshal(ref prof);
			os.unmarshal(content);
			os.unmarshal(ref is_have_gift);
			os.unmarshal(ref house_id);
			os.unmarshal(ref world_id);
			os.unmarshal(ref time);
			return os;
		}
	}
}
