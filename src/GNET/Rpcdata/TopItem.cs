/*
 * Holds one ranking row and moves it through an OctetsStream as id, name, value, show1 and show2
 * in that order. All the numbers are 64-bit longs. Clone calls Clone on name and copies the rest.
 */
using GNET.Common;

namespace GNET.Rpcdata
{
	/// <summary>
	/// One row of a ranking; show1 and show2 are per-ranking extra values.
	/// </summary>
	public class TopItem : MarshalData
	{
		public long id;
		public Octets name;
		public long value;
		public long show1;
		public long show2;

		public TopItem()
		{
			id = 0;
			name = new Octets();
			value = 0;
			show1 = 0;
			show2 = 0;
		}

		public override object Clone()
		{
			TopItem o = new TopItem();
			o.id = id;
			o.name = (Octets)name.Clone();
			o.value = value;
			o.show1 = show1;
			o.show2 = show2;
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(id);
			os.marshal(name);
			os.marshal(value);
			os.marshal(show1);
			os.marshal(show2);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref id);
			os.unmarshal(name);
			os.unmarshal(ref value);
			os.unmarshal(ref show1);
			os.unmarshal(ref show2);
			return os;
		}
	}
}
