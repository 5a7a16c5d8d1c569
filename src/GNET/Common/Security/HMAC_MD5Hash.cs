using System.Security.Cryptography;

namespace GNET.Common.Security
{
	/// <summary>
	/// HMAC-MD5: SetParameter gives the key, Update the data, Final writes the 16-byte MAC.
	/// </summary>
	public class HMAC_MD5Hash
	{
		private IncrementalHash mHash;

		public void SetParameter(Octets key)
		{
			mHash = IncrementalHash.CreateHMAC(HashAlgorithmName.MD5, key.getBytes());
		}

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
