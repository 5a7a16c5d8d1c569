/*
 * Holds one friend entry: roleid, the bltwoway and blonline flags, level, prof, name, gender,
 * line_id, world_tid, accountid, provider_type and five reserved ints. Clone copies each value and
 * calls Clone on all three Octets. marshal and unmarshal carry the sixteen fields in declaration
 * order, so a change in one must be mirrored in the other.
 */
using GNET.Common;
namespace GNET.Rpcdata
{
	public class FriendInfo : MarshalData
	{
		public long roleid;
		/// <summary>
		/// bltwoway comes before blonline on the stream. In BlackInfo and ExtraInfo, by contrast,
		/// blonline directly follows roleid.
		/// </summary>
		public sbyte bltwoway;
		public sbyte blonline;
		public byte level;
		public byte prof;
		public Octets name;
		public byte  gender;
		public int   line_id;
		public int   world_tid;
		/// <summary>
		/// accountid and provider_type are Octets created by the constructor, so unmarshal can fill
		/// them in place.
		/// </summary>
		public Octets accountid;
		public Octets provider_type;
		/// <summary>
		/// The five reserved ints close the record and are always written and read.
		/// </summary>
		public int reserved0;
		public int reserved1;
		public int reserved2;
		public int reserved3;
		public int reserved4;
		
		public FriendInfo()
		{
			roleid = 0;
			bltwoway = 0;
			blonline = 0;
			level = 0;
			prof = 0;
			name = new Octets();
			gender = 0;
			line_id = 0;
			world_tid = 0;
			accountid = new Octets();
			provider_type = new Octets();
			reserved0 = 0;
			reserved1 = 0;
			reserved2 = 0;
			reserved3 = 0;
			reserved4 = 0;
		}
		
		public override object Clone()
		{
			FriendInfo o = new FriendInfo();	
			o.roleid = roleid;
			o.bltwoway = bltwoway;
			o.blonline = blonline;
			o.level = level;
			o.prof = prof;
			o.name = (Octets)name.Clone();
			o.gender = gender;
			o.line_id = line_id;
			o.world_tid = world_tid;
			o.accountid = (Octets)accountid.Clone();
			o.provider_type = (Octets)provider_type.Clone();
			o.reserved0 = reserved0;
			o.reserved1 = reserved1;
			o.reserved2 = reserved2;
			o.reserved3 = reserved3;
			o.reserved4 = reserved4;		
			return o;
		}
		
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(bltwoway);
			os.marshal(blonline);
			os.marshal(level);
			os.marshal(prof);
			os.marshal(name);
			os.marshal(gender);
			os.marshal(line_id);
			os.marshal(world_tid);
			os.marshal(accountid);
			os.marshal(provider_type);
			os.marshal(reserved0);
			os.marshal(reserved1);
			os.marshal(reserved2);
			os.marshal(reserved3);
			os.marshal(reserved4);		
			return os;
		}
		
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref bltwoway);
			os.unmarshal(ref blonline);
			os.unmarshal(ref level);
			os.unmarshal(ref prof);
			os.unmarshal(name);
			os.unmarshal(ref gender);
			os.unmarshal(ref line_id);
			os.unmarshal(ref world_tid);
			os.unmarshal(accountid);
			os.unmarshal(provider_type);
			os.unmarshal(ref reserved0);
			os.unmarshal(ref reserved1);
			os.unmarshal(ref reserved2);
			os.unmarshal(ref reserved3);
			os.unmarshal(ref reserved4);		
			return os;
		}
	}
}
