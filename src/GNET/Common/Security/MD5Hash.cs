using System.Security.Cryptography;

namespace GNET.Common.Security
{
	/// <summary>
	/// MD5 over the Octets given to Update; Final writes the 16-byte digest into its argument.
	/// </summary>
	public class MD5Hash
	{
		private IncrementalHash mHash = IncrementalHash.CreateHash(HashAlgorithmName.MD5);

		public void Update(Octets data)
		{
			mHash.AppendData(data.buffer, 0, data.size());
		}

		public Octets Final(Octets digest)
		{
			return digest.replace(mHash.GetHashAndReset());
		}
	}
}
