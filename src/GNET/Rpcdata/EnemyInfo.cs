/*
 * Holds one role entry of roleid, blonline, level, prof, name, gender, line_id, world_tid and
 * pktime. Its layout matches ExtraInfo's through world_tid and then appends the int pktime. Clone
 * copies each value and calls Clone on name, and unmarshal reads in the order marshal writes.
 */
using GNET.Common;
namespace GNET.Rpcdata
{
	public class EnemyInfo : MarshalData
	{
		public long roleid;
		public sbyte blonline;
		public byte  level;
		public byte  prof;
		public Octets name;
		public byte  gender;
		public int   line_id;
		public int   world_tid;
		public int   pktime;
		
		public EnemyInfo()
		{
			roleid = 0;
			blonline = 0;
			level = 0;
			prof = 0;
			// name is created here so that unmarshal, which takes it without ref, has an Octets to
			// fill.
			name = new Octets();
			gender = 0;
			line_id = 0;
			world_tid = 0;
			pktime = 0;
		}
		
		public override object Clone()
		{
			EnemyInfo o = new EnemyInfo();	
			o.roleid = roleid;
			o.blonline = blonline;
			o.level = level;
			o.prof = prof;
			o.name = (Octets)name.Clone();
			o.gender = gender;
			o.line_id = line_id;
			o.world_tid = world_tid;
			o.pktime = pktime;		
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
			os.marshal(pktime);		
			return os;
		}
		
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref blonline);
			os.unmarshal(ref level);
			os.unmarshal(ref prof);
			os.unmarshal(name);
			os.unmarshal(ref gender);
			os.unmarshal(ref line_id);
			os.unmarshal(ref world_tid);
			os.unmarshal(ref pktime);		
			return os;
		}
	}
}
