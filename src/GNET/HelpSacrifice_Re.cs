/*
 * Reply 990 sharing the field names roleid, target_rid, token and altar_id with HelpSacrifice, and
 * adding retcode, uclient_sid and sacrifice_tid. The seven fields are written and read in one
 * fixed order, and only_query has no counterpart here.
 */
namespace GNET
{

	
	/// <summary>
	/// 帮助祭坛 回应
	/// </summary>
	public class HelpSacrifice_Re : Protocol
	{
		/// <summary>
		/// 帮助祭坛 回应
		/// </summary>
		public const int PROTOCOL_TYPE = 990;

		public int retcode;
		public long roleid;
		public long target_rid;
		public uint uclient_sid;
		public int token;
		public byte altar_id;
		public int sacrifice_tid;

		public HelpSacrifice_Re() : base(PROTOCOL_TYPE)
		{
			retcode = 0;
			roleid = 0L;
			target_rid = 0L;
			uclient_sid = 0U;
			token = 0;
			altar_id = 0;
			sacrifice_tid = 0;
		}

		public override object Clone()
		{
			return new HelpSacrifice_Re(){retcode = retcode,roleid = roleid,target_rid = target_rid,uclient_sid = uclient_sid,token = token,altar_id = altar_id,sacrifice_tid = sacrifice_tid,};
		}

		public override GNET.Common.OctetsStream marshal(GNET.Common.OctetsStream os)
		{
			// retcode is the first value on the stream, so a reader must take it before roleid.
			os.marshal(retcode);
			os.marshal(roleid);
			os.marshal(target_rid);
			os.marshal(uclient_sid);
			os.marshal(token);
			os.marshal(altar_id);
			os.marshal(sacrifice_tid);
			return os;
		}

		public override GNET.Common.OctetsStream unmarshal(GNET.Common.OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref roleid);
			os.unmarshal(ref target_rid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ref token);
			os.unmarshal(ref altar_id);
			os.unmarshal(ref sacrifice_tid);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// The limit is 64, the same as HelpSacrifice, even though this message has more
			// fields.
			return size <= 64;
		}
	}
}
