/*
 * Encodes which league holds a map: the map id, the league id and the league's name, in that
 * order.
 */
using GNET.Common;

namespace GNET.Rpcdata
{
	/// <summary>
	/// The league holding a map.
	/// </summary>
	public class MapOwnerLeague : MarshalData
	{
		public int map_id;
		public long league_id;
		public Octets league_name;

		public MapOwnerLeague()
		{
			map_id = 0;
			league_id = 0;
			league_name = new Octets();
		}

		/// <summary>
		/// league_name is cloned, so the copy has its own Octets.
		/// </summary>
		public override object Clone()
		{
			MapOwnerLeague o = new MapOwnerLeague();
			o.map_id = map_id;
			o.league_id = league_id;
			o.league_name = (Octets)league_name.Clone();
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(map_id);
			os.marshal(league_id);
			os.marshal(league_name);
			return os;
		}

		/// <summary>
		/// map_id is read first, matching marshal, and league_name is filled in place.
		/// </summary>
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref map_id);
			os.unmarshal(ref league_id);
			os.unmarshal(league_name);
			return os;
		}
	}
}
