/*
 * Reply 1560 carrying uclient_sid, a vector of VisitorMessage entries and three ints: high, middle
 * and low. The vector is the only reference field. It starts empty, and Clone clones it so the
 * copy owns its own list. Unmarshal fills the existing instance, so message_vector must not be
 * null when reading.
 */
namespace GNET
{

	
	/// <summary>
	/// 获取留言列表
	/// </summary>
	public class HomeGetVisitorMessage_Re : Protocol
	{
		/// <summary>
		/// 获取留言列表
		/// </summary>
		public const int PROTOCOL_TYPE = 1560;

		public uint uclient_sid;
		public GNET.Common.RpcDataVector<GNET.Rpcdata.VisitorMessage> message_vector;
		public int high;
		public int middle;
		public int low;

		public HomeGetVisitorMessage_Re() : base(PROTOCOL_TYPE)
		{
			uclient_sid = 0U;
			message_vector = new GNET.Common.RpcDataVector<GNET.Rpcdata.VisitorMessage>();
			high = 0;
			middle = 0;
			low = 0;
		}

		public override object Clone()
		{
			return new HomeGetVisitorMessage_Re(){uclient_sid = uclient_sid,message_vector = (GNET.Common.RpcDataVector<GNET.Rpcdata.VisitorMessage>)message_vector.Clone(),high = high,middle = middle,low = low,};
		}

		public override GNET.Common.OctetsStream marshal(GNET.Common.OctetsStream os)
		{
			os.marshal(uclient_sid);
			os.marshal(message_vector);
			os.marshal(high);
			os.marshal(middle);
			os.marshal(low);
			return os;
		}

		public override GNET.Common.OctetsStream unmarshal(GNET.Common.OctetsStream os)
		{
			os.unmarshal(ref uclient_sid);
			os.unmarshal(message_vector);
			os.unmarshal(ref high);
			os.unmarshal(ref middle);
			os.unmarshal(ref low);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// 409600 is the largest size accepted; it is shared with HomeGetVisitorMessage and
			// HomeSetVisitorMessage and is the highest limit among these messages.
			return size <= 409600;
		}
	}
}
