using System.Security.Cryptography;

namespace GNET.Common.Security
{
	/// <summary>
	/// Fills the whole of the given Octets with cryptographic random bytes.
	/// </summary>
	public class Random
	{
		public Octets Update(Octets data)
		{
			byte[] bytes = new byte[data.size()];
			using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
			{
				rng.GetBytes(bytes);
			}
			return data.replace(bytes);
		}
	}
}
