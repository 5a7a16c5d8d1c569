// Stand-in for the game server: the PvP part. The battlefield's queue (the team platform's
// PlatformRegister and PlatformCancel) is kept on the role and answered from the client's
// DYNAMIC_INSTANCE_CONFIG and BATTLE_FIELD_CONFIG records: a tier is joined only at its level.
using GNET;

public class ServerPvp
{
	/// <summary>
	/// The delivery protocols of the part; true when one was taken.
	/// </summary>
	public static bool OnProtocol(GameServer server, ServerLink link, Protocol protocol)
	{
		switch (protocol.getProtocolType())
		{
			case PlatformRegister.PROTOCOL_TYPE:
				return OnRegister(server, link, (PlatformRegister)protocol);
			case PlatformCancel.PROTOCOL_TYPE:
				return OnCancel(server, link, (PlatformCancel)protocol);
		}
		return false;
	}

	// the battlefield of the instance, or null when the instance is no battlefield
	private static BATTLE_FIELD_CONFIG BattleField(uint tid)
	{
		DATA_TYPE type;
		DYNAMIC_INSTANCE_CONFIG instance = ServerItem.Data().GetData(tid, ID_SPACE.ID_SPACE_CONFIG, out type) as DYNAMIC_INSTANCE_CONFIG;
		if (instance == null || instance.type != (int)UEDungeon.DUNGEON_TYPE.BATTLE || tid != UEBattleMan.BATTLE_INSTANCEID)
		{
			return null;
		}
		return ServerItem.Data().GetData(UEBattleMan.BATTLE_ID, ID_SPACE.ID_SPACE_CONFIG, out type) as BATTLE_FIELD_CONFIG;
	}

	/// <summary>
	/// A solo sign-up for the battlefield at the tier that random_register names; a tier above the
	/// role's level is refused with ERR_ARENA_MIN_LEVEL and the role stays out of the queue.
	/// </summary>
	private static bool OnRegister(GameServer server, ServerLink link, PlatformRegister p)
	{
		BATTLE_FIELD_CONFIG field = BattleField(p.tid);
		if (field == null)
		{
			return false;
		}
		ServerRole role = link.Role;
		PlatformRegister_Re re = new PlatformRegister_Re();
		re.roleid = role.Id;
		re.tid = (int)p.tid;
		re.random_register = (sbyte)p.random_register;
		if (p.random_register < 0 || p.random_register >= field.batch_infos.Length || role.Level < field.batch_infos[p.random_register].level)
		{
			re.retcode = ET.ERR.ERR_ARENA_MIN_LEVEL;
			re.err_role = role.Id;
		}
		else
		{
			role.PvpQueue = p.tid;
			role.PvpTier = p.random_register;
		}
		server.Send(link.Session, re);
		return true;
	}

	// leaves the queue the role is in
	private static bool OnCancel(GameServer server, ServerLink link, PlatformCancel p)
	{
		if (BattleField(p.tid) == null)
		{
			return false;
		}
		PlatformCancel_Re re = new PlatformCancel_Re();
		re.tid = (int)p.tid;
		if (link.Role.PvpQueue == p.tid)
		{
			link.Role.PvpQueue = 0;
		}
		server.Send(link.Session, re);
		return true;
	}
}
