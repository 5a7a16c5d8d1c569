/*
 * Pairs a caste byte with a name, encoded caste first; LeagueInfo.castenames holds a vector of
 * these.
 */
using GNET.Common;

namespace GNET.Rpcdata
{
	/// <summary>
	/// A custom name of a league caste.
	/// </summary>
	public class LeagueCasteNameInfo : MarshalData
	{
		public byte caste;
		public Octets name;

		public LeagueCasteNameInfo()
		{
			caste = 0;
			name = new Octets();
		}

		/// <summary>
		/// name is cloned, so the copy does not share this Octets instance.
		/// </summary>
		public override object Clone()
		{
			LeagueCasteNameInfo o = new LeagueCasteNameInfo();
			o.caste = caste;
			o.name = (Octets)name.Clone();
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(caste);
			os.marshal(name);
			return os;
		}

		/// <summary>
		/// caste is read by ref and name filled in place, in the order marshal wrote them.
		/// </summary>
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref caste);
			os.unmarshal(name);
			return os;
		}
	}
}
