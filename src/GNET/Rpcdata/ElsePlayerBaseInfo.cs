/*
 * Holds a player's base profile behind a leading version byte: id, accountid, name, rename_time,
 * gender, prof, branch, skin_id, a RoleItem weapon, spouse_id and league_id. Clone calls Clone on
 * the two Octets and on the weapon, and marshal and unmarshal walk the fields in the same order.
 */
using GNET.Common;
namespace GNET.Rpcdata
{
	public class ElsePlayerBaseInfo : MarshalData
	{
		public byte version;
		public long id;
		public Octets accountid;
		public Octets name;
		public ushort rename_time;
		public byte gender;
		public byte prof;
		public byte branch;
		public ushort skin_id;
		public RoleItem weapon;
		public long spouse_id;
		public long league_id;
		public ElsePlayerBaseInfo()
		{
			version = 0;
			id = 0;
			accountid = new Octets();
			name = new Octets();
			rename_time = 0;
			gender = 0;
			prof = 0;
			branch = 0;
			skin_id = 0;
			weapon = new RoleItem();
			spouse_id = 0;
			league_id = 0;
		}
		
		public override object Clone()
		{
			ElsePlayerBaseInfo o = new ElsePlayerBaseInfo();	
			o.version = version;
			o.id = id;
			o.accountid = (Octets)accountid.Clone();
			o.name = (Octets)name.Clone();
			o.rename_time = rename_time;
			o.gender = gender;
			o.prof = prof;
			o.branch = branch;
			o.skin_id = skin_id;
			o.weapon = (RoleItem)weapon.Clone();
			o.spouse_id = spouse_id;
			o.league_id = league_id;		
			return o;
		}
		
		public override OctetsStream marshal(OctetsStream os)
		{
			// marshal writes the byte 1 here without reading the version field. A clone holding
			// another version value therefore still goes out as 1.
			os.marshal((byte)1);
			os.marshal(id);
			os.marshal(accountid);
			os.marshal(name);
			os.marshal(rename_time);
			os.marshal(gender);
			os.marshal(prof);
			os.marshal(branch);
			os.marshal(skin_id);
			os.marshal(weapon);
			os.marshal(spouse_id);
			os.marshal(league_id);		
			return os;
		}
		
		public override OctetsStream unmarshal(OctetsStream os)
		{
			// unmarshal stores whatever first byte arrives in version, and the later fields are
			// read the same way whatever that value is.
			os.unmarshal(ref version);
			os.unmarshal(ref id);
			os.unmarshal(accountid);
			os.unmarshal(name);
			os.unmarshal(ref rename_time);
			os.unmarshal(ref gender);
			os.unmarshal(ref prof);
			os.unmarshal(ref branch);
			os.unmarshal(ref skin_id);
			os.unmarshal(weapon);
			os.unmarshal(ref spouse_id);
			os.unmarshal(ref league_id);		
			return os;
		}
	}
}
