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

	private static DataMan sData;
	private static readonly object sDataLocker = new object();

	public static bool OnCommand(GameServer server, ServerLink link, ushort id, OctetsStreamLE data)
	{
		switch (id)
		{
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
		OctetsStreamLE os = Command(S2C_HORCRUX_INFO);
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
		OctetsStreamLE os = Command(S2C_HORCRUX_ACTIVE_RE);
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

	// the records, read once through the client's own DataMan
	private static DataMan Data()
	{
		lock (sDataLocker)
		{
			if (sData == null)
			{
				sData = new DataMan();
				sData.Init();
			}
			return sData;
		}
	}

	private static HORCRUX_CONFIG Config(uint id)
	{
		DATA_TYPE type;
		return id != 0 ? Data().GetData(id, ID_SPACE.ID_SPACE_CONFIG, out type) as HORCRUX_CONFIG : null;
	}

	private static OctetsStreamLE Command(ushort id)
	{
		OctetsStreamLE os = new OctetsStreamLE();
		os.marshal(id);
		return os;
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
