/*
 * Reply 1544 carrying an int uclient_sid and an IntVector, open_world_list, in that order. The
 * vector starts empty, and Clone clones it rather than sharing it. Unmarshal reads into the
 * existing instance, so the vector must stay non-null.
 */
namespace GNET
{

	
	/// <summary>
	/// 向家园世界请求room数据
	/// </summary>
	public class HomeOpenWorldListGet_Re : Protocol
	{
		/// <summary>
		/// 向家园世界请求room数据
		/// </summary>
		public const int PROTOCOL_TYPE = 1544;

		public int uclient_sid;
		public GNET.Common.IntVector open_world_list;

		public HomeOpenWorldListGet_Re() : base(PROTOCOL_TYPE)
		{
			uclient_sid = 0;
			open_world_list = new GNET.Common.IntVector();
		}

		public override object Clone()
		{
			return new HomeOpenWorldListGet_Re(){uclient_sid = uclient_sid,open_world_list = (GNET.Common.IntVector)open_world_list.Clone(),};
		}

		public override GNET.Common.OctetsStream marshal(GNET.Common.OctetsStream os)
		{
			os.marshal(uclient_sid);
			os.marshal(open_world_list);
			return os;
		}

		public override GNET.Common.OctetsStream unmarshal(GNET.Common.OctetsStream os)
		{
			os.unmarshal(ref uclient_sid);
			os.unmarshal(open_world_list);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// At most 1024 is accepted.
			return size <= 1024;
		}
	}
}
