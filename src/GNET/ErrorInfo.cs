/*
 * Error message made of an int code and a byte buffer, marshalled in that order. Clone calls Clone
 * on the buffer instead of sharing the reference between the two instances.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: a NET_ERROR code and a UTF-16 text.
	/// </summary>
	public class ErrorInfo : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTERRORINFO;

		public int errcode;
		/// <summary>
		/// Held as raw bytes, with no decoding done in this class. It is created in the constructor
		/// because unmarshal fills it in place.
		/// </summary>
		public Octets info;

		public ErrorInfo() : base(PROTOCOL_TYPE)
		{
			errcode = 0;
			info = new Octets();
		}

		public override object Clone()
		{
			ErrorInfo o = new ErrorInfo();
			o.errcode = errcode;
			o.info = (Octets)info.Clone();
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(errcode);
			os.marshal(info);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref errcode);
			os.unmarshal(info);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Returns false for any size above 1024.
			return size <= 1024;
		}
	}
}
