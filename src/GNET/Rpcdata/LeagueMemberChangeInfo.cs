/*
 * Encodes the changeable part of a league member: the fields of LeagueMemberInfo without name,
 * prof and gender, kept in the same relative order.
 */
using GNET.Common;

namespace GNET.Rpcdata
{
	/// <summary>
	/// What changed of a league member: rank, level, online state and contribution.
	/// </summary>
	public class LeagueMemberChangeInfo : MarshalData
	{
		/// <summary>
		/// With no constructor, every field starts at 0, and since none is a reference type,
		/// nothing has to be created before unmarshal.
		/// </summary>
		public long roleid;
		public ushort level;
		public byte caste;
		public byte status;
		public int contribution;
		public int contribution_total;
		public int offline_time;

		public override object Clone()
		{
			LeagueMemberChangeInfo o = new LeagueMemberChangeInfo();
			o.roleid = roleid;
			o.level = level;
			o.caste = caste;
			o.status = status;
			o.contribution = contribution;
			o.contribution_total = contribution_total;
			o.offline_time = offline_time;
			return o;
		}

		/// <summary>
		/// Writes the seven values in declaration order; because name is absent, these bytes cannot
		/// be read as a LeagueMemberInfo.
		/// </summary>
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(level);
			os.marshal(caste);
			os.marshal(status);
			os.marshal(contribution);
			os.marshal(contribution_total);
			os.marshal(offline_time);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref level);
			os.unmarshal(ref caste);
			os.unmarshal(ref status);
			os.unmarshal(ref contribution);
			os.unmarshal(ref contribution_total);
			os.unmarshal(ref offline_time);
			return os;
		}
	}
}
