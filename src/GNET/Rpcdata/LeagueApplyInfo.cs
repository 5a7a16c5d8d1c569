/*
 * Holds one application record of roleid, gender, level, prof, fight_value, name, apply_time and
 * two reserved ints. Clone copies each value and calls Clone on name, and marshal and unmarshal
 * keep the same field order.
 */
using GNET.Common;
namespace GNET.Rpcdata
{
	public class LeagueApplyInfo : MarshalData
	{
		public long roleid;
		public byte gender;
		/// <summary>
		/// level is a ushort here, not a byte as in the other role records. Values up to 65535 fit,
		/// and it takes the ushort overload on the stream.
		/// </summary>
		public ushort level;
		public byte prof;
		public uint fight_value;
		public Octets name;
		public long apply_time;
		/// <summary>
		/// reserved0 and reserved1 are always written and read after apply_time.
		/// </summary>
		public int reserved0;
		public int reserved1;
		
		public LeagueApplyInfo()
		{
			roleid = 0;
			gender = 0;
			level = 0;
			prof = 0;
			fight_value = 0;
			name = new Octets();
			apply_time = 0;
			reserved0 = 0;
			reserved1 = 0;
		}
		
		public override object Clone()
		{
			LeagueApplyInfo o = new LeagueApplyInfo();	
			o.roleid = roleid;
			o.gender = gender;
			o.level = level;
			o.prof = prof;
			o.fight_value = fight_value;
			o.name = (Octets)name.Clone();
			o.apply_time = apply_time;
			o.reserved0 = reserved0;
			o.reserved1 = reserved1;		
			return o;
		}
		
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(gender);
			os.marshal(level);
			os.marshal(prof);
			os.marshal(fight_value);
			os.marshal(name);
			os.marshal(apply_time);
			os.marshal(reserved0);
			os.marshal(reserved1);		
			return os;
		}
		
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref gender);
			os.unmarshal(ref level);
			os.unmarshal(ref prof);
			os.unmarshal(ref fight_value);
			os.unmarshal(name);
			os.unmarshal(ref apply_time);
			os.unmarshal(ref reserved0);
			os.unmarshal(ref reserved1);		
			return os;
		}
	}
}
