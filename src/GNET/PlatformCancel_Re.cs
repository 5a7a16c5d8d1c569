/*
 * Returns a result code and the tid it concerns, under a type code taken from the engine's
 * PtlTypes enum. marshal and unmarshal handle retcode before tid.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: the sign-up for an instance was cancelled.
	/// </summary>
	public class PlatformCancel_Re : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTPLATFORMCANCEL_RE;

		public int retcode;
		public int tid;

		public PlatformCancel_Re() : base(PROTOCOL_TYPE)
		{
			retcode = 0;
			tid = 0;
		}

		public override object Clone()
		{
			// Both fields are ints copied by value.
			PlatformCancel_Re o = new PlatformCancel_Re();
			o.retcode = retcode;
			o.tid = tid;
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(tid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref tid);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Only sizes of 64 or less pass.
			return size <= 64;
		}
	}
}
