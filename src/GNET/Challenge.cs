/*
 * Carries one opaque nonce as a length-prefixed byte string; Clone copies the nonce through its
 * own Clone.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: the nonce the Response answers (GLinkClient.SetupResponse).
	/// </summary>
	public class Challenge : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTCHALLENGE;

		public Octets nonce;

		public Challenge() : base(PROTOCOL_TYPE)
		{
			nonce = new Octets();
		}

		public override object Clone()
		{
			Challenge o = new Challenge();
			o.nonce = (Octets)nonce.Clone();
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(nonce);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(nonce);
			return os;
		}

		/// <summary>
		/// A nonce shorter than 128 bytes needs a one-byte count, so the largest nonce that fits is
		/// 63 bytes.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size <= 64;
		}
	}
}
