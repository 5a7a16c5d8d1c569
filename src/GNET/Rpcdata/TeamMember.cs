/*
 * Holds one member of the host's team and round-trips roleid, name, level, prof, gender and
 * line_id through an OctetsStream in that order. TeamNotify carries a list of these, so a change
 * here also changes that message's layout. Clone calls Clone on name and copies the rest by value.
 */
using GNET.Common;

namespace GNET.Rpcdata
{
	/// <summary>
	/// A member of the host's team.
	/// </summary>
	public class TeamMember : MarshalData
	{
		public long roleid;
		public Octets name;
		public int level;
		public byte prof;
		public byte gender;
		public int line_id;

		public TeamMember()
		{
			roleid = 0;
			name = new Octets();
			level = 0;
			prof = 0;
			gender = 0;
			line_id = 0;
		}

		public override object Clone()
		{
			TeamMember o = new TeamMember();
			o.roleid = roleid;
			o.name = (Octets)name.Clone();
			o.level = level;
			o.prof = prof;
			o.gender = gender;
			o.line_id = line_id;
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(name);
			os.marshal(level);
			os.marshal(prof);
			os.marshal(gender);
			os.marshal(line_id);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(name);
			os.unmarshal(ref level);
			os.unmarshal(ref prof);
			os.unmarshal(ref gender);
			os.unmarshal(ref line_id);
			return os;
		}
	}
}
