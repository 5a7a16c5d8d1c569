/*
 * Describes one role as a flat record that round-trips through an OctetsStream. marshal writes the
 * fourteen fields in declaration order, and unmarshal reads them back in that same order.
 * unmarshal fills the name and weapon objects that the constructor created rather than making new
 * ones. weapon is a nested RoleItem, so its own marshal writes its bytes in the middle of this
 * record, between skin_id and effect_level.
 */
using GNET.Common;

namespace GNET.Rpcdata
{
	/// <summary>
	/// One role of the account in the role list; name is UTF-16.
	/// </summary>
	public class NetRoleInfo : MarshalData
	{
		public long id;
		public Octets name;
		public int level;
		public sbyte status; // 0 normal, 1 waiting for deletion
		public byte gender;
		public byte prof;
		public uint skin_id;
		/// <summary>
		/// Nested record: any change to RoleItem's field list shifts the position of every field
		/// after it in this record.
		/// </summary>
		public RoleItem weapon;
		public int effect_level;
		public long league_id;
		public byte spread_status;
		public int rename_time;
		public int delete_time;
		public int create_time;

		public NetRoleInfo()
		{
			id = 0;
			name = new Octets();
			level = 0;
			status = 0;
			gender = 0;
			prof = 0;
			skin_id = 0;
			weapon = new RoleItem();
			effect_level = 0;
			league_id = 0;
			spread_status = 0;
			rename_time = 0;
			delete_time = 0;
			create_time = 0;
		}

		/// <summary>
		/// Calls Clone on name and weapon and copies the value fields, so the new record holds
		/// neither the source's name nor its weapon object.
		/// </summary>
		public override object Clone()
		{
			NetRoleInfo o = new NetRoleInfo();
			o.id = id;
			o.name = (Octets)name.Clone();
			o.level = level;
			o.status = status;
			o.gender = gender;
			o.prof = prof;
			o.skin_id = skin_id;
			o.weapon = (RoleItem)weapon.Clone();
			o.effect_level = effect_level;
			o.league_id = league_id;
			o.spread_status = spread_status;
			o.rename_time = rename_time;
			o.delete_time = delete_time;
			o.create_time = create_time;
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(id);
			os.marshal(name);
			os.marshal(level);
			os.marshal(status);
			os.marshal(gender);
			os.marshal(prof);
			os.marshal(skin_id);
			os.marshal(weapon);
			os.marshal(effect_level);
			os.marshal(league_id);
			os.marshal(spread_status);
			os.marshal(rename_time);
			os.marshal(delete_time);
			os.marshal(create_time);
			return os;
		}

		/// <summary>
		/// Reads into the name and weapon instances this object already holds, in the same order
		/// marshal wrote them.
		/// </summary>
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref id);
			os.unmarshal(name);
			os.unmarshal(ref level);
			os.unmarshal(ref status);
			os.unmarshal(ref gender);
			os.unmarshal(ref prof);
			os.unmarshal(ref skin_id);
			os.unmarshal(weapon);
			os.unmarshal(ref effect_level);
			os.unmarshal(ref league_id);
			os.unmarshal(ref spread_status);
			os.unmarshal(ref rename_time);
			os.unmarshal(ref delete_time);
			os.unmarshal(ref create_time);
			return os;
		}
	}
}
