// Stand-in for the game server: a role's progression (tasks, achievements, adventure level, titles), the server's
// stage and the rankings, answered from the stored state, the client's task table (src/Resources/Data/tasks.txt, read through its
// UETaskMan), UIData rows and records.
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using GNET.Common;

public class ServerProg
{
	// client to server (src/UEGSCmd.cs)
	public const ushort C2S_TITLE_SELECT = 73;				// [u8 op: 0 show, 1 hide][i32 title]
	public const ushort C2S_WIPEOUT_WEEK_TASK = 187;		// [i32 taskId]
	public const ushort C2S_TASK_NOTIFY = 215;				// [i32 type (UETaskMan.TASK_NOTIFY_TYPE)][u32 task_id]

	// server to client (gss2c, UEGSCmdOpcode, Cmd)
	public const ushort S2C_PLAYER_REPUTATION = 138;		// [i32 x 64 reputation][u8 x 8 flag]
	public const ushort S2C_PLAYER_UNLOCK_SKIN = 356;		// [u32 skin_id][i32 end_time]
	public const ushort S2C_PLAYER_CHANGE_REPUTATION = 139;	// [i32 index][i32 new_reputation][u8 isnotify]
	public const ushort S2C_SET_EXP = 459;					// [i32 exp][i64 storeExp]
	public const ushort S2C_SERVER_STAGE_CHANGE = 460;		// [i32 new_server_stage][i32 online_change][f32 exp_enhance_ratio]
	public const ushort S2C_TASK_DATA = 466;				// UEGSS2CTaskData
	public const ushort S2C_ACHIEVEMENT_POINT = 415;		// [i64 playerID][i32 achievementPoint]
	public const ushort S2C_TITLE_LIST = 420;				// [i32 cur_title][i32 count]([i32 title][i32 expire_time]) x count
	public const ushort S2C_CHANGE_TITLE = 423;				// [i64 who][i32 title]
	public const ushort S2C_PLAYER_ADD_TITLE = 421;			// [i32 title][i32 expire_time]

	private const uint VIP_CONFIG_ID = 1478;
	private const uint SERVANT_COMMON_CONFIG_ID = 1122;		// SERVANT_COMMNON_CONFIG (UEDataUtil's)

	/// <summary>
	/// A task the role has taken.
	/// </summary>
	public class Task
	{
		public uint Id;
		public int Progress;
		public uint Quality;
		public List<uint> SubTargets = new List<uint>();
	}

	private const int REPUTATIONS = 64;
	private const int REPUTATION_FLAGS = 8;

	private static readonly Dictionary<GameServer, int> sStages = new Dictionary<GameServer, int>();	// each server's stage, 0 at its start
	private static UETaskMan sTasks;
	private static readonly object sTasksLock = new object();
	private static readonly System.Random sRandom = new System.Random();

	public static bool OnCommand(GameServer server, ServerLink link, ushort id, OctetsStreamLE data)
	{
		switch (id)
		{
			case C2S_TASK_NOTIFY:
				OnTaskNotify(server, link, data.unmarshal_int(), data.unmarshal_uint());
				return true;
			case C2S_TITLE_SELECT:
				OnTitleSelect(server, link, data.unmarshal_byte(), data.unmarshal_int());
				return true;
			case C2S_WIPEOUT_WEEK_TASK:
				OnWipeoutWeekTask(server, link, (uint)data.unmarshal_int());
				return true;
		}
		return false;
	}

	/// <summary>
	/// GetTopTable: a page of a ranking (DlgRankingBase's pages ask for their table + 2000) computed from every stored
	/// role, the higher value first, a tie by level then by the older role: the level (table 1, and by profession
	/// 8, 10, 9, 11, 16 as DlgRanksMainCell's tabs ask them), the fight power (2), the worn equipment's (3), the
	/// strongest mount's (5, as UEHostMount.GetBattleNum adds its stage's attributes), wing's (6, its stage in show2)
	/// and servant's (7, as UEHostServant's, its star in show2), the PK value (12), the flowers received (13), the
	/// achievement points (14), the home's livability (17: show1 its landmark, show2 its world, for the visit), the
	/// camp battle score (18), the leagues by level (101) and the PvP ladder's places held (8001, a place as its
	/// negative). The stand-in keeps no skill power (4), no prestige (15) and no week of flowers (6013): not answered.
	/// </summary>
	public static bool OnProtocol(GameServer server, ServerLink link, GNET.Protocol protocol)
	{
		GNET.GetTopTable ask = protocol as GNET.GetTopTable;
		if (ask == null)
		{
			return false;
		}
		int table = ask.table_id >= 2000 ? ask.table_id - 2000 : ask.table_id;
		if (System.Array.IndexOf(new int[] { 1, 2, 3, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 16, 17, 18, 101, 8001 }, table) < 0)
		{
			return true;
		}
		List<ServerRole> roles = server.AllRoles();
		roles.Sort(delegate(ServerRole a, ServerRole b)
		{
			int byLevel = b.Level.CompareTo(a.Level);
			return byLevel != 0 ? byLevel : a.Id.CompareTo(b.Id);
		});
		List<GNET.Rpcdata.TopItem> items = new List<GNET.Rpcdata.TopItem>();
		if (table == 101)
		{
			foreach (ServerLeague.League league in ServerLeague.Leagues(server))
			{
				items.Add(TopItem(league.Id, league.Name, league.Level, league.Level, 0));
			}
		}
		for (int i = 0; i < roles.Count; i++)
		{
			GNET.Rpcdata.TopItem item = RankItem(server, roles[i], table);
			if (item != null)
			{
				items.Add(item);
			}
		}
		List<GNET.Rpcdata.TopItem> byLevel = new List<GNET.Rpcdata.TopItem>(items);
		items.Sort(delegate(GNET.Rpcdata.TopItem a, GNET.Rpcdata.TopItem b)
		{
			int byValue = b.value.CompareTo(a.value);
			return byValue != 0 ? byValue : byLevel.IndexOf(a).CompareTo(byLevel.IndexOf(b));
		});
		GNET.GetTopTable_Re re = new GNET.GetTopTable_Re();
		re.table_id = ask.table_id;
		re.page = ask.page;
		re.page_count = System.Math.Max(1, (items.Count + DlgRankingBase.PAGE_CELL_COUNT - 1) / DlgRankingBase.PAGE_CELL_COUNT);
		for (int i = ask.page * DlgRankingBase.PAGE_CELL_COUNT; ask.page >= 0 && i < items.Count && i < (ask.page + 1) * DlgRankingBase.PAGE_CELL_COUNT; i++)
		{
			re.items.Add(items[i]);
		}
		server.Send(link.Session, re);
		return true;
	}

	private static GNET.Rpcdata.TopItem TopItem(long id, string name, long value, long show1, long show2)
	{
		GNET.Rpcdata.TopItem item = new GNET.Rpcdata.TopItem();
		item.id = id;
		item.name = Octets.wrap(name, "UNICODE");
		item.value = value;
		item.show1 = show1;
		item.show2 = show2;
		return item;
	}

	// the role's row of a ranking table, null when it has none there
	private static GNET.Rpcdata.TopItem RankItem(GameServer server, ServerRole role, int table)
	{
		int prof = System.Array.IndexOf(new int[] { 8, 10, 9, 11, 16 }, table) + 1;
		long value = 0, show2 = 0;
		switch (table)
		{
			case 1:
				value = role.Level;
				break;
			case 2:
				value = role.FightPower;
				break;
			case 3:
				ServerIvtrItem[] worn = role.Packs[(int)IVTR_TYPE.IVTR_EQUIPMENT];
				for (int i = 0; worn != null && i < worn.Length; i++)
				{
					EQUIPMENT_ESSENCE essence = worn[i] != null ? ServerItem.Essence(worn[i].Tid) as EQUIPMENT_ESSENCE : null;
					value += essence != null ? essence.fight_power : 0;
				}
				break;
			case 5:
				foreach (ServerMount.Mount mount in role.Mounts)
				{
					MOUNT_STAGE_CONFIG stage = ServerMount.Stage(mount.Id, mount.Level);
					long power = 0;
					for (int i = 0; stage != null && i < ServerMount.STARS; i++)
					{
						power += mount.Stars[i] * stage.attrs[i].incr_power_each_up + stage.attrs[i].fight_power_base;
					}
					value = System.Math.Max(value, power);
				}
				if (role.Mounts.Count == 0)
				{
					return null;
				}
				break;
			case 6:
				foreach (ServerWing.Wing wing in role.Wings)
				{
					WING_UPGRADE_CONFIG upgrade = ServerWing.Upgrade(wing.Tid);
					long power = 0;
					for (int i = 0; upgrade != null && i < upgrade.attr_item.Length && i < wing.SubLevel.Length; i++)
					{
						power += upgrade.attr_item[i].is_open_attr > 0 ? upgrade.attr_item[i].fight_power_base + wing.SubLevel[i] * upgrade.attr_item[i].incr_power_each_up : 0;
					}
					if (power >= value)
					{
						value = power;
						show2 = wing.Stage;
					}
				}
				if (role.Wings.Count == 0)
				{
					return null;
				}
				break;
			case 7:
				SERVANT_COMMNON_CONFIG common = ServerItem.Record(SERVANT_COMMON_CONFIG_ID, ID_SPACE.ID_SPACE_CONFIG) as SERVANT_COMMNON_CONFIG;
				for (int i = 0; role.Servants != null && i < role.Servants.Count; i++)
				{
					ServerServant.Servant servant = role.Servants[i];
					SERVANT_CONFIG conf = ServerItem.Record(servant.Tid, ID_SPACE.ID_SPACE_CONFIG) as SERVANT_CONFIG;
					long power = conf == null ? 0 : conf.base_power
						+ UEServantUitl.GetServantItemProp(conf.init_attack, servant.RateFactor, conf.attack_grow, servant.Level, servant.Star, common)
						+ UEServantUitl.GetServantItemProp(conf.init_defense, servant.RateFactor, conf.defense_grow, servant.Level, servant.Star, common)
						+ UEServantUitl.GetServantItemProp(conf.init_hp, servant.RateFactor, conf.hp_grow, servant.Level, servant.Star, common) / 10;
					if (power >= value)
					{
						value = power;
						show2 = servant.Star;
					}
				}
				if (role.Servants == null || role.Servants.Count == 0)
				{
					return null;
				}
				break;
			case 12:
				value = role.PkValue;
				break;
			case 13:
				value = role.Flowers;
				break;
			case 14:
				value = role.AchievementPoint;
				break;
			case 17:
				if (role.HomeLandmark == 0)
				{
					return null;
				}
				return TopItem(role.Id, role.Name, ServerHome.Livability(role), role.HomeLandmark, role.HomeWorld);
			case 18:
				value = role.CampScore;
				break;
			case 8001:
				Dictionary<int, ServerRole> ladder;
				value = int.MinValue;
				if (ServerPvp.sLadders.TryGetValue(server, out ladder))
				{
					foreach (KeyValuePair<int, ServerRole> place in ladder)
					{
						value = place.Value == role ? -place.Key : value;
					}
				}
				if (value == int.MinValue)
				{
					return null;
				}
				break;
			default:
				if (prof == 0 || role.Prof != prof)
				{
					return null;
				}
				value = role.Level;
				break;
		}
		return TopItem(role.Id, role.Name, value, role.Level, show2);
	}

	/// <summary>
	/// On entering: the role's tasks and its achievement points.
	/// </summary>
	public static void EnterWorld(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		if (role.Tasks == null)
		{
			NewRole(role);
		}
		server.SendGameData(link, TaskData(role));
		server.SendGameData(link, AchievementPoint(role));
		OctetsStreamLE reputation = ServerGameData.Command(S2C_PLAYER_REPUTATION);
		for (int i = 0; i < REPUTATIONS; i++)
		{
			reputation.marshal(i == (int)UEHostDef.ReputationIndex.PLAYER_REPU_ADVENTURE_LEVEL ? role.AdventureLevel : 0);
		}
		for (int i = 0; i < REPUTATION_FLAGS; i++)
		{
			reputation.marshal((byte)0);
		}
		server.SendGameData(link, reputation);
		SendStage(server, link);
		OctetsStreamLE titles = ServerGameData.Command(S2C_TITLE_LIST);
		titles.marshal(role.CurTitle);
		titles.marshal(role.Titles.Count);
		foreach (KeyValuePair<int, int> title in role.Titles)
		{
			titles.marshal(title.Key);
			titles.marshal(title.Value);
		}
		server.SendGameData(link, titles);
		AddVipTitles(server, link);
		SendSkins(server, link, true);
	}

	/// <summary>
	/// The titles that VIP_CONFIG awards (award_title_id) at the VIP levels the role has reached, those of
	/// the client's UIData/Title rows that it does not hold yet: each is the role's for good and comes as
	/// PLAYER_ADD_TITLE.
	/// </summary>
	private static void AddVipTitles(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		VIP_CONFIG vip = ServerItem.Record(VIP_CONFIG_ID, ID_SPACE.ID_SPACE_CONFIG) as VIP_CONFIG;
		List<string[]> rows = UIDataRows(UIDataType.Title);
		for (int level = 1; vip != null && level <= role.VipLevel && level < vip.level_conf.Length; level++)
		{
			int title = vip.level_conf[level].award_title_id;
			bool known = false;
			for (int i = 0; i < rows.Count; i++)
			{
				known = known || rows[i][2].Trim() == title.ToString(CultureInfo.InvariantCulture);
			}
			if (known && !role.Titles.ContainsKey(title))
			{
				role.Titles[title] = 0;
				OctetsStreamLE add = ServerGameData.Command(S2C_PLAYER_ADD_TITLE);
				add.marshal(title);
				add.marshal(0);
				server.SendGameData(link, add);
			}
		}
	}

	/// <summary>
	/// A held title is shown (op 0), or the shown one hidden (op 1): the role and the others in its
	/// instance get PLAYER_CHANGE_TITLE. A title not held, or hiding one not shown, is not answered.
	/// </summary>
	private static void OnTitleSelect(GameServer server, ServerLink link, byte op, int title)
	{
		ServerRole role = link.Role;
		if (op == 0 && role.Titles.ContainsKey(title))
		{
			role.CurTitle = title;
		}
		else if (op == 1 && role.CurTitle == title && title != 0)
		{
			role.CurTitle = 0;
		}
		else
		{
			return;
		}
		List<ServerLink> links = server.OthersInWorld(link);
		links.Add(link);
		for (int i = 0; i < links.Count; i++)
		{
			OctetsStreamLE os = ServerGameData.Command(S2C_CHANGE_TITLE);
			os.marshal(role.Id);
			os.marshal(role.CurTitle);
			server.SendGameData(links[i], os);
		}
	}

	/// <summary>
	/// The server's stage is the last of ServerProgressConfig's stages (8578) whose top_n highest roles
	/// of all average its level. The entering role is sent it; when it moved, everyone in the world is,
	/// as news (online_change 1). The exp bonus is the stage's for a role within its levels.
	/// </summary>
	private static void SendStage(GameServer server, ServerLink link)
	{
		ServerProgressConfig conf = ServerItem.Record(UEDataUtil.SERVER_PROGRESS_ID, ID_SPACE.ID_SPACE_CONFIG) as ServerProgressConfig;
		List<ServerRole> roles = server.AllRoles();
		roles.Sort(delegate (ServerRole a, ServerRole b) { return b.Level.CompareTo(a.Level); });
		int stage = 0;
		for (int i = 0; conf != null && i < conf.progress.Length && conf.progress[i].top_n > 0 && conf.progress[i].top_n <= roles.Count; i++)
		{
			int sum = 0;
			for (int j = 0; j < conf.progress[i].top_n; j++)
			{
				sum += roles[j].Level;
			}
			if (sum < conf.progress[i].top_arerage_level * conf.progress[i].top_n)
			{
				break;
			}
			stage = i;
		}
		int old;
		lock (sStages)
		{
			sStages.TryGetValue(server, out old);
			sStages[server] = stage;
		}
		List<ServerLink> links = stage != old ? server.InGame() : new List<ServerLink>();
		if (!links.Contains(link))
		{
			links.Add(link);
		}
		for (int i = 0; i < links.Count; i++)
		{
			ServerProgressConfig.ServerProgress progress = conf != null ? conf.progress[stage] : null;
			int level = links[i].Role.Level;
			OctetsStreamLE os = ServerGameData.Command(S2C_SERVER_STAGE_CHANGE);
			os.marshal(stage);
			os.marshal(stage != old ? 1 : 0);
			os.marshal(progress != null && level >= progress.exp_bonus_level_min && level <= progress.exp_bonus_level_max ? progress.exp_bonus_ratio : 0f);
			server.SendGameData(links[i], os);
		}
	}

	// the rows of one of the client's UIData tables (src/Resources/UIData), split into columns, the header left out
	private static List<string[]> UIDataRows(UIDataType type)
	{
		List<string[]> rows = new List<string[]>();
		string[] lines = UnityEngine.Resources.Load<UnityEngine.TextAsset>(UIDataMan.DATA_PATH + type).text.Replace("\r", string.Empty).Split('\n');
		for (int i = 1; i < lines.Length; i++)
		{
			if (lines[i].Length > 0 && lines[i][0] != '#')
			{
				rows.Add(lines[i].Split('\t'));
			}
		}
		return rows;
	}

	// the adventure level whose normal or gold task this is (the client's UIData/Adventure rows), 0 for none
	private static int AdventureLevelOf(uint taskId)
	{
		List<string[]> rows = UIDataRows(UIDataType.Adventure);
		for (int i = 0; i < rows.Count; i++)
		{
			if (rows[i].Length > 4 && (rows[i][3].Trim() == taskId.ToString() || rows[i][4].Trim() == taskId.ToString()))
			{
				return int.Parse(rows[i][1], CultureInfo.InvariantCulture);
			}
		}
		return 0;
	}

	/// <summary>
	/// The skins of the client's UIData/Skin rows: a fashion of equipment (SKIN_CONFIG unlock_type 1) whose
	/// every piece the role carries is unlocked for good and sent as PLAYER_UNLOCK_SKIN: on entering
	/// with each of the role's skins, else when its bag changed (ServerItem.SendChanged). (PLAYER_SKIN_DATA
	/// would mark the client's data all ready, which unlocks its rune skills by themselves; the client
	/// sends no command that unlocks or wears a skin.)
	/// </summary>
	public static void SendSkins(GameServer server, ServerLink link, bool entering)
	{
		ServerRole role = link.Role;
		int held = role.Skins.Count;
		List<string[]> rows = UIDataRows(UIDataType.Skin);
		for (int i = 0; i < rows.Count; i++)
		{
			uint tid = uint.Parse(rows[i][1], CultureInfo.InvariantCulture);
			SKIN_CONFIG conf = ServerItem.Record(tid, ID_SPACE.ID_SPACE_CONFIG) as SKIN_CONFIG;
			if (conf == null || conf.unlock_type != 1 || role.Skins.Contains(tid))
			{
				continue;
			}
			bool all = true;
			for (int j = 0; j < conf.unlock_equip_ids.Length; j++)
			{
				all = all && (conf.unlock_equip_ids[j] == 0 || role.CountItem((int)conf.unlock_equip_ids[j]) > 0);
			}
			if (all)
			{
				role.Skins.Add(tid);
			}
		}
		for (int i = entering ? 0 : held; i < role.Skins.Count; i++)
		{
			OctetsStreamLE unlock = ServerGameData.Command(S2C_PLAYER_UNLOCK_SKIN);
			unlock.marshal(role.Skins[i]);
			unlock.marshal(0);
			server.SendGameData(link, unlock);
		}
	}

	// a new role's tasks and titles: settings.xml's Task (id, progress) and Title (id) elements
	private static void NewRole(ServerRole role)
	{
		role.Tasks = new Dictionary<uint, Task>();
		XmlDocument doc = new XmlDocument();
		doc.Load(GameServerSettings.DefaultPath());
		foreach (XmlElement element in doc["GameServer"].GetElementsByTagName("Task"))
		{
			Task task = new Task();
			task.Id = uint.Parse(element.GetAttribute("id"), CultureInfo.InvariantCulture);
			task.Progress = int.Parse(element.GetAttribute("progress"), CultureInfo.InvariantCulture);
			role.Tasks[task.Id] = task;
			if (Template(task.Id) != null && Template(task.Id).taskType == UETaskDef.TASKTYPE.BOUNTY)
			{
				RollBounty(task);
			}
		}
		foreach (XmlElement element in doc["GameServer"].GetElementsByTagName("Title"))
		{
			role.Titles[int.Parse(element.GetAttribute("id"), CultureInfo.InvariantCulture)] = 0;
		}
	}

	// a bounty gets a quality (D-S) and one of the board's targets (UETaskMan.GetBountyTarget) by chance
	private static void RollBounty(Task task)
	{
		int targets = 0;
		lock (sTasksLock)
		{
			while (sTasks.GetBountyTarget(targets) != null)
			{
				targets++;
			}
		}
		task.Quality = (uint)sRandom.Next((int)UETaskDef.TaskQuality.S + 1);
		task.SubTargets.Clear();
		task.SubTargets.Add((uint)sRandom.Next(System.Math.Max(targets, 1)));
	}

	public static UETaskDef.UETask Template(uint id)
	{
		lock (sTasksLock)
		{
			if (sTasks == null)
			{
				sTasks = new UETaskMan();
			}
			return sTasks.GetTaskTempByID(id);
		}
	}

	// finished as often as the record allows (0: no limit)
	private static bool IsFinishedOut(ServerRole role, uint taskId)
	{
		int count;
		role.TaskFinishCounts.TryGetValue(taskId, out count);
		return Template(taskId).maxFinishCount > 0 && count >= Template(taskId).maxFinishCount;
	}

	// a task's goal is met when its progress reaches the record's count (what the client shows as its most)
	private static bool IsDone(Task task)
	{
		UETaskDef.UETask temp = Template(task.Id);
		return temp != null && task.Progress >= System.Math.Max(temp.maxFinishCount, 1);
	}

	/// <summary>
	/// A done task's award is claimed (a daily task's through COMPLETE_TASK_ACT), a task not held, at
	/// the role's level and not finished as often as its record allows taken, the bounty board
	/// refreshed, or a bounty not done swept (its award at once); a request the role's state does not
	/// allow is refused: the role's tasks are sent as they are.
	/// </summary>
	private static void OnTaskNotify(GameServer server, ServerLink link, int type, uint taskId)
	{
		ServerRole role = link.Role;
		Task task;
		role.Tasks.TryGetValue(taskId, out task);
		if ((type == (int)UETaskMan.TASK_NOTIFY_TYPE.GET_REWARD || type == (int)UETaskMan.TASK_NOTIFY_TYPE.COMPLETE_TASK_ACT) && task != null && IsDone(task))
		{
			Claim(server, link, taskId);
		}
		else if (type == (int)UETaskMan.TASK_NOTIFY_TYPE.ACCEPT && task == null && Template(taskId) != null && !IsFinishedOut(role, taskId) && Template(taskId).minLevel <= role.Level)
		{
			task = new Task();
			task.Id = taskId;
			role.Tasks[taskId] = task;
		}
		else if (type == (int)UETaskMan.TASK_NOTIFY_TYPE.DO_REFRESH)
		{
			RefreshBounties(server, link);
		}
		else if (type == (int)UETaskMan.TASK_NOTIFY_TYPE.WIPEOUT && task != null && !IsDone(task) && Template(taskId).taskType == UETaskDef.TASKTYPE.BOUNTY && PayWipeout(server, link))
		{
			Claim(server, link, taskId);
		}
		server.SendGameData(link, TaskData(role));
	}

	/// <summary>
	/// The role killed a monster (ServerHud.GiveExp tells): each task it holds, not done yet, whose record
	/// counts that monster's kills goes one further, and the role's tasks are sent when one did.
	/// </summary>
	public static void OnKill(GameServer server, ServerLink link, uint monsterTid)
	{
		ServerRole role = link.Role;
		bool counted = false;
		foreach (Task task in role.Tasks.Values)
		{
			if (!IsDone(task) && Template(task.Id) != null && Template(task.Id).monsterTids.Contains(monsterTid))
			{
				task.Progress++;
				counted = true;
			}
		}
		if (counted)
		{
			server.SendGameData(link, TaskData(role));
		}
	}

	/// <summary>
	/// A weekly task not done is finished at once, its award as a claim, for the items that the
	/// client's WIPEOUT_WEEK_TASK_CONFIG names, and counted among the week's quick finishes (the home's
	/// livability limit is the HOME part's); refused (the tasks as they were) when short or not listed.
	/// </summary>
	private static void OnWipeoutWeekTask(GameServer server, ServerLink link, uint taskId)
	{
		ServerRole role = link.Role;
		WIPEOUT_WEEK_TASK_CONFIG conf = ServerItem.Record(UEDataUtil.WIPEOUT_WEEK_TASK_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG) as WIPEOUT_WEEK_TASK_CONFIG;
		Task task;
		if (conf != null && role.Tasks.TryGetValue(taskId, out task) && !IsDone(task) && Template(taskId).taskType == UETaskDef.TASKTYPE.WEEKLYTASK)
		{
			for (int i = 0; i < conf.taskInfos.Length; i++)
			{
				if (conf.taskInfos[i].task_id == taskId && role.TakeItem((int)conf.taskInfos[i].item_tid, conf.taskInfos[i].item_num))
				{
					role.WipeoutWeekTaskTime++;
					ServerItem.SendChanged(server, link);
					Claim(server, link, taskId);
					break;
				}
			}
		}
		server.SendGameData(link, TaskData(role));
	}

	/// <summary>
	/// The bounties not done yet get a new quality and target, for one refresh item or else
	/// SPECIAL_ID_CONFIG's refresh cash (bound cash first); refused (left as they were) when all are
	/// done or the role has neither.
	/// </summary>
	private static void RefreshBounties(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		SPECIAL_ID_CONFIG conf = ServerItem.Record(ServerItem.SPECIAL_ID_CONFIG_ID, ID_SPACE.ID_SPACE_CONFIG) as SPECIAL_ID_CONFIG;
		List<Task> open = new List<Task>();
		foreach (Task task in role.Tasks.Values)
		{
			if (Template(task.Id).taskType == UETaskDef.TASKTYPE.BOUNTY && !IsDone(task))
			{
				open.Add(task);
			}
		}
		if (open.Count == 0 || !(role.TakeItem((int)conf.refresh_bounty_task_tid, 1) || PayCash(role, conf.refresh_bounty_task_cash)))
		{
			return;
		}
		for (int i = 0; i < open.Count; i++)
		{
			RollBounty(open[i]);
		}
		ServerItem.SendChanged(server, link);
	}

	// bound cash if it is enough, else cash; false, and nothing taken, when neither is
	private static bool PayCash(ServerRole role, long cost)
	{
		if (role.BindCash >= cost)
		{
			role.BindCash -= cost;
			return true;
		}
		if (role.Cash >= cost)
		{
			role.Cash -= cost;
			return true;
		}
		return false;
	}

	// a bounty's sweep: SPECIAL_ID_CONFIG's seals (fewer at its VIP level), or its cash from that VIP level on
	private static bool PayWipeout(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		SPECIAL_ID_CONFIG conf = ServerItem.Record(ServerItem.SPECIAL_ID_CONFIG_ID, ID_SPACE.ID_SPACE_CONFIG) as SPECIAL_ID_CONFIG;
		bool vip = role.VipLevel >= conf.wipeout_bounty_task_min_vip_level;
		if (!role.TakeItem(conf.wipeout_bounty_task_item_id, vip ? conf.wipeout_bounty_swap_item_vip : conf.wipeout_bounty_swap_item_novip)
			&& !(vip && PayCash(role, conf.wipeout_bounty_task_cash)))
		{
			return false;
		}
		ServerItem.SendChanged(server, link);
		return true;
	}

	// the task's award: its exp and achievement points once, the task off and counted finished; an
	// adventure level's task raises the role's adventure level to it
	public static void Claim(GameServer server, ServerLink link, uint taskId)
	{
		ServerRole role = link.Role;
		UETaskDef.UETask temp = Template(taskId);
		role.Tasks.Remove(taskId);
		int count;
		role.TaskFinishCounts.TryGetValue(taskId, out count);
		role.TaskFinishCounts[taskId] = count + 1;
		role.AchievementPoint += temp.achievementPoint;
		role.Exp += (int)temp.expAward;
		OctetsStreamLE exp = ServerGameData.Command(S2C_SET_EXP);
		exp.marshal(role.Exp);
		exp.marshal(0L);
		server.SendGameData(link, exp);
		server.SendGameData(link, AchievementPoint(role));
		if (AdventureLevelOf(taskId) > role.AdventureLevel)
		{
			role.AdventureLevel = AdventureLevelOf(taskId);
			OctetsStreamLE change = ServerGameData.Command(S2C_PLAYER_CHANGE_REPUTATION);
			change.marshal((int)UEHostDef.ReputationIndex.PLAYER_REPU_ADVENTURE_LEVEL);
			change.marshal(role.AdventureLevel);
			change.marshal((byte)1);
			server.SendGameData(link, change);
		}
	}


	private static OctetsStreamLE AchievementPoint(ServerRole role)
	{
		OctetsStreamLE os = ServerGameData.Command(S2C_ACHIEVEMENT_POINT);
		os.marshal(role.Id);
		os.marshal(role.AchievementPoint);
		return os;
	}

	// UEGSS2CTaskData
	public static OctetsStreamLE TaskData(ServerRole role)
	{
		OctetsStreamLE os = ServerGameData.Command(S2C_TASK_DATA);
		os.marshal(role.Tasks.Count);
		foreach (Task task in role.Tasks.Values)
		{
			os.marshal(task.Id);
			os.marshal(task.Progress);
			os.marshal((byte)(IsDone(task) ? 1 : 0));
			os.marshal(task.Quality);
			os.marshal((byte)task.SubTargets.Count);
			for (int i = 0; i < task.SubTargets.Count; i++)
			{
				os.marshal(task.SubTargets[i]);
			}
		}
		os.marshal(role.TaskFinishCounts.Count);
		foreach (KeyValuePair<uint, int> finished in role.TaskFinishCounts)
		{
			os.marshal(finished.Key);
			os.marshal(finished.Value);
		}
		os.marshal(role.WipeoutWeekTaskTime);
		return os;
	}
}
