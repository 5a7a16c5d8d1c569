// Stand-in for the game server: its settings, read from settings.xml beside the program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

public class GameServerSettings
{
	public string Address;
	public int Port;
	public int Cluster;
	public int StartInstance;
	public float StartX;
	public float StartY;
	public float StartZ;
	// HUD: a new role's level, PK value, vitality and fatigue
	public int Level;
	public int PkValue;
	public int Vital;
	public int Fatigue;
	// ITEM: a new role's money, cash, bound cash, opened bag slots and bag items (tid, count)
	public long Money;
	public long Cash;
	public long BindCash;
	public int BagSize;
	public int CashAdd;			// ECON: a new role's cash charged in all
	public List<int[]> BagItems = new List<int[]>();
	// SKILL: a new role's skills
	public string StartSkills;		// a new role's skills: "id:level id:level"

	public static string DefaultPath()
	{
		return Path.Combine(AppContext.BaseDirectory, "settings.xml");
	}

	/// <summary>
	/// Reads the attributes of the file's GameServer element; a missing attribute is an error.
	/// </summary>
	public static GameServerSettings Load(string path)
	{
		XmlDocument doc = new XmlDocument();
		doc.Load(path);
		XmlElement root = doc["GameServer"];
		if (root == null)
		{
			throw new InvalidDataException(path + ": no GameServer element");
		}
		GameServerSettings settings = new GameServerSettings();
		settings.Address = Read(root, "address");
		settings.Port = int.Parse(Read(root, "port"), CultureInfo.InvariantCulture);
		settings.Cluster = int.Parse(Read(root, "cluster"), CultureInfo.InvariantCulture);
		settings.StartInstance = int.Parse(Read(root, "startInstance"), CultureInfo.InvariantCulture);
		settings.StartX = float.Parse(Read(root, "startX"), CultureInfo.InvariantCulture);
		settings.StartY = float.Parse(Read(root, "startY"), CultureInfo.InvariantCulture);
		settings.StartZ = float.Parse(Read(root, "startZ"), CultureInfo.InvariantCulture);
		settings.Level = int.Parse(Read(root, "level"), CultureInfo.InvariantCulture);
		settings.PkValue = int.Parse(Read(root, "pkValue"), CultureInfo.InvariantCulture);
		settings.Vital = int.Parse(Read(root, "vital"), CultureInfo.InvariantCulture);
		settings.Fatigue = int.Parse(Read(root, "fatigue"), CultureInfo.InvariantCulture);
		settings.Money = long.Parse(Read(root, "money"), CultureInfo.InvariantCulture);
		settings.Cash = long.Parse(Read(root, "cash"), CultureInfo.InvariantCulture);
		settings.BindCash = long.Parse(Read(root, "bindCash"), CultureInfo.InvariantCulture);
		settings.BagSize = int.Parse(Read(root, "bagSize"), CultureInfo.InvariantCulture);
		settings.CashAdd = int.Parse(Read(root, "cashAdd"), CultureInfo.InvariantCulture);
		foreach (XmlElement item in root.GetElementsByTagName("BagItem"))
		{
			settings.BagItems.Add(new int[] { int.Parse(Read(item, "tid"), CultureInfo.InvariantCulture), int.Parse(Read(item, "count"), CultureInfo.InvariantCulture) });
		}
		settings.StartSkills = Read(root, "startSkills");
		return settings;
	}

	private static string Read(XmlElement element, string name)
	{
		if (!element.HasAttribute(name))
		{
			throw new InvalidDataException("settings: " + element.Name + " has no " + name);
		}
		return element.GetAttribute(name);
	}
}
