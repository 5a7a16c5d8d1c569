/*
 * Message 3 carrying one Octets field, nonce. The nonce starts empty, is cloned rather than shared
 * by Clone, and is read into the existing buffer by unmarshal.
 */
namespace GNET
{
    /// <summary>
    /// ECDH协议.
    /// </summary>
	public class KeyExchange : Protocol
	{
		public const int PROTOCOL_TYPE = 3;

		public GNET.Common.Octets nonce;

        /// <summary>
        /// ECDH协议.
        /// </summary>
        public KeyExchange() : base(PROTOCOL_TYPE)
		{
			nonce = new GNET.Common.Octets();
		}

		public override object Clone()
		{
			return new KeyExchange() { nonce = (GNET.Common.Octets)nonce.Clone(), };
		}

		public override GNET.Common.OctetsStream marshal(GNET.Common.OctetsStream os)
		{
			os.marshal(nonce);
			return os;
		}

		public override GNET.Common.OctetsStream unmarshal(GNET.Common.OctetsStream os)
		{
			os.unmarshal(nonce);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// The nonce and its encoding must fit within 128 for the size to pass.
			return size <= 128;
		}
	}
}
