/*
 * Carries a single int, left_time, as protocol 1053. Marshal writes it and unmarshal reads it back
 * in one step, and SizePolicy accepts sizes of at most 128.
 */
namespace GNET
{

	
	/// <summary>
	/// [GAMEGATE协议] 客户端通知GAMEGATE，服务器将关闭
	/// </summary>
	public class GMShutDownServer : Protocol
	{
		/// <summary>
		/// [GAMEGATE协议] 客户端通知GAMEGATE，服务器将关闭
		/// </summary>
		public const int PROTOCOL_TYPE = 1053;

		/// <summary>
		/// 剩余时间 单位（秒）
		/// </summary>
		public int left_time;

		public GMShutDownServer() : base(PROTOCOL_TYPE)
		{
			left_time = 0;
		}

		public override object Clone()
		{
			return new GMShutDownServer(){left_time = left_time,};
		}

		public override GNET.Common.OctetsStream marshal(GNET.Common.OctetsStream os)
		{
			os.marshal(left_time);
			return os;
		}

		public override GNET.Common.OctetsStream unmarshal(GNET.Common.OctetsStream os)
		{
			os.unmarshal(ref left_time);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// A size of 128 passes and 129 fails.
			return size <= 128;
		}
	}
}
