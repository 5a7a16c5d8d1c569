/*
 * Carries one member of a platform-offered team as five fields that round-trip through an
 * OctetsStream in declaration order. Clone gives the copy its own name through Octets.Clone.
 * unmarshal fills the name created by the constructor.
 */
using GNET.Common;

namespace GNET.Rpcdata
{
	/// <summary>
	/// A member of a team offered by the matching platform.
	/// </summary>
	public class PlatformMemberInfo : MarshalData
	{
		public long roleid;
		public Octets name;
		public int level;
		/// <summary>
		/// prof and gender are single bytes in the record, so each holds values 0 to 255 only.
		/// </summary>
		public byte prof;
		public byte gender;

		public PlatformMemberInfo()
		{
			roleid = 0;
			name = new Octets();
			level = 0;
			prof = 0;
			gender = 0;
		}

		public override object Clone()
		{
			PlatformMemberInfo o = new PlatformMemberInfo();
			o.roleid = roleid;
			o.name = (Octets)name.Clone();
			o.level = level;
			o.prof = prof;
			o.gender = gender;
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(name);
			os.marshal(level);
			os.marshal(prof);
			os.marshal(gender);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(name);
			os.unmarshal(ref level);
			os.unmarshal(ref prof);
			os.unmarshal(ref gender);
			return os;
		}
	}
}
