/*
 * Holds a role ban (a kind byte, two ints and a reason) and round-trips it through an
 * OctetsStream. type, time, createtime and reason are written and read in that one order. Clone
 * calls Clone on reason, so the copy does not hold the source's reason object.
 */
using GNET.Common;

namespace GNET.Rpcdata
{
	/// <summary>
	/// A ban on a role: its kind, length and reason.
	/// </summary>
	public class RoleForbid : MarshalData
	{
		public byte type;
		public int time;
		public int createtime;
		public Octets reason;

		public RoleForbid()
		{
			type = 0;
			time = 0;
			createtime = 0;
			reason = new Octets();
		}

		public override object Clone()
		{
			RoleForbid o = new RoleForbid();
			o.type = type;
			o.time = time;
			o.createtime = createtime;
			o.reason = (Octets)reason.Clone();
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(type);
			os.marshal(time);
			os.marshal(createtime);
			os.marshal(reason);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref type);
			os.unmarshal(ref time);
			os.unmarshal(ref createtime);
			os.unmarshal(reason);
			return os;
		}
	}
}
