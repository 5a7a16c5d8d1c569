/*
 * Sends the account name and the login response as two Octets values, name first.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Client to server: the account name and HMAC-MD5(MD5(account + password), nonce).
	/// </summary>
	public class Response : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTRESPONSE;

		public Octets accountname;
		public Octets response;

		public Response() : base(PROTOCOL_TYPE)
		{
			accountname = new Octets();
			response = new Octets();
		}

		/// <summary>
		/// Both Octets are cloned, so the copy owns its own name and response instances.
		/// </summary>
		public override object Clone()
		{
			Response o = new Response();
			o.accountname = (Octets)accountname.Clone();
			o.response = (Octets)response.Clone();
			return o;
		}

		/// <summary>
		/// accountname goes first; unmarshal fills the constructor-created Octets in that same
		/// order.
		/// </summary>
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(accountname);
			os.marshal(response);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(accountname);
			os.unmarshal(response);
			return os;
		}

		/// <summary>
		/// Name and response together must fit in 256, so 257 is refused.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size <= 256;
		}
	}
}
