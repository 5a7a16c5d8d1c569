/*
 * Encodes one line as an id, a load figure and a name, in that order.
 */
using GNET.Common;

namespace GNET.Rpcdata
{
	/// <summary>
	/// A game line (server channel) with its load.
	/// </summary>
	public class LineInfo : MarshalData
	{
		public int id;
		public int load;
		public Octets name;

		public LineInfo()
		{
			id = 0;
			load = 0;
			name = new Octets();
		}

		/// <summary>
		/// id and load are copied, and name is cloned so the copy owns a separate Octets.
		/// </summary>
		public override object Clone()
		{
			LineInfo o = new LineInfo();
			o.id = id;
			o.load = load;
			o.name = (Octets)name.Clone();
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(id);
			os.marshal(load);
			os.marshal(name);
			return os;
		}

		/// <summary>
		/// Reads back in marshal's order, filling name in place.
		/// </summary>
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref id);
			os.unmarshal(ref load);
			os.unmarshal(name);
			return os;
		}
	}
}
