/*
 * Holds a role entry of roleid, blonline, level, prof, name, gender, line_id and world_tid. These
 * are BlackInfo's fields in the same order, with line_id and world_tid added at the end. Clone
 * copies each value and calls Clone on name, and marshal and unmarshal walk the eight fields in
 * one order.
 */
using GNET.Common;
namespace GNET.Rpcdata
{
	public class ExtraInfo : MarshalData
	{
		public long roleid;
		public sbyte blonline;
		public byte  level;
		public byte  prof;
		public Octets name;
		public byte  gender;
		public int   line_id;
		public int   world_tid;
		
		public ExtraInfo()
		{
			roleid = 0;
			blonline = 0;
			level = 0;
			prof = 0;
			name = new Octets();
			gender = 0;
			line_id = 0;
			world_tid = 0;
		}
		
		public override object Clone()
		{
			ExtraInfo o = new ExtraInfo();	
			o.roleid = roleid;
			o.blonline = blonline;
			o.level = level;
			o.prof = prof;
			o.name = (Octets)name.Clone();
			o.gender = gender;
			o.line_id = line_id;
			o.world_tid = world_tid;		
			return o;
		}
		
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(blonline);
			os.marshal(level);
			os.marshal(prof);
			os.marshal(name);
			os.marshal(gender);
			os.marshal(line_id);
			os.marshal(world_tid);		
			return os;
		}
		
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref blonline);
			os.unmarshal(ref level);
			os.unmarshal(ref prof);
			// name is read into the constructor's Octets instance rather than replaced.
			os.unmarshal(name);
			os.unmarshal(ref gender);
			os.unmarshal(ref line_id);
			os.unmarshal(ref world_tid);		
			return os;
		}
	}
}
