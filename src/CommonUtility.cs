using System;
using System.IO;
using System.Globalization;
using System.Text;
using BelraVex;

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

	// -1, 0 or 1 as a is before, at or after b, to the second
	public static int CompareDateTime(DateTime a, DateTime b)
	{
		long sa = a.Ticks / TimeSpan.TicksPerSecond;
		long sb = b.Ticks / TimeSpan.TicksPerSecond;
		return sa < sb ? -1 : (sa > sb ? 1 : 0);
	}

	// "yyyy-MM-dd HH:mm:ss" (or any invariant date form) to a DateTime; MinValue when it doesn't
	// parse, logged as an error when logError is set
	public static DateTime ConverStringToDateTime(string str, bool logError)
	{
		DateTime ret;
		if (!string.IsNullOrEmpty(str) && DateTime.TryParse(str, CultureInfo.InvariantCulture, DateTimeStyles.None, out ret))
		{
			return ret;
		}
		if (logError)
		{
			UELogMan.LogError("ConverStringToDateTime: bad time " + str, LoggerFile.LF_DEFAULT);
		}
		return DateTime.MinValue;
	}

	// the last part of a path, whose parts are split by '/', '\\' or '&'
	public static string GetFileName(string path, bool withExtension)
	{
		if (string.IsNullOrEmpty(path))
		{
			return string.Empty;
		}
		string name = path.Substring(path.LastIndexOfAny(new char[] { '/', '\\', '&' }) + 1);
		if (!withExtension && name.LastIndexOf('.') > 0)
		{
			name = name.Substring(0, name.LastIndexOf('.'));
		}
		return name;
	}

	// an ASCII letter or digit
	public static bool IsLetterOrNum(char c)
	{
		return (c >= '0' && c <= '9') || (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z');
	}
}
