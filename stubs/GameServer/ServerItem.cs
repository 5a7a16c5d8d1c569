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
	// client to server (src/UEGSC2S*.cs)
	public const ushort C2S_USE_ITEM = 240;					// [u8 where][i16 index][u32 tid]
	public const ushort C2S_ARRANGE_INVENTORY = 241;		// [u8 where]
	public const ushort C2S_EXPAND_PACK = 245;				// [u8 where][i16 count]
	public const ushort C2S_REINFORCE = 213;				// [u16 index][i32 tid]
	public const ushort C2S_GEM_COMPOSE = 79;				// [u32 gem_tid: the material][u8 flag: 0 normal, 1 cash]

	// server to client (UEGSCmdOpcode, gss2c)
	public const ushort S2C_GET_MONEY = 458;				// [i64 amount][i64 capacity]
	public const ushort S2C_HOST_CASH = 360;				// [i64 amount]
	public const ushort S2C_HOST_BIND_CASH = 359;			// [i32 amount]
	public const ushort S2C_PLAYER_REINFORCE_RESULT = 461;	// [i32 op_result][i32 item_index]
	public const ushort S2C_COMPOSE_GEM_RESULT = 370;		// [i32 result: GS_ERROR]
	public const ushort S2C_IVTR_DATA = 465;				// [u8 where][i32 size] per slot [u32 tid] and, not 0, [u32 expire][i32 count][u32 bind][i32 n][n bytes detail]

	public const uint SPECIAL_ID_CONFIG_ID = 57;			// UEDataUtil.SPECIAL_ID_CONFIG_TID
	public const long MONEY_CAPACITY = 2000000000L;		// the most money a role carries

	private static DataMan sData;
	private static UEXmlConfigMan sConfigs = new UEXmlConfigMan();
	private static System.Random sRandom = new System.Random();

	// the client's records (src/Resources/Data/records.txt), read once through its DataMan
	public static DATA_BASE Record(uint id, ID_SPACE space)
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
			return sData.GetData(id, space, out type);
		}
	}

	public static DATA_ESSENCE Essence(uint tid)
	{
		return Record(tid, ID_SPACE.ID_SPACE_ESSENCE) as DATA_ESSENCE;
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
		ServerRole role = link.Role;
		OctetsStreamLE result = null;			// the job's reply, sent after the changes it made
		switch (id)
		{
			case C2S_USE_ITEM:
				UseItem(role, data.unmarshal_byte(), data.unmarshal_short(), data.unmarshal_uint());
				break;
			case C2S_ARRANGE_INVENTORY:
				Arrange(role, data.unmarshal_byte());
				break;
			case C2S_EXPAND_PACK:
				ExpandPack(role, data.unmarshal_byte(), data.unmarshal_short());
				break;
			case C2S_REINFORCE:
				result = Reinforce(role, data.unmarshal_ushort(), data.unmarshal_int());
				break;
			case C2S_GEM_COMPOSE:
				result = Result(S2C_COMPOSE_GEM_RESULT, ComposeGem(role, data.unmarshal_uint(), data.unmarshal_byte() != 0));
				break;
			default:
				return false;
		}
		SendChanged(server, link);
		if (result != null)
		{
			server.SendGameData(link, result);
		}
		return true;
	}

	// the carried bag or worn equipment of that IVTR_TYPE, else null
	public static ServerIvtrItem[] Pack(ServerRole role, int where)
	{
		return where >= (int)IVTR_TYPE.IVTR_NORMAL_PACK && where <= (int)IVTR_TYPE.IVTR_EQUIPMENT ? role.Packs[where] : null;
	}

	// the item in that slot if it is of that template, else null
	public static ServerIvtrItem Find(ServerRole role, int where, int index, uint tid)
	{
		ServerIvtrItem[] pack = Pack(role, where);
		return pack != null && index >= 0 && index < pack.Length && pack[index] != null && pack[index].Tid == tid ? pack[index] : null;
	}

	/// <summary>
	/// Using a worn piece takes it off into a free slot of the equipment bag; using one in the bag
	/// puts it on in the slot of its equip mask (what was worn there goes to its bag slot), when the
	/// role's level is enough. Other items have no use here: the state stays as it was.
	/// </summary>
	private static void UseItem(ServerRole role, int where, int index, uint tid)
	{
		ServerIvtrItem item = Find(role, where, index, tid);
		EQUIPMENT_ESSENCE essence = Essence(tid) as EQUIPMENT_ESSENCE;
		if (item == null || essence == null)
		{
			return;
		}
		ServerIvtrItem[] worn = role.Packs[(int)IVTR_TYPE.IVTR_EQUIPMENT];
		ServerIvtrItem[] bag = role.Packs[(int)IVTR_TYPE.IVTR_EQUIP_PACK];
		if (where == (int)IVTR_TYPE.IVTR_EQUIPMENT)
		{
			int free = System.Array.IndexOf(bag, null);
			if (free >= 0)
			{
				bag[free] = item;
				worn[index] = null;
				role.PacksChanged |= 1 << (int)IVTR_TYPE.IVTR_EQUIP_PACK | 1 << (int)IVTR_TYPE.IVTR_EQUIPMENT;
			}
			return;
		}
		int slot = (int)UEIvtrDef.GetEquipSlot(essence.equip_mask);
		if (where != (int)IVTR_TYPE.IVTR_EQUIP_PACK || slot < 0 || slot >= worn.Length || role.Level < essence.require_level)
		{
			return;
		}
		bag[index] = worn[slot];
		worn[slot] = item;
		role.PacksChanged |= 1 << (int)IVTR_TYPE.IVTR_EQUIP_PACK | 1 << (int)IVTR_TYPE.IVTR_EQUIPMENT;
	}

	/// <summary>
	/// Reinforces a worn piece one level: the cost of the next level is in the entry of the current
	/// one of its ENHANCE_RATIO_CONFIG (stones and money, taken either way), and the chance is the
	/// one the client shows (UEIvtrEquip: fewer levels left to the cap, less likely). No such piece,
	/// the cap reached, or too few stones or money is refused with the state as it was.
	/// </summary>
	private static OctetsStreamLE Reinforce(ServerRole role, int index, int tid)
	{
		ServerIvtrItem item = Find(role, (int)IVTR_TYPE.IVTR_EQUIPMENT, index, (uint)tid);
		EQUIPMENT_ESSENCE essence = Essence((uint)tid) as EQUIPMENT_ESSENCE;
		ENHANCE_RATIO_CONFIG ratio = essence != null ? Record(essence.id_enhance_data_conf, ID_SPACE.ID_SPACE_CONFIG) as ENHANCE_RATIO_CONFIG : null;
		bool done = false;
		if (item != null && ratio != null && item.ReinforceLevel < essence.max_enhance_level)
		{
			ENHANCE_RATIO_CONFIG.ENHANCE_DATA_CONFIG cost = ratio.data_conf[item.ReinforceLevel];
			if (role.Money >= cost.enhance_item_money && role.TakeItem((int)cost.enhance_item_id1, (int)cost.enhance_item_num))
			{
				role.Money -= cost.enhance_item_money;
				done = sRandom.NextDouble() < 1.0 - (double)item.ReinforceLevel / (essence.max_enhance_level + 1);
				item.ReinforceLevel += done ? 1 : 0;
				role.PacksChanged |= 1 << (int)IVTR_TYPE.IVTR_EQUIPMENT;
			}
		}
		OctetsStreamLE os = Command(S2C_PLAYER_REINFORCE_RESULT);
		os.marshal(done ? 0 : 1);
		os.marshal(index);
		return os;
	}

	/// <summary>
	/// Makes one gem of the material's composed_id from its compose_need_essence gems and its
	/// compose_need_money, at its compose_lvl_lmt; with cash the missing material gems are bought at
	/// the client's ItemPriceConfig price, bound cash first.
	/// </summary>
	private static GNET.GS_ERROR ComposeGem(ServerRole role, uint material, bool cash)
	{
		GEM_ESSENCE gem = Essence(material) as GEM_ESSENCE;
		if (gem == null || gem.composed_id == 0 || role.Level < gem.compose_lvl_lmt)
		{
			return GNET.GS_ERROR.ERR_INVALID_OPERATION;
		}
		int have = System.Math.Min(role.CountItem((int)material), gem.compose_need_essence);
		long price = cash ? (long)(gem.compose_need_essence - have) * Prices().GetPrice((int)material) : 0;
		if (!cash && have < gem.compose_need_essence)
		{
			return GNET.GS_ERROR.ERR_NOT_ENOUGH_ITEM;
		}
		if (role.Money < gem.compose_need_money || role.BindCash + role.Cash < price)
		{
			return GNET.GS_ERROR.ERR_NOT_ENOUGH_MONEY;
		}
		role.TakeItem((int)material, have);
		if (!role.AddItem(gem.composed_id, 1))
		{
			role.AddItem((int)material, have);
			return GNET.GS_ERROR.ERR_INVALID_OPERATION;
		}
		role.Money -= gem.compose_need_money;
		long bound = System.Math.Min(role.BindCash, price);
		role.BindCash -= bound;
		role.Cash -= price - bound;
		return GNET.GS_ERROR.ERR_SUCCESS;
	}

	// the client's diamond prices of items (LoaclConfig/ItemPriceConfig.xml)
	private static UEItemPriceConf Prices()
	{
		lock (typeof(ServerItem))
		{
			return sConfigs.GetConfig<UEItemPriceConf>(UEXmlConfigMan.ConfigType.ItemPrice);
		}
	}

	// a result command that carries only a GS_ERROR
	private static OctetsStreamLE Result(ushort id, GNET.GS_ERROR error)
	{
		OctetsStreamLE os = Command(id);
		os.marshal((int)error);
		return os;
	}

	// a carried bag's items to its front, by template, piles of a template merged up to the pile size
	private static void Arrange(ServerRole role, int where)
	{
		if (where < (int)IVTR_TYPE.IVTR_NORMAL_PACK || where > (int)IVTR_TYPE.IVTR_MINION_PACK)
		{
			return;
		}
		ServerIvtrItem[] pack = role.Packs[where];
		List<ServerIvtrItem> items = new List<ServerIvtrItem>();
		for (int i = 0; i < pack.Length; i++)
		{
			if (pack[i] == null)
			{
				continue;
			}
			ServerIvtrItem item = pack[i];
			ServerIvtrItem pile = items.Find(delegate(ServerIvtrItem x) { return x.Tid == item.Tid && x.Count < PileOf(x.Tid); });
			if (pile != null)
			{
				int moved = System.Math.Min(item.Count, PileOf(pile.Tid) - pile.Count);
				pile.Count += moved;
				item.Count -= moved;
			}
			if (item.Count > 0)
			{
				items.Add(item);
			}
		}
		items.Sort(delegate(ServerIvtrItem a, ServerIvtrItem b) { return a.Tid.CompareTo(b.Tid); });
		System.Array.Clear(pack, 0, pack.Length);
		items.CopyTo(pack);
		role.PacksChanged |= 1 << where;
	}

	/// <summary>
	/// Opens count more slots of a carried bag, up to SPECIAL_ID_CONFIG.max_pack_size, for one
	/// expand_pack_cost_item a slot; too few of them or past the most leaves the bag as it was.
	/// </summary>
	private static void ExpandPack(ServerRole role, int where, int count)
	{
		SPECIAL_ID_CONFIG config = Record(SPECIAL_ID_CONFIG_ID, ID_SPACE.ID_SPACE_CONFIG) as SPECIAL_ID_CONFIG;
		if (config == null || where < (int)IVTR_TYPE.IVTR_NORMAL_PACK || where > (int)IVTR_TYPE.IVTR_MINION_PACK || count <= 0
			|| role.Packs[where].Length + count > config.max_pack_size || !role.TakeItem(config.expand_pack_cost_item, count))
		{
			return;
		}
		System.Array.Resize(ref role.Packs[where], role.Packs[where].Length + count);
		role.PacksChanged |= 1 << where;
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
