/// <summary>
/// Definitions shared with the game server: chat channels, command ids, object id kinds, PvP masks
/// and the codes carried inside game-server commands.
/// </summary>
public class UENetDef
{
	// An object id carries its kind in bits 56-63: 0 player (role ids, positive, low 16 bits the
	// cluster id), 1 NPC, 2 matter, 3 sub-object.
	public const int OBJ_KIND_SHIFT = 56;
	public const long OBJ_KIND_PLAYER = 0;
	public const long OBJ_KIND_NPC = 1;
	public const long OBJ_KIND_MATTER = 2;
	public const long OBJ_KIND_SUBOBJ = 3;

	public static long GetObjKind(long id)
	{
		return (id >> OBJ_KIND_SHIFT) & 0xFF;
	}

	public static bool IsPlayerID(long id)
	{
		return id > 0 && GetObjKind(id) == OBJ_KIND_PLAYER;
	}

	public static bool IsNPCID(long id)
	{
		return id > 0 && GetObjKind(id) == OBJ_KIND_NPC;
	}

	public static bool IsMatterID(long id)
	{
		return id > 0 && GetObjKind(id) == OBJ_KIND_MATTER;
	}

	public static bool IsSubObjID(long id)
	{
		return id > 0 && GetObjKind(id) == OBJ_KIND_SUBOBJ;
	}

	public enum ChatChannel
	{
		LOCAL = 0,
		WORLD = 1,
		TEAM = 2,
		LEAGUE = 3,
		SYSTEM = 4,
		FIGHT = 5,
		CROSS = 6,
	}

	/// <summary>
	/// Ids of game-server to client commands handled by the UEGSCmd* modules.
	/// </summary>
	public enum GS_CMD
	{
		PICKUP_MONEY = 60,
		SPEND_MONEY = 61,
		SC_CMD_PLAYER_IN_TEAM = 80,
		S2C_CMD_TEAM_POS = 81,
		S2C_CMD_TEAM_MEMBERPICKUP = 82,
		S2C_CMD_VIPINFO = 223,
		S2C_CMD_MIDASINFO = 230,
		S2C_CMD_GET_MONEY = 231,
		// GM commands start here; unknown ones are dropped quietly.
		SEC_GM_CMD_BEGIN = 1000,
	}

	/// <summary>
	/// Whom a player may attack, as bits; the same values as GNET.PVP_MASK, as constants.
	/// </summary>
	public class PVP_MASK
	{
		public const sbyte PVPMASK_NONE = 0;
		public const sbyte PVPMASK_WHITE = 1;
		public const sbyte PVPMASK_RED = 2;
		public const sbyte PVPMASK_TEAM = 4;
		public const sbyte PVPMASK_LEAGUE = 8;
		public const sbyte PVPMASK_ALL = 0x0f;
	}

	/// <summary>
	/// The attack models offered to the player, as masks (see GNET.PVP_ATTACK_MODEL).
	/// </summary>
	public class PVP_ATTACK_MODEL
	{
		public const sbyte PVPMODEL_JUSTICE = (sbyte)~(PVP_MASK.PVPMASK_WHITE | PVP_MASK.PVPMASK_TEAM | PVP_MASK.PVPMASK_LEAGUE);
		public const sbyte PVPMODEL_CONSORTIA = (sbyte)~(PVP_MASK.PVPMASK_TEAM | PVP_MASK.PVPMASK_LEAGUE);
	}

	/// <summary>
	/// Move flags of a player's move: 32 ends the segment with a stop, 128 marks a special path move
	/// whose kind is in the low 4 bits.
	/// </summary>
	public class MOVE_FLAG
	{
		public const int SPECIAL_MOVE_MASK = 0x0F;

		public static BelraVex.SPECIAL_MOVE GetSpecialMove(uint flags)
		{
			return (BelraVex.SPECIAL_MOVE)(flags & SPECIAL_MOVE_MASK);
		}
	}

	public enum BATTLE_CAMP
	{
		NONE = 0,
		INVADER = 1,
		DEFENDER = 2,
	}

	/// <summary>
	/// How a player logs out: FULL and HALF as GNET.LogoutType; CLIENT_FORCE closes the link here.
	/// </summary>
	public enum LOGOUT_TYPE
	{
		LOGOUT_FULL = 0,
		LOGOUT_HALF = 1,
		LOGOUT_CLIENT_FORCE = 2,
	}

	public enum CURE_STOP_REASON
	{
		NORMAL = 0,
	}

	/// <summary>
	/// Bits of a damage; NORMAL is no bit.
	/// </summary>
	[System.Flags]
	public enum GP_DAMAGE_FLAG
	{
		GP_DAMAGE_NORMAL = 0,
		GP_DAMAGE_CRIT = 1,
		GP_DAMAGE_MISS = 2,
		GP_DAMAGE_IMMUNE = 4,
		GP_DAMAGE_INVINCIBLE = 8,
		GP_DAMAGE_PIERCE = 16,
	}

	/// <summary>
	/// Special states a player enters or leaves (game-server command state field).
	/// </summary>
	public enum SPEC_STATE
	{
		DYING = 0,
		FLOATING = 1,
		LEAGUE_WAR = 2,
		DART = 3,
		COMBAT = 4,
		LEAGUE_WAR_SCORE = 5,
	}
}
