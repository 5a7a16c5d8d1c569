/*
 * Returns the result code of a public chat line as a single int.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: result of a public chat line.
	/// </summary>
	public class PublicChat_Re : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTPUBLICCHAT_RE;

		public int retcode;

		public PublicChat_Re() : base(PROTOCOL_TYPE)
		{
			retcode = 0;
		}

		public override object Clone()
		{
			PublicChat_Re o = new PublicChat_Re();
			o.retcode = retcode;
			return o;
		}

		/// <summary>
		/// Only retcode is written, and unmarshal reads only retcode back.
		/// </summary>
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

		/// <summary>
		/// With one int as its only field, a size of up to 32 passes and 33 is refused.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size <= 32;
		}
	}
}
