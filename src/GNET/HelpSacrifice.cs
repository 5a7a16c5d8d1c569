/*
 * Request 989 carrying two role ids, an int token and two single-byte values, altar_id and
 * only_query. Marshal and unmarshal walk the five fields in the same order, so a field added to
 * one must go at the same position in the other. All fields are value types, so Clone copies them
 * directly.
 */
namespace GNET
{

	
	/// <summary>
	/// 帮助祭坛
	/// </summary>
	public class HelpSacrifice : Protocol
	{
		/// <summary>
		/// 帮助祭坛
		/// </summary>
		public const int PROTOCOL_TYPE = 989;

		public long roleid;
		public long target_rid;
		public int token;
		public byte altar_id;
		public byte only_query;

		public HelpSacrifice() : base(PROTOCOL_TYPE)
		{
			roleid = 0L;
			target_rid = 0L;
			token = 0;
			altar_id = 0;
			only_query = 0;
		}

		public override object Clone()
		{
			return new HelpSacrifice(){roleid = roleid,target_rid = target_rid,token = token,altar_id = altar_id,only_query = only_query,};
		}

		public override GNET.Common.OctetsStream marshal(GNET.Common.OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(target_rid);
			os.marshal(token);
			os.marshal(altar_id);
			os.marshal(only_query);
			return os;
		}

		public override GNET.Common.OctetsStream unmarshal(GNET.Common.OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref target_rid);
			os.unmarshal(ref token);
			os.unmarshal(ref altar_id);
			os.unmarshal(ref only_query);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// At most 64 is accepted.
			return size <= 64;
		}
	}
}
