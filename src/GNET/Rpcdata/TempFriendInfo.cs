/*
 * Holds one recent contact and round-trips it through an OctetsStream in declaration order. Clone
 * calls Clone on name and copies the other fields. level is a single byte here, unlike the int
 * level of the team records, so it only spans 0 to 255.
 */
using GNET.Common;

namespace GNET.Rpcdata
{
	/// <summary>
	/// A temporary relation (recent contact) of the role.
	/// </summary>
	public class TempFriendInfo : MarshalData
	{
		public long roleid;
		public Octets name;
		public byte level;
		public byte prof;
		public byte gender;
		public sbyte online;

		public TempFriendInfo()
		{
			roleid = 0;
			name = new Octets();
			level = 0;
			prof = 0;
			gender = 0;
			online = 0;
		}

		public override object Clone()
		{
			TempFriendInfo o = new TempFriendInfo();
			o.roleid = roleid;
			o.name = (Octets)name.Clone();
			o.level = level;
			o.prof = prof;
			o.gender = gender;
			o.online = online;
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(name);
			os.marshal(level);
			os.marshal(prof);
			os.marshal(gender);
			os.marshal(online);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(name);
			os.unmarshal(ref level);
			os.unmarshal(ref prof);
			os.unmarshal(ref gender);
			os.unmarshal(ref online);
			return os;
		}
	}
}
