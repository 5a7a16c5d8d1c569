/*
 * Reply naming a mail by id, with a return code and a one-byte have_cash flag. The fields are
 * written and read as int, int, byte in that order, and Clone copies all three.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: the attachment of an auction mail was taken.
	/// </summary>
	public class GetAuctionMailAttach_Re : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTGETAUCTIONMAIL_ATTACH_RE;

		public int retcode;
		public int mail_id;
		/// <summary>
		/// A single byte on the wire. It is 0 until set or read, and nothing here gives any other
		/// value a meaning.
		/// </summary>
		public byte have_cash;

		public GetAuctionMailAttach_Re() : base(PROTOCOL_TYPE)
		{
			retcode = 0;
			mail_id = 0;
			have_cash = 0;
		}

		public override object Clone()
		{
			GetAuctionMailAttach_Re o = new GetAuctionMailAttach_Re();
			o.retcode = retcode;
			o.mail_id = mail_id;
			o.have_cash = have_cash;
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(mail_id);
			os.marshal(have_cash);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref mail_id);
			os.unmarshal(ref have_cash);
			return os;
		}

		/// <summary>
		/// Returns false for any size above 64.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size <= 64;
		}
	}
}
