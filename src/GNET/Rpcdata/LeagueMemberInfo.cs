/*
 * Encodes one league member: id, name, level, prof and gender bytes, caste, status, two
 * contribution totals and an offline time, in declaration order.
 */
using GNET.Common;

namespace GNET.Rpcdata
{
	/// <summary>
	/// A member of a league; status above 0 means online.
	/// </summary>
	public class LeagueMemberInfo : MarshalData
	{
		public long roleid;
		public Octets name;
		public ushort level;
		public byte prof;
		public byte gender;
		public byte caste;
		public byte status;
		public int contribution;
		public int contribution_total;
		public int offline_time;

		public LeagueMemberInfo()
		{
			roleid = 0;
			name = new Octets();
			level = 0;
			prof = 0;
			gender = 0;
			caste = 0;
			status = 0;
			contribution = 0;
			contribution_total = 0;
			offline_time = 0;
		}

		/// <summary>
		/// Only name needs cloning; the other nine fields are value copies.
		/// </summary>
		public override object Clone()
		{
			LeagueMemberInfo o = new LeagueMemberInfo();
			o.roleid = roleid;
			o.name = (Octets)name.Clone();
			o.level = level;
			o.prof = prof;
			o.gender = gender;
			o.caste = caste;
			o.status = status;
			o.contribution = contribution;
			o.contribution_total = contribution_total;
			o.offline_time = offline_time;
			return o;
		}

		/// <summary>
		/// name sits second, between roleid and level, which is the one point where this layout
		/// departs from LeagueMemberChangeInfo's besides prof and gender.
		/// </summary>
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(name);
			os.marshal(level);
			os.marshal(prof);
			os.marshal(gender);
			os.marshal(caste);
			os.marshal(status);
			os.marshal(contribution);
			os.marshal(contribution_total);
			os.marshal(offline_time);
			return os;
		}

		/// <summary>
		/// Each field is read back in marshal's order; name is filled into the Octets the
		/// constructor created.
		/// </summary>
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(name);
			os.unmarshal(ref level);
			os.unmarshal(ref prof);
			os.unmarshal(ref gender);
			os.unmarshal(ref caste);
			os.unmarshal(ref status);
			os.unmarshal(ref contribution);
			os.unmarshal(ref contribution_total);
			os.unmarshal(ref offline_time);
			return os;
		}
	}
}
