// Stand-in for the game server: a role's progression (tasks and achievements), answered from its stored state
// and the client's task table (src/Resources/Data/tasks.txt, read through the client's UETaskMan).
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using GNET.Common;

public class ServerProg
{
	// client to server (src/UEGSCmd.cs)
	public const ushort C2S_TASK_NOTIFY = 215;				// [i32 type (UETaskMan.TASK_NOTIFY_TYPE)][u32 task_id]

	// server to client (gss2c, UEGSCmdOpcode, Cmd)
	public const ushort S2C_PLAYER_REPUTATION = 138;		// [i32 x 64 reputation][u8 x 8 flag]
	public const ushort S2C_PLAYER_CHANGE_REPUTATION = 139;	// [i32 index][i32 new_reputation][u8 isnotify]
	public const ushort S2C_SET_EXP = 459;					// [i32 exp][i64 storeExp]
	public const ushort S2C_TASK_DATA = 466;				// UEGSS2CTaskData
	public const ushort S2C_ACHIEVEMENT_POINT = 415;		// [i64 playerID][i32 achievementPoint]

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

	private static UETaskMan sTasks;
	private static readonly object sTasksLock = new object();

	public static bool OnCommand(GameServer server, ServerLink link, ushort id, OctetsStreamLE data)
	{
		switch (id)
		{
			case C2S_TASK_NOTIFY:
				OnTaskNotify(server, link, data.unmarshal_int(), data.unmarshal_uint());
				return true;
		}
		return false;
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
		OctetsStreamLE reputation = Command(S2C_PLAYER_REPUTATION);
		for (int i = 0; i < REPUTATIONS; i++)
		{
			reputation.marshal(i == (int)UEHostDef.ReputationIndex.PLAYER_REPU_ADVENTURE_LEVEL ? role.AdventureLevel : 0);
		}
		for (int i = 0; i < REPUTATION_FLAGS; i++)
		{
			reputation.marshal((byte)0);
		}
		server.SendGameData(link, reputation);
	}

	// the adventure level whose normal or gold task this is (the client's UIData/Adventure rows), 0 for none
	private static int AdventureLevelOf(uint taskId)
	{
		string[] lines = UnityEngine.Resources.Load<UnityEngine.TextAsset>(UIDataMan.DATA_PATH + UIDataType.Adventure).text.Split('\n');
		for (int i = 1; i < lines.Length; i++)
		{
			string[] cols = lines[i].Split('\t');
			if (cols.Length > 4 && (cols[3].Trim() == taskId.ToString() || cols[4].Trim() == taskId.ToString()))
			{
				return int.Parse(cols[1], CultureInfo.InvariantCulture);
			}
		}
		return 0;
	}

	// a new role's tasks: settings.xml's Task elements (id, progress)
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
		}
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

	// a task's goal is met when its progress reaches the record's count (what the client shows as its most)
	private static bool IsDone(Task task)
	{
		UETaskDef.UETask temp = Template(task.Id);
		return temp != null && task.Progress >= System.Math.Max(temp.maxFinishCount, 1);
	}

	/// <summary>
	/// Claiming a done task's award (a daily task's through COMPLETE_TASK_ACT) gives its exp and achievement points once and takes the task off
	/// (an adventure level's task raises the role's adventure level to it);
	/// a task not taken or not done is refused: the role's tasks are sent as they are.
	/// </summary>
	private static void OnTaskNotify(GameServer server, ServerLink link, int type, uint taskId)
	{
		ServerRole role = link.Role;
		Task task;
		if ((type == (int)UETaskMan.TASK_NOTIFY_TYPE.GET_REWARD || type == (int)UETaskMan.TASK_NOTIFY_TYPE.COMPLETE_TASK_ACT) && role.Tasks.TryGetValue(taskId, out task) && IsDone(task))
		{
			UETaskDef.UETask temp = Template(taskId);
			role.Tasks.Remove(taskId);
			int count;
			role.TaskFinishCounts.TryGetValue(taskId, out count);
			role.TaskFinishCounts[taskId] = count + 1;
			role.AchievementPoint += temp.achievementPoint;
			role.Exp += (int)temp.expAward;
			OctetsStreamLE exp = Command(S2C_SET_EXP);
			exp.marshal(role.Exp);
			exp.marshal(0L);
			server.SendGameData(link, exp);
			server.SendGameData(link, AchievementPoint(role));
			if (AdventureLevelOf(taskId) > role.AdventureLevel)
			{
				role.AdventureLevel = AdventureLevelOf(taskId);
				OctetsStreamLE change = Command(S2C_PLAYER_CHANGE_REPUTATION);
				change.marshal((int)UEHostDef.ReputationIndex.PLAYER_REPU_ADVENTURE_LEVEL);
				change.marshal(role.AdventureLevel);
				change.marshal((byte)1);
				server.SendGameData(link, change);
			}
		}
		server.SendGameData(link, TaskData(role));
	}

	private static OctetsStreamLE Command(ushort id)
	{
		OctetsStreamLE os = new OctetsStreamLE();
		os.marshal(id);
		return os;
	}

	private static OctetsStreamLE AchievementPoint(ServerRole role)
	{
		OctetsStreamLE os = Command(S2C_ACHIEVEMENT_POINT);
		os.marshal(role.Id);
		os.marshal(role.AchievementPoint);
		return os;
	}

	// UEGSS2CTaskData
	public static OctetsStreamLE TaskData(ServerRole role)
	{
		OctetsStreamLE os = Command(S2C_TASK_DATA);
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
