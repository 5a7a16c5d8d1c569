/*
 * Reply 1540 carrying uclient_sid, retcode and the same five sbyte flags as HomeAccessUpdate, in
 * the same order. All fields are value types, so Clone is a field-by-field copy with no shared
 * references.
 */
namespace GNET
{

	
	/// <summary>
	/// HOME访问权限更新
	/// </summary>
	public class HomeAccessUpdate_Re : Protocol
	{
		/// <summary>
		/// HOME访问权限更新
		/// </summary>
		public const int PROTOCOL_TYPE = 1540;

		/// <summary>
		/// uclient_sid is a long here, while GetTempFriends uses uint. The long overloads of
		/// marshal and unmarshal are therefore chosen, so changing the type changes which overload
		/// is called.
		/// </summary>
		public long uclient_sid;
		public int retcode;
		public sbyte is_couple;
		public sbyte is_friend;
		public sbyte is_league;
		public sbyte is_team;
		public sbyte is_strange;

		public HomeAccessUpdate_Re() : base(PROTOCOL_TYPE)
		{
			uclient_sid = 0L;
			retcode = 0;
			is_couple = 0;
			is_friend = 0;
			is_league = 0;
			is_team = 0;
			is_strange = 0;
		}

		public override object Clone()
		{
			return new HomeAccessUpdate_Re(){uclient_sid = uclient_sid,retcode = retcode,is_couple = is_couple,is_friend = is_friend,is_league = is_league,is_team = is_team,is_strange = is_strange,};
		}

		public override GNET.Common.OctetsStream marshal(GNET.Common.OctetsStream os)
		{
			// uclient_sid is written before retcode, unlike GetTempFriends_Re, whose first field
			// is retcode.
			os.marshal(uclient_sid);
			os.marshal(retcode);
			os.marshal(is_couple);
			os.marshal(is_friend);
			os.marshal(is_league);
			os.marshal(is_team);
			os.marshal(is_strange);
			return os;
		}

		public override GNET.Common.OctetsStream unmarshal(GNET.Common.OctetsStream os)
		{
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ref retcode);
			os.unmarshal(ref is_couple);
			os.unmarshal(ref is_friend);
			os.unmarshal(ref is_league);
			os.unmarshal(ref is_team);
			os.unmarshal(ref is_strange);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			return size <= 1024;
		}
	}
}
