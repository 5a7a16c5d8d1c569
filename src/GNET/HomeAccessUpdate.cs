/*
 * Request 1539 sending roleid followed by five sbyte flags: is_couple, is_friend, is_league,
 * is_team and is_strange. The flags are marshalled in that fixed order. HomeAccessUpdate_Re
 * carries the same five flags in the same order, so reordering them in one class and not the other
 * breaks the pairing.
 */
namespace GNET
{

	
	/// <summary>
	/// HOME访问权限更新
	/// </summary>
	public class HomeAccessUpdate : Protocol
	{
		/// <summary>
		/// HOME访问权限更新
		/// </summary>
		public const int PROTOCOL_TYPE = 1539;

		public long roleid;
		/// <summary>
		/// Each flag is a signed byte that starts at 0, and the code gives it no other range.
		/// </summary>
		public sbyte is_couple;
		public sbyte is_friend;
		public sbyte is_league;
		public sbyte is_team;
		public sbyte is_strange;

		public HomeAccessUpdate() : base(PROTOCOL_TYPE)
		{
			roleid = 0L;
			is_couple = 0;
			is_friend = 0;
			is_league = 0;
			is_team = 0;
			is_strange = 0;
		}

		public override object Clone()
		{
			return new HomeAccessUpdate(){roleid = roleid,is_couple = is_couple,is_friend = is_friend,is_league = is_league,is_team = is_team,is_strange = is_strange,};
		}

		public override GNET.Common.OctetsStream marshal(GNET.Common.OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(is_couple);
			os.marshal(is_friend);
			os.marshal(is_league);
			os.marshal(is_team);
			os.marshal(is_strange);
			return os;
		}

		public override GNET.Common.OctetsStream unmarshal(GNET.Common.OctetsStream os)
		{
			os.unmarshal(ref roleid);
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
