/*
 * Wraps a single uint counter under the PtlTypes code PTPINGCOUNTER. marshal and unmarshal handle
 * only that field.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Ping sent each WatchDog update; the server echoes the counter back.
	/// </summary>
	public class PingCounter : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTPINGCOUNTER;

		/// <summary>
		/// As a uint, counter ranges from 0 to 4294967295.
		/// </summary>
		public uint counter;

		public PingCounter() : base(PROTOCOL_TYPE)
		{
			counter = 0;
		}

		public override object Clone()
		{
			PingCounter o = new PingCounter();
			o.counter = counter;
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(counter);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref counter);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Only sizes up to 16 pass.
			return size <= 16;
		}
	}
}
