using System;
using System.Collections.Generic;
using UnityEngine;

using BelraVex;

/// <summary>
/// A string table loaded from a text file under Resources: one "KEY<tab>text" a line, lines
/// starting with '#' and blank lines skipped, "\n" in a text stands for a line break.
/// </summary>
public class UEStrMap
{
	private Dictionary<string, string> mStrings = new Dictionary<string, string>();

	public bool Load(string path)
	{
		TextAsset asset = Resources.Load<TextAsset>(path);
		if (asset == null)
		{
			UELogMan.LogError("string table missing: " + path, LoggerFile.LF_DEFAULT);
			return false;
		}
		mStrings.Clear();
		ParseLines(asset.text, mStrings);
		return true;
	}

	/// <summary>
	/// The text of key, or null when the table has none (callers fall back to the key).
	/// </summary>
	public string GetString(string key)
	{
		string text;
		if (key != null && mStrings.TryGetValue(key, out text))
		{
			return text;
		}
		return null;
	}

	public static void ParseLines(string content, Dictionary<string, string> table)
	{
		string[] lines = content.Split('\n');
		for (int i = 0; i < lines.Length; i++)
		{
			string line = lines[i].TrimEnd('\r');
			if (line.Length == 0 || line[0] == '#')
			{
				continue;
			}
			int tab = line.IndexOf('\t');
			if (tab <= 0)
			{
				continue;
			}
			table[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
		}
	}

	/// <summary>
	/// A word list (bad names, bad words): one entry a line, blank lines and '#' lines skipped.
	/// </summary>
	public static List<string> LoadList(string path)
	{
		List<string> list = new List<string>();
		TextAsset asset = Resources.Load<TextAsset>(path);
		if (asset == null)
		{
			UELogMan.LogError("word list missing: " + path, LoggerFile.LF_DEFAULT);
			return list;
		}
		string[] lines = asset.text.Split('\n');
		for (int i = 0; i < lines.Length; i++)
		{
			string line = lines[i].Trim();
			if (line.Length > 0 && line[0] != '#')
			{
				list.Add(line);
			}
		}
		return list;
	}
}
