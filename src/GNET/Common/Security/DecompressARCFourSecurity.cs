using System.IO;
using System.IO.Compression;

namespace GNET.Common.Security
{
	/// <summary>
	/// Incoming side: ARC4-decrypts the stream, then inflates each complete
	/// [compact uint size][deflate data] block; bytes of an unfinished block wait for the next Update.
	/// </summary>
	public class DecompressARCFourSecurity : Security
	{
		private ARCFourSecurity mArc4;
		private OctetsStream mPending = new OctetsStream();

		public DecompressARCFourSecurity(Octets key)
		{
			mArc4 = new ARCFourSecurity(key);
		}

		public override Octets Update(Octets data)
		{
			mArc4.Update(data);
			mPending.insert(mPending.size(), data.buffer, 0, data.size());

			Octets output = new Octets();
			while (true)
			{
				Octets block = new Octets();
				mPending.position(0);
				try
				{
					mPending.unmarshal(block);
				}
				catch (MarshalException)
				{
					break;
				}
				mPending.erase(0, mPending.position());

				MemoryStream inflated = new MemoryStream();
				using (DeflateStream ds = new DeflateStream(new MemoryStream(block.buffer, 0, block.size()), CompressionMode.Decompress))
				{
					ds.CopyTo(inflated);
				}
				byte[] bytes = inflated.ToArray();
				output.insert(output.size(), bytes, 0, bytes.Length);
			}
			mPending.position(0);
			return output;
		}
	}
}
