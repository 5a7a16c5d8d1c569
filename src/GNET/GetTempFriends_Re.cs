/*
 * Reply 809 carrying retcode, a vector of TempFriendInfo entries and uclient_sid, encoded in that
 * order. The vector is the only reference field. The constructor starts it empty, Clone clones it
 * rather than sharing it, and unmarshal passes the existing instance to be filled, so value must
 * not be null before a read.
 */
namespace GNET
{

	
	/// <summary>
	/// 限制gm等级来控制的临时关系协议回应
	/// </summary>
	public class GetTempFriends_Re : Protocol
	{
		/// <summary>
		/// 限制gm等级来控制的临时关系协议回应
		/// </summary>
		public const int PROTOCOL_TYPE = 809;

		public int retcode;
		public GNET.Common.RpcDataVector<GNET.Rpcdata.TempFriendInfo> value;
		public uint uclient_sid;

		public GetTempFriends_Re() : base(PROTOCOL_TYPE)
		{
			retcode = 0;
			value = new GNET.Common.RpcDataVector<GNET.Rpcdata.TempFriendInfo>();
			uclient_sid = 0U;
		}

		public override object Clone()
		{
			return new GetTempFriends_Re(){retcode = retcode,value = (GNET.Common.RpcDataVector<GNET.Rpcdata.TempFriendInfo>)value.Clone(),uclient_sid = uclient_sid,};
		}

		public override GNET.Common.OctetsStream marshal(GNET.Common.OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(value);
			os.marshal(uclient_sid);
			return os;
		}

		public override GNET.Common.OctetsStream unmarshal(GNET.Common.OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(value);
			os.unmarshal(ref uclient_sid);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Sizes up to 16384 pass; of the pair, only this message carries a variable-length
			// list.
			return size <= 16384;
		}
	}
}
