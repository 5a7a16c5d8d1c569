/*
 * Reply 1705 carrying retcode, roleid, a dest_aid Octets buffer, gate_id and uclient_sid, in that
 * order. Unlike InviteAccountFriend, it has no src_aid and adds a uint gate_id. dest_aid is the
 * only reference field; Clone clones it and unmarshal fills it in place.
 */
namespace GNET
{

	
	/// <summary>
	/// 账号好友(账号拉人)协议回复
	/// </summary>
	public class InviteAccountFriend_Re : Protocol
	{
		/// <summary>
		/// 账号好友(账号拉人)协议回复
		/// </summary>
		public const int PROTOCOL_TYPE = 1705;

		public int retcode;
		public long roleid;
		public GNET.Common.Octets dest_aid;
		public uint gate_id;
		public uint uclient_sid;

		public InviteAccountFriend_Re() : base(PROTOCOL_TYPE)
		{
			retcode = 0;
			roleid = 0L;
			dest_aid = new GNET.Common.Octets();
			gate_id = 0U;
			uclient_sid = 0U;
		}

		public override object Clone()
		{
			return new InviteAccountFriend_Re(){retcode = retcode,roleid = roleid,dest_aid = (GNET.Common.Octets)dest_aid.Clone(),gate_id = gate_id,uclient_sid = uclient_sid,};
		}

		public override GNET.Common.OctetsStream marshal(GNET.Common.OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(roleid);
			os.marshal(dest_aid);
			os.marshal(gate_id);
			os.marshal(uclient_sid);
			return os;
		}

		public override GNET.Common.OctetsStream unmarshal(GNET.Common.OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref roleid);
			os.unmarshal(dest_aid);
			os.unmarshal(ref gate_id);
			os.unmarshal(ref uclient_sid);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Sizes up to 512 are accepted, the same limit as InviteAccountFriend.
			return size <= 512;
		}
	}
}
