using System.IO;
using System.IO.Compression;

namespace GNET.Common.Security
{
	/// <summary>
	/// The sending side of DECOMPRESSARCFOURSECURITY (the game server's output): each Update is
	/// deflated into one [compact uint size][deflate data] block, then ARC4-encrypted.
	/// </summary>
	public class CompressARCFourSecurity : Security
	{
		private ARCFourSecurity mArc4;

		public CompressARCFourSecurity(Octets key)
		{
			mArc4 = new ARCFourSecurity(key);
		}

		public override Octets Update(Octets data)
		{
			MemoryStream ms = new MemoryStream();
			using (DeflateStream ds = new DeflateStream(ms, CompressionMode.Compress, true))
			{
				ds.Write(data.buffer, 0, data.size());
			}
			OctetsStream block = new OctetsStream();
			block.marshal(new Octets(ms.ToArray()));
			return mArc4.Update(block);
		}
	}
}
