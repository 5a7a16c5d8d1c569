/*
 * Carries one role entry of roleid, blonline, level, prof, name and gender, and copies it or moves
 * it through an OctetsStream. marshal and unmarshal must list the fields in the same order,
 * because the stream holds only values in sequence.
 */
using GNET.Common;
namespace GNET.Rpcdata
{
	public class BlackInfo : MarshalData
	{
		public long roleid;
		public sbyte blonline;
		public byte  level;
		public byte  prof;
		public Octets name;
		public byte  gender;
		
		public BlackInfo()
		{
			roleid = 0;
			blonline = 0;
			level = 0;
			prof = 0;
			name = new Octets();
			gender = 0;
		}
		
		public override object Clone()
		{
			BlackInfo o = new BlackInfo();	
			o.roleid = roleid;
			o.blonline = blonline;
			o.level = level;
			o.prof = prof;
			o.name = (Octets)name.Clone();
			o.gender = gender;		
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
			return os;
		}
		
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref blonline);
			os.unmarshal(ref level);
			os.unmarshal(ref prof);
			// name is filled in place, so it must already hold the Octets the constructor created.
			os.unmarshal(name);
			os.unmarshal(ref gender);		
			return os;
		}
	}
}
