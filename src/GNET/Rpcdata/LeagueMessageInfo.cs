/*
 * Encodes one league message as a category, the acting role's name, the affected role's id and
 * name, and a data blob whose content depends on the category.
 */
using GNET.Common;

namespace GNET.Rpcdata
{
	/// <summary>
	/// A league message: its category, who did it, to whom, and the data of the category (a time
	/// first).
	/// </summary>
	public class LeagueMessageInfo : MarshalData
	{
		public int category;
		public Octets role_name;
		/// <summary>
		/// The actor is sent by name only, while the affected role has both affect_id and
		/// affect_name.
		/// </summary>
		public long affect_id;
		public Octets affect_name;
		public Octets data;

		public LeagueMessageInfo()
		{
			category = 0;
			role_name = new Octets();
			affect_id = 0;
			affect_name = new Octets();
			data = new Octets();
		}

		/// <summary>
		/// The three Octets are cloned individually, so the copy shares none of them.
		/// </summary>
		public override object Clone()
		{
			LeagueMessageInfo o = new LeagueMessageInfo();
			o.category = category;
			o.role_name = (Octets)role_name.Clone();
			o.affect_id = affect_id;
			o.affect_name = (Octets)affect_name.Clone();
			o.data = (Octets)data.Clone();
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(category);
			os.marshal(role_name);
			os.marshal(affect_id);
			os.marshal(affect_name);
			os.marshal(data);
			return os;
		}

		/// <summary>
		/// Reads back in marshal's order, category first.
		/// </summary>
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref category);
			os.unmarshal(role_name);
			os.unmarshal(ref affect_id);
			os.unmarshal(affect_name);
			os.unmarshal(data);
			return os;
		}
	}
}
