/*
 * Reply carrying only a result code, one int that marshal writes and unmarshal reads. Clone copies
 * it, and SizePolicy accepts sizes up to 32.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: result of a chat report.
	/// </summary>
	public class WorldChatReport_Re : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTWORLDCHATREPORT_RE;

		/// <summary>
		/// Carried as is; no value of it is interpreted in this class.
		/// </summary>
		public int retcode;

		public WorldChatReport_Re() : base(PROTOCOL_TYPE)
		{
			retcode = 0;
		}

		public override object Clone()
		{
			WorldChatReport_Re o = new WorldChatReport_Re();
			o.retcode = retcode;
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			return size <= 32;
		}
	}
}
