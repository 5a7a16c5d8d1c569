namespace GNET.Common.Security
{
	/// <summary>
	/// A transform on one direction of a session's byte stream, chosen by name in
	/// Manager.SetOSecurity/SetISecurity (formats at the top of GNET/Common/Octets.cs).
	/// </summary>
	public abstract class Security
	{
		public const string ARCFOURSECURITY = "ARCFOURSECURITY";
		public const string COMPRESSARCFOURSECURITY = "COMPRESSARCFOURSECURITY";
		public const string DECOMPRESSARCFOURSECURITY = "DECOMPRESSARCFOURSECURITY";

		/// <summary>
		/// Transforms the next bytes of the stream; may return fewer bytes than given while a block
		/// is incomplete.
		/// </summary>
		public abstract Octets Update(Octets data);

		/// <summary>
		/// Returns null for an unknown name.
		/// </summary>
		public static Security Create(string name, Octets key)
		{
			switch (name)
			{
				case ARCFOURSECURITY:
					return new ARCFourSecurity(key);
				case COMPRESSARCFOURSECURITY:
					return new CompressARCFourSecurity(key);
				case DECOMPRESSARCFOURSECURITY:
					return new DecompressARCFourSecurity(key);
				default:
					return null;
			}
		}
	}
}
