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
	public Dictionary<int, int> SkillCoolDowns = new Dictionary<int, int>();	// cool-down id -> its length, ms
	// WORLD: a new role's HP and the damage of its skills; the NPCs and monsters of the instances
	public int Hp;
	public int SkillDamage;
	public List<ServerWorld.Npc> Npcs = new List<ServerWorld.Npc>();
	public List<ServerWorld.Npc> LeagueBosses = new List<ServerWorld.Npc>();	// LEAGUE: the monsters a league boss's summoning brings
	public List<ServerWorld.Matter> Mines = new List<ServerWorld.Matter>();
	public List<int> Lines = new List<int>();	// MAP: the server's line ids
	public int LineCapacity;					// MAP: the roles a line holds
	public int HomeHouses;						// HOME: the normal houses the world sells
	public List<int> HomeWorlds = new List<int>();		// HOME: the home worlds, each opened when the ones before are sold out
	public List<int> HomeLandmarks = new List<int>();	// HOME: the houses each home world auctions (HOME_CONFIG ids)
	public Dictionary<string, int> GiftCodes = new Dictionary<string, int>();	// WELFARE: gift code -> the UIData BatchAward row it gives
	public List<uint> RandomDungeons = new List<uint>();	// DUNGEON: the team dungeons a random sign-up picks from
	public int LeagueContribution;				// LEAGUE: a new role's contribution (KP)
	public List<int> LeagueWarMaps = new List<int>();	// LEAGUE: the maps the league war is fought on
	public int CompensateDays;					// WELFARE: the days a new role has missed
	public long CompensateExp;					// WELFARE: the experience it missed in them
	public int LadderChallenges;				// PVP: the PvP ladder's challenges a day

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
		foreach (XmlElement coolDown in root.GetElementsByTagName("SkillCoolDown"))
		{
			settings.SkillCoolDowns[int.Parse(Read(coolDown, "id"), CultureInfo.InvariantCulture)] = int.Parse(Read(coolDown, "time"), CultureInfo.InvariantCulture);
		}
		foreach (XmlElement code in root.GetElementsByTagName("GiftCode"))
		{
			settings.GiftCodes[Read(code, "code")] = int.Parse(Read(code, "award"), CultureInfo.InvariantCulture);
		}
		settings.CompensateDays = int.Parse(Read(root["Compensate"], "days"), CultureInfo.InvariantCulture);
		settings.CompensateExp = long.Parse(Read(root["Compensate"], "exp"), CultureInfo.InvariantCulture);
		XmlElement world = root["World"];
		settings.Hp = int.Parse(Read(world, "hp"), CultureInfo.InvariantCulture);
		settings.SkillDamage = int.Parse(Read(world, "skillDamage"), CultureInfo.InvariantCulture);
		foreach (XmlElement npc in world.GetElementsByTagName("Npc"))
		{
			ServerWorld.Npc n = ReadNpc(npc);
			n.Instance = int.Parse(Read(npc, "instance"), CultureInfo.InvariantCulture);
			n.X = float.Parse(Read(npc, "x"), CultureInfo.InvariantCulture);
			n.Y = float.Parse(Read(npc, "y"), CultureInfo.InvariantCulture);
			n.Z = float.Parse(Read(npc, "z"), CultureInfo.InvariantCulture);
			n.Qte = npc.GetAttribute("qte") == "1";
			settings.Npcs.Add(n);
		}
		foreach (XmlElement npc in world.GetElementsByTagName("LeagueBoss"))
		{
			ServerWorld.Npc n = ReadNpc(npc);
			n.Shared = true;
			settings.LeagueBosses.Add(n);
		}
		foreach (XmlElement mine in world.GetElementsByTagName("Mine"))
		{
			ServerWorld.Matter m = new ServerWorld.Matter();
			m.Instance = int.Parse(Read(mine, "instance"), CultureInfo.InvariantCulture);
			m.Tid = uint.Parse(Read(mine, "tid"), CultureInfo.InvariantCulture);
			m.X = float.Parse(Read(mine, "x"), CultureInfo.InvariantCulture);
			m.Y = float.Parse(Read(mine, "y"), CultureInfo.InvariantCulture);
			m.Z = float.Parse(Read(mine, "z"), CultureInfo.InvariantCulture);
			settings.Mines.Add(m);
		}
		XmlElement lines = root["Lines"];
		foreach (string id in Read(lines, "ids").Split(' '))
		{
			settings.Lines.Add(int.Parse(id, CultureInfo.InvariantCulture));
		}
		settings.LineCapacity = int.Parse(Read(lines, "capacity"), CultureInfo.InvariantCulture);
		settings.HomeHouses = int.Parse(Read(root["Home"], "houses"), CultureInfo.InvariantCulture);
		foreach (string id in Read(root["RandomDungeons"], "ids").Split(' '))
		{
			settings.RandomDungeons.Add(uint.Parse(id, CultureInfo.InvariantCulture));
		}
		settings.LeagueContribution = int.Parse(Read(root["League"], "contribution"), CultureInfo.InvariantCulture);
		foreach (string map in Read(root["LeagueWar"], "maps").Split(' '))
		{
			settings.LeagueWarMaps.Add(int.Parse(map, CultureInfo.InvariantCulture));
		}
		foreach (string id in Read(root["Home"], "worlds").Split(' '))
		{
			settings.HomeWorlds.Add(int.Parse(id, CultureInfo.InvariantCulture));
		}
		foreach (string id in Read(root["Home"], "landmarks").Split(' '))
		{
			settings.HomeLandmarks.Add(int.Parse(id, CultureInfo.InvariantCulture));
		}
		settings.LadderChallenges = int.Parse(Read(root["PvpLadder"], "challenges"), CultureInfo.InvariantCulture);
		return settings;
	}

	// a monster's or NPC's kind and strength as an element gives them (WORLD): where it stands is its caller's
	private static ServerWorld.Npc ReadNpc(XmlElement npc)
	{
		ServerWorld.Npc n = new ServerWorld.Npc();
		n.Tid = uint.Parse(Read(npc, "tid"), CultureInfo.InvariantCulture);
		n.MaxHp = int.Parse(Read(npc, "hp"), CultureInfo.InvariantCulture);
		n.Damage = int.Parse(Read(npc, "damage"), CultureInfo.InvariantCulture);
		n.Exp = int.Parse(Read(npc, "exp"), CultureInfo.InvariantCulture);
		n.Drop = uint.Parse(Read(npc, "drop"), CultureInfo.InvariantCulture);
		n.Talk = uint.Parse(Read(npc, "talk"), CultureInfo.InvariantCulture);
		n.Faction = uint.Parse(Read(npc, "faction"), CultureInfo.InvariantCulture);
		n.Level = int.Parse(Read(npc, "level"), CultureInfo.InvariantCulture);
		return n;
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
