/*
 * Message 1132 holding one int, cluster_id, which marshal writes and unmarshal reads back; Clone
 * copies it.
 */
namespace GNET
{

	
	/// <summary>
	/// [GameGate发往GAS]在玩家发来威望信息前的返回
	/// </summary>
	public class InitCentralCampInfo : Protocol
	{
		/// <summary>
		/// [GameGate发往GAS]在玩家发来威望信息前的返回
		/// </summary>
		public const int PROTOCOL_TYPE = 1132;

		public int cluster_id;

		public InitCentralCampInfo() : base(PROTOCOL_TYPE)
		{
			cluster_id = 0;
		}

		public override object Clone()
		{
			return new InitCentralCampInfo(){cluster_id = cluster_id,};
		}

		public override GNET.Common.OctetsStream marshal(GNET.Common.OctetsStream os)
		{
			os.marshal(cluster_id);
			return os;
		}

		public override GNET.Common.OctetsStream unmarshal(GNET.Common.OctetsStream os)
		{
			os.unmarshal(ref cluster_id);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// The limit is 16, equal to KeepAlive's and the smallest shown, so any added field
			// must still fit within 16.
			return size <= 16;
		}
	}
}
