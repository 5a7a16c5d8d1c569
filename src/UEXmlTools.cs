/*
 * Every typed reader goes through GetAttr, which returns null for a null element or an absent
 * attribute, and logs only when the attribute is required. Numbers are trimmed and then parsed
 * with the invariant culture, so "1.5" reads the same in any locale; text that is present but not
 * a number throws from Parse. An empty attribute counts as missing for the number, bool and array
 * readers, while GetStr returns it as an empty string.
 */
using System;
using System.Xml;
using System.Globalization;
using UnityEngine;

using BelraVex;

/// <summary>
/// Attribute readers for the XML configs. A missing attribute gives 0, "" or null; it is logged
/// when the attribute is required. Arrays and vectors are comma separated: "1,2,3".
/// </summary>
public class UEXmlTools
{
	static string GetAttr(XmlElement element, string attr, bool required)
	{
		if (element != null && element.HasAttribute(attr))
		{
			return element.GetAttribute(attr);
		}
		if (required)
		{
			UELogMan.LogError("xml attribute missing: " + (element != null ? element.Name : "null") + "." + attr, LoggerFile.LF_DEFAULT);
		}
		return null;
	}

	public static int GetInt(XmlElement element, string attr, bool required = true)
	{
		string value = GetAttr(element, attr, required);
		// An attribute that is present but empty, such as id="", gives 0 with no log, because
		// GetAttr logs only when the attribute is absent.
		return string.IsNullOrEmpty(value) ? 0 : int.Parse(value.Trim(), CultureInfo.InvariantCulture);
	}

	public static uint GetUInt(XmlElement element, string attr, bool required = true)
	{
		string value = GetAttr(element, attr, required);
		return string.IsNullOrEmpty(value) ? 0 : uint.Parse(value.Trim(), CultureInfo.InvariantCulture);
	}

	public static float GetFloat(XmlElement element, string attr, bool required = true)
	{
		string value = GetAttr(element, attr, required);
		return string.IsNullOrEmpty(value) ? 0 : float.Parse(value.Trim(), CultureInfo.InvariantCulture);
	}

	public static string GetStr(XmlElement element, string attr, bool required = true)
	{
		string value = GetAttr(element, attr, required);
		return value != null ? value : "";
	}

	// "1", "true" are true; "0", "false" and a missing attribute are false.
	public static bool GetBool(XmlElement element, string attr, bool required = true)
	{
		string value = GetAttr(element, attr, required);
		if (string.IsNullOrEmpty(value))
		{
			return false;
		}
		value = value.Trim();
		// The comparison ignores case, so TRUE and True also count. Any other text, such as "yes"
		// or "2", is false.
		return value == "1" || string.Compare(value, "true", true) == 0;
	}

	public static int[] GetIntArray(XmlElement element, string attr, bool required = true)
	{
		string value = GetAttr(element, attr, required);
		if (string.IsNullOrEmpty(value))
		{
			return null;
		}
		// Each part is trimmed, so "1, 2 ,3" reads as 1, 2, 3. An empty part, as in "1,,3", is not
		// a number to int.Parse.
		string[] parts = value.Split(',');
		int[] result = new int[parts.Length];
		for (int i = 0; i < parts.Length; i++)
		{
			result[i] = int.Parse(parts[i].Trim(), CultureInfo.InvariantCulture);
		}
		return result;
	}

	public static float[] GetFloatArray(XmlElement element, string attr, bool required = true)
	{
		string value = GetAttr(element, attr, required);
		if (string.IsNullOrEmpty(value))
		{
			return null;
		}
		string[] parts = value.Split(',');
		float[] result = new float[parts.Length];
		for (int i = 0; i < parts.Length; i++)
		{
			result[i] = float.Parse(parts[i].Trim(), CultureInfo.InvariantCulture);
		}
		return result;
	}

	// "x,y,z"; missing components read as 0.
	public static Vector3 GetVector3(XmlElement element, string attr, bool required = true)
	{
		// Extra components are ignored: "1,2,3,4" gives (1,2,3).
		float[] values = GetFloatArray(element, attr, required);
		Vector3 v = Vector3.zero;
		if (values != null)
		{
			if (values.Length > 0) v.x = values[0];
			if (values.Length > 1) v.y = values[1];
			if (values.Length > 2) v.z = values[2];
		}
		return v;
	}
}
