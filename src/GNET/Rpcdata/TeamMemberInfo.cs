/*
 * Holds one member's refreshed state as six value fields, written and read in declaration order.
 * Since nothing here is an object, Clone is a plain field copy with no shared state.
 * TeamMemberInfoNotify sends a list of these, so this order is also part of that message's layout.
 */
using GNET.Common;

namespace GNET.Rpcdata
{
	/// <summary>
	/// Refreshed details of one team member.
	/// </summary>
	public class TeamMemberInfo : MarshalData
	{
		public long roleid;
		public int level;
		/// <summary>
		/// hp and max_hp are separate ints, and nothing in this class keeps hp within max_hp.
		/// </summary>
		public int hp;
		public int max_hp;
		public int line_id;
		public int map_id;

		public TeamMemberInfo()
		{
			roleid = 0;
			level = 0;
			hp = 0;
			max_hp = 0;
			line_id = 0;
			map_id = 0;
		}

		public override object Clone()
		{
			TeamMemberInfo o = new TeamMemberInfo();
			o.roleid = roleid;
			o.level = level;
			o.hp = hp;
			o.max_hp = max_hp;
			o.line_id = line_id;
			o.map_id = map_id;
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(level);
			os.marshal(hp);
			os.marshal(max_hp);
			os.marshal(line_id);
			os.marshal(map_id);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref level);
			os.unmarshal(ref hp);
			os.unmarshal(ref max_hp);
			os.unmarshal(ref line_id);
			os.unmarshal(ref map_id);
			return os;
		}
	}
}
