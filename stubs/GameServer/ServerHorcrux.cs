// Stand-in for the game server: the role's artifacts (horcruxes), sent on entering and unlocked,
// upgraded, broken through and activated from the role's state and the HORCRUX_* records the client ships.
using System;
using System.Collections.Generic;
using GNET.Common;

public class ServerHorcrux
{
	// client to server (src/UEGSC2SHorcrux*.cs)
	public const ushort C2S_HORCRUX_UNLOCK = 181;			// [u32 horcruxId]
	public const ushort C2S_HORCRUX_UPGRADE = 182;			// [u32 horcruxId]
	public const ushort C2S_HORCRUX_BREAK = 183;			// [u32 horcruxId]
	public const ushort C2S_HORCRUX_ACTIVE = 184;			// [u32 horcruxId][u8 activeType]

	// server to client (PROTOCOL_TYPE.GSP_TYPE_HORCRUX_*; the fields in the order the UEGSS2CHorcrux* classes read them)
	public const ushort S2C_HORCRUX_INFO = 330;				// [i32 count]([u32 id][i32 stage][stars][i32 breakPro]) x count [u32 active id]
	public const ushort S2C_HORCRUX_UPGRADE = 332;			// [u32 id][stars][i32 slot]
	public const ushort S2C_HORCRUX_BREAK = 333;			// [u32 id][stars][f32 bless][i32 stage][i32 result]
	public const ushort S2C_HORCRUX_ACTIVE_RE = 334;		// [u32 id][i64 playerId][i32 activeType]
	public const ushort S2C_HORCRUX_UNLOCK_RE = 335;		// [u32 id]

	private const byte ACTIVE = 1;							// UEC2SCmd.HorcruxActive: 1 shows the artifact, 0 puts it away

	/// <summary>
	/// One unlocked artifact of a role: its stage (from 1), the stars of each attribute
	/// (HORCRUX_STAGE_CONFIG.HORCRUX_ATTR) and the blessing that failed breakthroughs have added to
	/// the success ratio.
	/// </summary>
	public class Artifact
	{
		public uint Id;
		public int Stage = 1;
		public byte[] Stars = new byte[(int)HORCRUX_STAGE_CONFIG.HORCRUX_ATTR.ATTR_NUM];
		public float Bless;
	}

	private static readonly Random sRandom = new Random();

	public static bool OnCommand(GameServer server, ServerLink link, ushort id, OctetsStreamLE data)
	{
		switch (id)
		{
			case C2S_HORCRUX_UNLOCK:
				OnUnlock(server, link, data.unmarshal_uint());
				return true;
			case C2S_HORCRUX_UPGRADE:
				OnUpgrade(server, link, data.unmarshal_uint());
				return true;
			case C2S_HORCRUX_BREAK:
				OnBreak(server, link, data.unmarshal_uint());
				return true;
			case C2S_HORCRUX_ACTIVE:
				uint horcruxId = data.unmarshal_uint();
				OnActive(server, link, horcruxId, data.unmarshal_byte());
				return true;
		}
		return false;
	}

	/// <summary>
	/// On entering: the role's unlocked artifacts and the one it shows.
	/// </summary>
	public static void EnterWorld(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		OctetsStreamLE os = ServerGameData.Command(S2C_HORCRUX_INFO);
		os.marshal(role.Horcruxes.Count);
		for (int i = 0; i < role.Horcruxes.Count; i++)
		{
			Artifact a = role.Horcruxes[i];
			os.marshal(a.Id);
			os.marshal(a.Stage);
			MarshalStars(os, a);
			// the info carries the blessing as an int: the fraction the break reply sends doesn't survive it
			os.marshal((int)a.Bless);
		}
		os.marshal(role.ActiveHorcrux);
		server.SendGameData(link, os);
	}

	/// <summary>
	/// The conditions of UEHostHorcrux.GetUnlockCondition: the config's items (taken on unlocking),
	/// its tasks and a number of unlocked artifacts at their active stage. The client reads no
	/// refusal: a refused request is not answered.
	/// </summary>
	private static void OnUnlock(GameServer server, ServerLink link, uint id)
	{
		ServerRole role = link.Role;
		HORCRUX_CONFIG config = Config(id);
		if (config == null || Find(role, id) != null)
		{
			return;
		}
		for (int i = 0; i < config.unlockItems.Length; i++)
		{
			if (config.unlockItems[i].unlock_req_item_tid > 0 && role.CountItem((int)config.unlockItems[i].unlock_req_item_tid) < config.unlockItems[i].unlock_req_item_num)
			{
				return;
			}
		}
		for (int i = 0; i < config.unlockTasks.Length; i++)
		{
			// the stand-in does not check the role's tasks here: an artifact that needs a task is never unlocked
			if (config.unlockTasks[i].unlock_taskId > 0 && config.unlockTasks[i].task_num > 0)
			{
				return;
			}
		}
		int activeCount = 0;
		for (int i = 0; i < role.Horcruxes.Count; i++)
		{
			HORCRUX_CONFIG other = Config(role.Horcruxes[i].Id);
			if (other != null && role.Horcruxes[i].Stage >= other.activeStage)
			{
				activeCount++;
			}
		}
		if (activeCount < config.unlock_req_horcrux_num)
		{
			return;
		}
		for (int i = 0; i < config.unlockItems.Length; i++)
		{
			if (config.unlockItems[i].unlock_req_item_tid > 0)
			{
				role.TakeItem((int)config.unlockItems[i].unlock_req_item_tid, (int)config.unlockItems[i].unlock_req_item_num);
			}
		}
		Artifact a = new Artifact();
		a.Id = id;
		role.Horcruxes.Add(a);
		ServerItem.SendChanged(server, link);
		OctetsStreamLE os = ServerGameData.Command(S2C_HORCRUX_UNLOCK_RE);
		os.marshal(id);
		server.SendGameData(link, os);
	}

	/// <summary>
	/// One star more on an open attribute of the stage that has fewer than its limit (the one with
	/// the fewest first), for the stage's gold and items. A full stage is broken through instead.
	/// </summary>
	private static void OnUpgrade(GameServer server, ServerLink link, uint id)
	{
		ServerRole role = link.Role;
		Artifact a = Find(role, id);
		HORCRUX_STAGE_CONFIG stage = a != null ? StageConfig(id, a.Stage) : null;
		if (stage == null)
		{
			return;
		}
		int slot = -1;
		for (int i = 0; i < stage.atr_items.Length; i++)
		{
			if (stage.atr_items[i].is_open && a.Stars[i] < stage.atr_items[i].upper_limit && (slot < 0 || a.Stars[i] < a.Stars[slot]))
			{
				slot = i;
			}
		}
		if (slot < 0 || !Pay(role, stage.up_need_glod, stage.up_need_item_id, stage.up_need_item_num))
		{
			return;
		}
		a.Stars[slot]++;
		ServerItem.SendChanged(server, link);
		OctetsStreamLE os = ServerGameData.Command(S2C_HORCRUX_UPGRADE);
		os.marshal(id);
		MarshalStars(os, a);
		os.marshal(slot);
		server.SendGameData(link, os);
	}

	/// <summary>
	/// A stage whose open attributes are full and that can break (UnlockHorInfo.GetStageType) is
	/// tried for its money and items at the role's level (a role here has no fight power): it
	/// succeeds with the stage's ratio plus the blessing, to the next stage with no stars;
	/// a failure adds a blessing between the stage's limits (hundredths), up to its top.
	/// </summary>
	private static void OnBreak(GameServer server, ServerLink link, uint id)
	{
		ServerRole role = link.Role;
		Artifact a = Find(role, id);
		HORCRUX_STAGE_CONFIG stage = a != null ? StageConfig(id, a.Stage) : null;
		if (stage == null || !stage.can_break || StageConfig(id, a.Stage + 1) == null
			|| stage.break_next_req_level > role.Level || stage.break_next_req_power > 0)
		{
			return;
		}
		for (int i = 0; i < stage.atr_items.Length; i++)
		{
			if (stage.atr_items[i].is_open && a.Stars[i] < stage.atr_items[i].upper_limit)
			{
				return;
			}
		}
		if (!Pay(role, stage.break_next_need_money, stage.break_next_need_item_id, stage.break_next_need_item_num))
		{
			return;
		}
		bool success;
		lock (sRandom)
		{
			success = sRandom.NextDouble() < stage.break_success_ratio + a.Bless;
			if (success)
			{
				a.Stage++;
				Array.Clear(a.Stars, 0, a.Stars.Length);
				a.Bless = 0;
			}
			else
			{
				int bless = sRandom.Next(stage.break_failed_get_bless_downlimit, stage.break_failed_get_bless_uplimit + 1);
				a.Bless = Math.Min(a.Bless + bless / 100f, stage.break_bless_top / 100f);
			}
		}
		ServerItem.SendChanged(server, link);
		OctetsStreamLE os = ServerGameData.Command(S2C_HORCRUX_BREAK);
		os.marshal(id);
		MarshalStars(os, a);
		os.marshal(a.Bless);
		os.marshal(a.Stage);
		os.marshal(success ? 0 : 1);
		server.SendGameData(link, os);
	}

	// takes the money and the items when the role has both
	private static bool Pay(ServerRole role, long money, uint itemId, int itemCount)
	{
		if (role.Money < money || role.CountItem((int)itemId) < itemCount)
		{
			return false;
		}
		role.Money -= money;
		role.TakeItem((int)itemId, itemCount);
		return true;
	}

	/// <summary>
	/// An artifact is shown once it has reached its config's active stage; only the shown one is
	/// put away. The client reads no refusal: a refused request is not answered.
	/// </summary>
	private static void OnActive(GameServer server, ServerLink link, uint id, byte activeType)
	{
		ServerRole role = link.Role;
		Artifact a = Find(role, id);
		HORCRUX_CONFIG config = Config(id);
		if (a == null || config == null)
		{
			return;
		}
		if (activeType == ACTIVE)
		{
			if (a.Stage < config.activeStage)
			{
				return;
			}
			role.ActiveHorcrux = id;
		}
		else
		{
			if (role.ActiveHorcrux != id)
			{
				return;
			}
			role.ActiveHorcrux = 0;
		}
		OctetsStreamLE os = ServerGameData.Command(S2C_HORCRUX_ACTIVE_RE);
		os.marshal(id);
		os.marshal(role.Id);
		os.marshal(activeType == ACTIVE ? 1 : 0);
		server.SendGameData(link, os);
	}

	private static Artifact Find(ServerRole role, uint id)
	{
		for (int i = 0; i < role.Horcruxes.Count; i++)
		{
			if (role.Horcruxes[i].Id == id)
			{
				return role.Horcruxes[i];
			}
		}
		return null;
	}

	private static HORCRUX_CONFIG Config(uint id)
	{
		return id != 0 ? ServerItem.Record(id, ID_SPACE.ID_SPACE_CONFIG) as HORCRUX_CONFIG : null;
	}

	// stages count from 1
	private static HORCRUX_STAGE_CONFIG StageConfig(uint id, int stage)
	{
		HORCRUX_CONFIG config = Config(id);
		if (config == null || stage < 1 || stage > config.maxStage || stage > config.horcruxStageIds.Length)
		{
			return null;
		}
		return ServerItem.Record(config.horcruxStageIds[stage - 1], ID_SPACE.ID_SPACE_CONFIG) as HORCRUX_STAGE_CONFIG;
	}


	private static void MarshalStars(OctetsStreamLE os, Artifact a)
	{
		os.marshal(a.Stars.Length);
		for (int i = 0; i < a.Stars.Length; i++)
		{
			os.marshal(a.Stars[i]);
		}
	}
}
