// Stand-in for the game server: a role's servants (companions), summon slots and lucky draws, answered from
// its stored state and the client's servant and lottery records (read through the client's DataMan).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using GNET.Common;

public class ServerServant
{
	// client to server (src/UEGSCmd.cs, src/UEGSC2SRefineServant.cs)
	public const ushort C2S_SUMMON_SERVANT = 104;			// [u8 count]([u32 tid][i8 location]) x count; location -1 calls back
	public const ushort C2S_SUMMON_LOCATION_UNLOCK = 105;

	// server to client (src/UEGSS2CServantPacketHandler.cs)
	public const ushort S2C_SERVANT_INFO_CHANGE = 212;		// InfoServant: [u32 tid][i32 level][i64 exp][u8 star][u8 state]
	public const ushort S2C_SERVANT_UNLOCK_SUMMON_LOCATION_RE = 215;	// [i16 ret][u8 location_num]
	public const ushort S2C_SERVANT_SUMMON_RE = 216;		// [i16 ret][u8 count]([u32 tid][i8 location]) x count

	private const short RET_OK = 0;
	private const short RET_REFUSED = 1;

	// the client's SERVANT_COMMNON_CONFIG id (UEDataUtil) and UEServantDef.MAX_SUMMON_LOCATION
	private const uint COMMON_CONFIG_ID = 1122;
	private const int MAX_SUMMON_LOCATION = 5;

	/// <summary>
	/// A servant the role owns.
	/// </summary>
	public class Servant
	{
		public uint Tid;
		public int Level = 1;
		public long Exp;
		public int Star;
		public int Location = -1;		// its summon slot, -1 when not out
	}

	private static DataMan sData;
	private static readonly object sDataLock = new object();

	public static bool OnCommand(GameServer server, ServerLink link, ushort id, OctetsStreamLE data)
	{
		switch (id)
		{
			case C2S_SUMMON_SERVANT:
				OnSummon(server, link, data);
				return true;
			case C2S_SUMMON_LOCATION_UNLOCK:
				OnUnlockLocation(server, link);
				return true;
		}
		return false;
	}

	/// <summary>
	/// On entering: each owned servant, the open summon slots, and who stands in them.
	/// </summary>
	public static void EnterWorld(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		if (role.Servants == null)
		{
			NewRole(role);
		}
		for (int i = 0; i < role.Servants.Count; i++)
		{
			server.SendGameData(link, InfoChange(role.Servants[i]));
		}
		server.SendGameData(link, UnlockLocationRe(RET_OK, role));
		List<Servant> summoned = new List<Servant>();
		for (int i = 0; i < role.Servants.Count; i++)
		{
			if (role.Servants[i].Location >= 0)
			{
				summoned.Add(role.Servants[i]);
			}
		}
		server.SendGameData(link, SummonRe(RET_OK, summoned));
	}

	// a new role's servants and open summon slots: the Servant element of settings.xml
	private static void NewRole(ServerRole role)
	{
		role.Servants = new List<Servant>();
		role.SummonLocationNum = 1;
		XmlDocument doc = new XmlDocument();
		doc.Load(GameServerSettings.DefaultPath());
		XmlElement element = doc["GameServer"]["Servant"];
		if (element == null)
		{
			return;
		}
		role.SummonLocationNum = int.Parse(element.GetAttribute("summonLocations"), CultureInfo.InvariantCulture);
		string[] tids = element.GetAttribute("servants").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < tids.Length; i++)
		{
			AddServant(role, uint.Parse(tids[i], CultureInfo.InvariantCulture));
		}
	}

	// a servant of the records joins the role at its first star; false when it has one or no record
	private static bool AddServant(ServerRole role, uint tid)
	{
		SERVANT_CONFIG conf = GetData(tid) as SERVANT_CONFIG;
		if (conf == null || FindServant(role, tid) != null)
		{
			return false;
		}
		Servant servant = new Servant();
		servant.Tid = tid;
		servant.Star = conf.init_star;
		role.Servants.Add(servant);
		return true;
	}

	private static Servant FindServant(ServerRole role, uint tid)
	{
		for (int i = 0; role.Servants != null && i < role.Servants.Count; i++)
		{
			if (role.Servants[i].Tid == tid)
			{
				return role.Servants[i];
			}
		}
		return null;
	}

	// a record of the client's data (ID_SPACE_CONFIG or ESSENCE); null when there is none
	private static DATA_BASE GetData(uint id, ID_SPACE space = ID_SPACE.ID_SPACE_CONFIG)
	{
		lock (sDataLock)
		{
			if (sData == null)
			{
				sData = new DataMan();
				sData.Init();
			}
			DATA_TYPE type;
			return sData.GetData(id, space, out type);
		}
	}

	/// <summary>
	/// Summon (a slot among the open ones) or call back (-1) owned servants; a servant sent to a
	/// taken slot sends its holder back. Any entry that the state refuses refuses the whole request.
	/// </summary>
	private static void OnSummon(GameServer server, ServerLink link, OctetsStreamLE data)
	{
		ServerRole role = link.Role;
		int count = data.unmarshal_byte();
		List<Servant> servants = new List<Servant>();
		List<int> locations = new List<int>();
		bool ok = count > 0;
		for (int i = 0; i < count; i++)
		{
			Servant servant = FindServant(role, data.unmarshal_uint());
			int location = data.unmarshal_sbyte();
			if (servant == null || location < -1 || location >= role.SummonLocationNum)
			{
				ok = false;
			}
			servants.Add(servant);
			locations.Add(location);
		}
		if (!ok)
		{
			server.SendGameData(link, SummonRe(RET_REFUSED, new List<Servant>()));
			return;
		}
		List<Servant> changed = new List<Servant>();
		for (int i = 0; i < servants.Count; i++)
		{
			for (int j = 0; locations[i] >= 0 && j < role.Servants.Count; j++)
			{
				if (role.Servants[j].Location == locations[i] && role.Servants[j] != servants[i])
				{
					role.Servants[j].Location = -1;
				}
			}
			servants[i].Location = locations[i];
			if (!changed.Contains(servants[i]))
			{
				changed.Add(servants[i]);
			}
		}
		server.SendGameData(link, SummonRe(RET_OK, changed));
	}

	/// <summary>
	/// The next summon slot opens at its level (SERVANT_COMMNON_CONFIG) for its money; refused, the
	/// reply gives the slots as they were.
	/// </summary>
	private static void OnUnlockLocation(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		SERVANT_COMMNON_CONFIG common = GetData(COMMON_CONFIG_ID) as SERVANT_COMMNON_CONFIG;
		int next = role.SummonLocationNum;
		if (common == null || next >= MAX_SUMMON_LOCATION || role.Level < common.summon_pos_unlock_level[next]
			|| role.Money < common.summon_pos_unlock_price[next])
		{
			server.SendGameData(link, UnlockLocationRe(RET_REFUSED, role));
			return;
		}
		role.Money -= common.summon_pos_unlock_price[next];
		role.SummonLocationNum++;
		ServerItem.SendChanged(server, link);
		server.SendGameData(link, UnlockLocationRe(RET_OK, role));
	}

	private static OctetsStreamLE Command(ushort id)
	{
		OctetsStreamLE os = new OctetsStreamLE();
		os.marshal(id);
		return os;
	}

	private static OctetsStreamLE InfoChange(Servant servant)
	{
		OctetsStreamLE os = Command(S2C_SERVANT_INFO_CHANGE);
		os.marshal(servant.Tid);
		os.marshal(servant.Level);
		os.marshal(servant.Exp);
		os.marshal((byte)servant.Star);
		os.marshal((byte)0);			// state
		return os;
	}

	private static OctetsStreamLE UnlockLocationRe(short ret, ServerRole role)
	{
		OctetsStreamLE os = Command(S2C_SERVANT_UNLOCK_SUMMON_LOCATION_RE);
		os.marshal(ret);
		os.marshal((byte)role.SummonLocationNum);
		return os;
	}

	private static OctetsStreamLE SummonRe(short ret, List<Servant> servants)
	{
		OctetsStreamLE os = Command(S2C_SERVANT_SUMMON_RE);
		os.marshal(ret);
		os.marshal((byte)servants.Count);
		for (int i = 0; i < servants.Count; i++)
		{
			os.marshal(servants[i].Tid);
			os.marshal((sbyte)servants[i].Location);
		}
		return os;
	}
}
