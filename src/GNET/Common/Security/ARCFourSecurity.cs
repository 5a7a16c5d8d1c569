/*
 * Keeps ARC4 cipher state: a 256-byte permutation and two indices, set up from the key once and
 * then advanced by every byte processed.
 */
namespace GNET.Common.Security
{
	/// <summary>
	/// ARC4 stream cipher keyed with the session key; the same transform encrypts and decrypts.
	/// </summary>
	public class ARCFourSecurity : Security
	{
		private byte[] mPerm = new byte[256];
		private int mIndex1;
		private int mIndex2;

		public ARCFourSecurity(Octets key)
		{
			byte[] k = key.getBytes();
			for (int i = 0; i < 256; i++)
			{
				mPerm[i] = (byte)i;
			}
			// Guards the i % k.Length below, which would divide by zero for a zero-length key.
			if (k.Length > 0)
			{
				int j = 0;
				for (int i = 0; i < 256; i++)
				{
					j = (j + mPerm[i] + k[i % k.Length]) & 0xFF;
					byte t = mPerm[i];
					mPerm[i] = mPerm[j];
					mPerm[j] = t;
				}
			}
			mIndex1 = 0;
			mIndex2 = 0;
		}

		/// <summary>
		/// Transforms the first size() bytes in place and returns the same object. Because the
		/// state keeps moving, both ends must feed the same bytes in the same order to stay in
		/// step.
		/// </summary>
		public override Octets Update(Octets data)
		{
			byte[] buf = data.buffer;
			int size = data.size();
			for (int n = 0; n < size; n++)
			{
				mIndex1 = (mIndex1 + 1) & 0xFF;
				mIndex2 = (mIndex2 + mPerm[mIndex1]) & 0xFF;
				byte t = mPerm[mIndex1];
				mPerm[mIndex1] = mPerm[mIndex2];
				mPerm[mIndex2] = t;
				buf[n] ^= mPerm[(mPerm[mIndex1] + mPerm[mIndex2]) & 0xFF];
			}
			return data;
		}
	}
}
