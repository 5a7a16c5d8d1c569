/*
 * Pairs a caste byte with an int rights mask, encoded caste first; LeagueInfo.rights holds a
 * vector of these.
 */
using GNET.Common;

namespace GNET.Rpcdata
{
	/// <summary>
	/// The rights bit mask of a league caste.
	/// </summary>
	public class LeagueRightsInfo : MarshalData
	{
		public byte caste;
		/// <summary>
		/// A signed int, so the mask holds 32 bits and setting the top bit makes the value
		/// negative.
		/// </summary>
		public int rights;

		public LeagueRightsInfo()
		{
			caste = 0;
			rights = 0;
		}

		public override object Clone()
		{
			LeagueRightsInfo o = new LeagueRightsInfo();
			o.caste = caste;
			o.rights = rights;
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(caste);
			os.marshal(rights);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref caste);
			os.unmarshal(ref rights);
			return os;
		}
	}
}
