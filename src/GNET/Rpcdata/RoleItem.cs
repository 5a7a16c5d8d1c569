/*
 * Stores one item as six ints and an opaque data buffer, written and read in declaration order
 * through an OctetsStream. It is also nested inside NetRoleInfo as weapon, so its layout is part
 * of that record's layout. Clone gives the copy its own data through Octets.Clone.
 */
using GNET.Common;

namespace GNET.Rpcdata
{
	/// <summary>
	/// An item a role wears or carries, as the role list shows it.
	/// </summary>
	public class RoleItem : MarshalData
	{
		public int id;
		public int pos;
		public int count;
		public int max_count;
		public int expire_date;
		public int proctype;
		/// <summary>
		/// Opaque bytes that are only carried and copied here, never read.
		/// </summary>
		public Octets data;

		public RoleItem()
		{
			id = 0;
			pos = 0;
			count = 0;
			max_count = 0;
			expire_date = 0;
			proctype = 0;
			data = new Octets();
		}

		public override object Clone()
		{
			RoleItem o = new RoleItem();
			o.id = id;
			o.pos = pos;
			o.count = count;
			o.max_count = max_count;
			o.expire_date = expire_date;
			o.proctype = proctype;
			o.data = (Octets)data.Clone();
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(id);
			os.marshal(pos);
			os.marshal(count);
			os.marshal(max_count);
			os.marshal(expire_date);
			os.marshal(proctype);
			os.marshal(data);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref id);
			os.unmarshal(ref pos);
			os.unmarshal(ref count);
			os.unmarshal(ref max_count);
			os.unmarshal(ref expire_date);
			os.unmarshal(ref proctype);
			os.unmarshal(data);
			return os;
		}
	}
}
