// Stand-in for the game server: the ITEM part, the role's packs and money, sent on entering and after each change.
using System.Collections.Generic;
using System.IO;
using GNET.Common;

// one item in a pack slot; an equipment's reinforce and upgrade levels, gem sockets (0 empty) and addon packages
public class ServerIvtrItem
{
	public uint Tid;
	public int Count;
	public uint BindState;
	public int ReinforceLevel;
	public int UpgradeLevel;
	public List<uint> Gems = new List<uint>();
	public List<uint> Addons = new List<uint>();

	public ServerIvtrItem(uint tid, int count)
	{
		Tid = tid;
		Count = count;
	}

	// UEIvtrEquip.SetItemInfo's detail data; other items have none
	public byte[] Detail()
	{
		if (!(ServerItem.Essence(Tid) is EQUIPMENT_ESSENCE))
		{
			return new byte[0];
		}
		MemoryStream ms = new MemoryStream();
		BinaryWriter bw = new BinaryWriter(ms);
		bw.Write(ReinforceLevel);
		bw.Write(UpgradeLevel);
		bw.Write(Gems.Count);
		for (int i = 0; i < Gems.Count; i++)
		{
			bw.Write(Gems[i]);
		}
		bw.Write(Addons.Count);
		for (int i = 0; i < Addons.Count; i++)
		{
			bw.Write(Addons[i]);
		}
		bw.Flush();
		return ms.ToArray();
	}
}

public class ServerItem
{
	// server to client (UEGSCmdOpcode, gss2c)
	public const ushort S2C_GET_MONEY = 458;				// [i64 amount][i64 capacity]
	public const ushort S2C_HOST_CASH = 360;				// [i64 amount]
	public const ushort S2C_HOST_BIND_CASH = 359;			// [i32 amount]
	public const ushort S2C_IVTR_DATA = 465;				// [u8 where][i32 size] per slot [u32 tid] and, not 0, [u32 expire][i32 count][u32 bind][i32 n][n bytes detail]

	public const long MONEY_CAPACITY = 2000000000L;		// the most money a role carries

	private static DataMan sData;

	// the client's records (src/Resources/Data/records.txt), read once through its DataMan
	public static DATA_ESSENCE Essence(uint tid)
	{
		lock (typeof(ServerItem))
		{
			if (sData == null)
			{
				DataMan data = new DataMan();
				data.Init();
				sData = data;
			}
			DATA_TYPE type;
			return sData.GetData(tid, ID_SPACE.ID_SPACE_ESSENCE, out type) as DATA_ESSENCE;
		}
	}

	// the bag a template goes to, as the client's; IVTR_INVALID for no such template
	public static IVTR_TYPE PackOf(uint tid)
	{
		return UEHostPackSet.GetPackType(Essence(tid));
	}

	// how many make one slot's pile (ITEM_PROP.pile_num_max, at least 1)
	public static int PileOf(uint tid)
	{
		DATA_ESSENCE essence = Essence(tid);
		return essence != null && essence.item_prop.pile_num_max > 1 ? essence.item_prop.pile_num_max : 1;
	}

	/// <summary>
	/// A new role: the settings' money, cash and bound cash, its bags opened to the settings' size
	/// with the settings' items in them, and nothing worn.
	/// </summary>
	public static void NewRole(ServerRole role, GameServerSettings settings)
	{
		role.Money = settings.Money;
		role.Cash = settings.Cash;
		role.BindCash = settings.BindCash;
		for (int p = (int)IVTR_TYPE.IVTR_NORMAL_PACK; p <= (int)IVTR_TYPE.IVTR_MINION_PACK; p++)
		{
			role.Packs[p] = new ServerIvtrItem[settings.BagSize];
		}
		role.Packs[(int)IVTR_TYPE.IVTR_EQUIPMENT] = new ServerIvtrItem[UEIvtrDef.EQUIP_NUMBER];
		for (int i = 0; i < settings.BagItems.Count; i++)
		{
			if (!role.AddItem(settings.BagItems[i][0], settings.BagItems[i][1]))
			{
				BelraVex.UELogMan.LogWarning("GameServer: settings' bag item " + settings.BagItems[i][0] + " not given");
			}
		}
	}

	public static bool OnCommand(GameServer server, ServerLink link, ushort id, OctetsStreamLE data)
	{
		return false;
	}

	/// <summary>
	/// On entering: every pack and the money, cash and bound cash.
	/// </summary>
	public static void EnterWorld(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		role.PacksChanged = (1 << (int)IVTR_TYPE.IVTR_NUMBER) - 1;
		role.SentMoney = -1;
		role.SentCash = -1;
		role.SentBindCash = -1;
		SendChanged(server, link);
	}

	/// <summary>
	/// Sends each pack that changed and the money, cash and bound cash that differ from what was
	/// sent last, so the client's bags and money labels follow.
	/// </summary>
	public static void SendChanged(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		for (int p = 0; p < role.Packs.Length; p++)
		{
			if ((role.PacksChanged & (1 << p)) != 0 && role.Packs[p] != null)
			{
				server.SendGameData(link, IvtrData(p, role.Packs[p]));
			}
		}
		role.PacksChanged = 0;
		if (role.Money != role.SentMoney)
		{
			OctetsStreamLE os = Command(S2C_GET_MONEY);
			os.marshal(role.Money);
			os.marshal(MONEY_CAPACITY);
			server.SendGameData(link, os);
			role.SentMoney = role.Money;
		}
		if (role.Cash != role.SentCash)
		{
			OctetsStreamLE os = Command(S2C_HOST_CASH);
			os.marshal(role.Cash);
			server.SendGameData(link, os);
			role.SentCash = role.Cash;
		}
		if (role.BindCash != role.SentBindCash)
		{
			OctetsStreamLE os = Command(S2C_HOST_BIND_CASH);
			os.marshal((int)role.BindCash);
			server.SendGameData(link, os);
			role.SentBindCash = role.BindCash;
		}
	}

	// UEGSS2CIvtrData
	private static OctetsStreamLE IvtrData(int where, ServerIvtrItem[] pack)
	{
		OctetsStreamLE os = Command(S2C_IVTR_DATA);
		os.marshal((byte)where);
		os.marshal(pack.Length);
		for (int i = 0; i < pack.Length; i++)
		{
			ServerIvtrItem item = pack[i];
			os.marshal(item != null ? item.Tid : 0u);
			if (item == null)
			{
				continue;
			}
			byte[] detail = item.Detail();
			os.marshal((uint)0);		// expire: none
			os.marshal(item.Count);
			os.marshal(item.BindState);
			os.marshal(detail.Length);
			os.marshal(detail);
		}
		return os;
	}

	private static OctetsStreamLE Command(ushort id)
	{
		OctetsStreamLE os = new OctetsStreamLE();
		os.marshal(id);
		return os;
	}
}
