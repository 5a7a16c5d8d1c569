using System;
using System.IO;
using System.Text;

public class CommonUtility
{
	/// <summary>
	/// Reads a fixed-width UTF-16 string of charCount characters (2 bytes each); the text ends at
	/// the first '\0'.
	/// </summary>
	public static string ReadUnicodeString(BinaryReader br, int charCount)
	{
		byte[] bytes = br.ReadBytes(charCount * 2);
		string str = Encoding.Unicode.GetString(bytes);
		int end = str.IndexOf('\0');
		return end >= 0 ? str.Substring(0, end) : str;
	}
}
