// Stand-in for the game server: the role's packs and money, sent on entering and after each change.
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
	public List<uint> RecastAddons;			// a recast's lines, waiting to be kept or dropped

	// a new piece gets its addon_num attribute lines
	public ServerIvtrItem(uint tid, int count)
	{
		Tid = tid;
		Count = count;
		EQUIPMENT_ESSENCE essence = ServerItem.Essence(tid) as EQUIPMENT_ESSENCE;
		for (int i = 0; essence != null && i < essence.addon_num; i++)
		{
			Addons.Add(ServerItem.RollAddon(essence));
		}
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
	public const ushort C2S_REFINE_EQUIP = 196;				// UEGCmdDef.C2SRefineEquip: [i8 packType][u16 index][u8 refineIndex][u8 flag: 0 an attribute line]
	public const ushort C2S_UPGRADE_EQUIP = 158;			// [u8 inventory_type][i16 equip_index][i32 equip_id]
	public const ushort C2S_CASTING_EQUIP = 161;			// [u8 inventory_type][i16 equip_index][i32 equip_id]
	public const ushort C2S_CONFIRM_CASTING_EQUIP = 162;	// [u8 inventory_type][i16 equip_index][i32 equip_id][bool isSave]
	public const ushort C2S_COMPOSE_EQUIP = 24;				// [u32 equip_tid][u8 item_count][u32 item] x item_count: the materials spent
	public const ushort C2S_DECOMPOSE_EQUIP = 25;
	public const ushort C2S_MERGE_EQUIP = 27;				// [i16 equip_index][u32 equip_id][i16 material_index][u32 material_id][u8 slot: the material's pack]			// [u16 count]([i16 index][u32 tid]) x count: equipment bag slots
	public const ushort C2S_GEM_INLAY = 77;					// [u8 equip_location][i16 equip_index][i16 gem_index: normal bag slot][u8 slot]
	public const ushort C2S_GEM_UNLAY = 78;					// [u8 location][i16 index][u8 slot]
	public const ushort C2S_GEM_COMPOSE = 79;				// [u32 gem_tid: the material][u8 flag: 0 normal, 1 cash]

	// server to client (UEGSCmdOpcode, gss2c)
	public const ushort S2C_GET_MONEY = 458;				// [i64 amount][i64 capacity]
	public const ushort S2C_HOST_CASH = 360;				// [i64 amount]
	public const ushort S2C_HOST_BIND_CASH = 359;			// [i32 amount]
	public const ushort S2C_PLAYER_REINFORCE_RESULT = 461;	// [i32 op_result][i32 item_index]
	public const ushort S2C_UPGRADE_EQUIP_RE = 462;			// [i32 inventoryIndex][i32 slot][i32 level]
	public const ushort S2C_EQUIP_COMPOSE = 147;			// [i16 result][u32 equip_tid]
	public const ushort S2C_EQUIP_DECOMPOSE = 148;			// [i16 result], when 0 [i16 count]([u32 tid][u32 count]) x count
	public const ushort S2C_INLAY_GEM_RESULT = 368;			// [i32 index][i32 result][i32 gem_Index][i32 slot]
	public const ushort S2C_REMOVE_GEM_REUSLT = 369;		// [i32 index][i32 result][i32 slot][i32 packSlot]
	public const ushort S2C_COMPOSE_GEM_RESULT = 370;
	public const ushort S2C_REFINE_RESULT = 371;			// [i32 result: GS_ERROR]		// [i32 result: GS_ERROR]
	public const ushort S2C_CASTING_EQUIP_RE = 463;			// [i32 inventoryIndex][i32 slot][bool recastRe: true a recast waits, false settled]
	public const ushort S2C_ME_RESULT = 464;				// [i32 result: GS_ERROR][i32 main_equip_index][i32 assist_equip_index]
	public const ushort S2C_IVTR_DATA = 465;				// [u8 where][i32 size] per slot [u32 tid] and, not 0, [u32 expire][i32 count][u32 bind][i32 n][n bytes detail]

	public const uint SPECIAL_ID_CONFIG_ID = 57;			// UEDataUtil.SPECIAL_ID_CONFIG_TID
	public const long MONEY_CAPACITY = 2000000000L;		// the most money a role carries

	private static DataMan sData;
	private static UEXmlConfigMan sConfigs = new UEXmlConfigMan();
	private static System.Random sRandom = new System.Random();

	// the client's records (src/Resources/Data/records.txt), read once through its DataMan; null
	// while they can't be read (a server started before the client's data path is set)
	public static DataMan Data()
	{
		lock (typeof(ServerItem))
		{
			DataMan data = sData ?? new DataMan();
			if (sData == null && !data.Init())
			{
				return null;
			}
			sData = data;
			return sData;
		}
	}

	public static DATA_BASE Record(uint id, ID_SPACE space)
	{
		DataMan data = Data();
		DATA_TYPE type;
		return data != null ? data.GetData(id, space, out type) : null;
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
		bool resultFirst = false;				// or before them, where the client compares the item with its new state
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
			case C2S_REFINE_EQUIP:
				result = Result(S2C_REFINE_RESULT, RefineEquip(role, data.unmarshal_sbyte(), data.unmarshal_ushort(), data.unmarshal_byte(), data.unmarshal_byte()));
				break;
			case C2S_UPGRADE_EQUIP:
				result = UpgradeEquip(role, data.unmarshal_byte(), data.unmarshal_short(), data.unmarshal_int());
				resultFirst = true;
				break;
			case C2S_CASTING_EQUIP:
				result = CastEquip(role, data.unmarshal_byte(), data.unmarshal_short(), data.unmarshal_int(), false, false);
				break;
			case C2S_CONFIRM_CASTING_EQUIP:
				result = CastEquip(role, data.unmarshal_byte(), data.unmarshal_short(), data.unmarshal_int(), true, data.unmarshal_boolean());
				break;
			case C2S_MERGE_EQUIP:
				result = MergeEquip(role, data.unmarshal_short(), data.unmarshal_uint(), data.unmarshal_short(), data.unmarshal_uint(), data.unmarshal_byte());
				break;
			case C2S_COMPOSE_EQUIP:
				result = ComposeEquip(role, data);
				break;
			case C2S_DECOMPOSE_EQUIP:
				result = DecomposeEquip(role, data);
				break;
			case C2S_GEM_INLAY:
				result = InlayGem(role, data.unmarshal_byte(), data.unmarshal_short(), data.unmarshal_short(), data.unmarshal_byte());
				break;
			case C2S_GEM_UNLAY:
				result = UnlayGem(role, data.unmarshal_byte(), data.unmarshal_short(), data.unmarshal_byte());
				break;
			case C2S_GEM_COMPOSE:
				result = Result(S2C_COMPOSE_GEM_RESULT, ComposeGem(role, data.unmarshal_uint(), data.unmarshal_byte() != 0));
				break;
			default:
				return false;
		}
		if (result != null && resultFirst)
		{
			server.SendGameData(link, result);
		}
		SendChanged(server, link);
		if (result != null && !resultFirst)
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
		OctetsStreamLE os = ServerGameData.Command(S2C_PLAYER_REINFORCE_RESULT);
		os.marshal(done ? 0 : 1);
		os.marshal(index);
		return os;
	}

	/// <summary>
	/// Upgrades a piece one level (up to its upgrade_max) for the materials and money of that level
	/// in its UPGRADE_EQUIP_CONFIG, taken either way, with that level's chance; the answer carries
	/// the level it stands at (unchanged when refused or failed).
	/// </summary>
	private static OctetsStreamLE UpgradeEquip(ServerRole role, int where, int index, int tid)
	{
		ServerIvtrItem item = Find(role, where, index, (uint)tid);
		EQUIPMENT_ESSENCE essence = item != null ? Essence(item.Tid) as EQUIPMENT_ESSENCE : null;
		UPGRADE_EQUIP_CONFIG config = essence != null && essence.can_upgrade ? Record(essence.upgrade_config_id, ID_SPACE.ID_SPACE_CONFIG) as UPGRADE_EQUIP_CONFIG : null;
		if (config != null && item.UpgradeLevel < essence.upgrade_max && role.Money >= config.all_upgrade_momey[item.UpgradeLevel])
		{
			UPGRADE_EQUIP_CONFIG.material_item[] materials = config.all_upgrage_material[item.UpgradeLevel].material;
			bool enough = true;
			for (int i = 0; i < materials.Length; i++)
			{
				enough &= role.CountItem((int)materials[i].itemId) >= materials[i].itemNum;
			}
			for (int i = 0; enough && i < materials.Length; i++)
			{
				role.TakeItem((int)materials[i].itemId, (int)materials[i].itemNum);
			}
			if (enough)
			{
				role.Money -= config.all_upgrade_momey[item.UpgradeLevel];
				item.UpgradeLevel += sRandom.NextDouble() < config.all_upgrade_ratio[item.UpgradeLevel] ? 1 : 0;
				role.PacksChanged |= 1 << where;
			}
		}
		OctetsStreamLE os = ServerGameData.Command(S2C_UPGRADE_EQUIP_RE);
		os.marshal(where);
		os.marshal(index);
		os.marshal(item != null ? item.UpgradeLevel : 0);
		return os;
	}

	/// <summary>
	/// Recast: all attribute lines of a piece rolled again for the materials and money of its
	/// CASTING_EQUIP_CONFIG; the new lines wait until the confirm keeps (save) or drops them. A piece
	/// without a recast, too few materials or money, or no recast waiting: no answer, the state as it was.
	/// </summary>
	private static OctetsStreamLE CastEquip(ServerRole role, int where, int index, int tid, bool confirm, bool save)
	{
		ServerIvtrItem item = Find(role, where, index, (uint)tid);
		EQUIPMENT_ESSENCE essence = item != null ? Essence(item.Tid) as EQUIPMENT_ESSENCE : null;
		CASTING_EQUIP_CONFIG config = essence != null ? Record(essence.casting_tmpl_id, ID_SPACE.ID_SPACE_CONFIG) as CASTING_EQUIP_CONFIG : null;
		if (config == null || (confirm && item.RecastAddons == null))
		{
			return null;
		}
		if (confirm)
		{
			item.Addons = save ? item.RecastAddons : item.Addons;
			item.RecastAddons = null;
			role.PacksChanged |= 1 << where;
		}
		else
		{
			bool enough = role.Money >= config.needMoney;
			for (int i = 0; i < config.materials.Length; i++)
			{
				enough &= role.CountItem((int)config.materials[i].itemId) >= config.materials[i].itemNum;
			}
			for (int i = 0; enough && i < config.materials.Length; i++)
			{
				role.TakeItem((int)config.materials[i].itemId, (int)config.materials[i].itemNum);
			}
			if (!enough)
			{
				return null;
			}
			role.Money -= config.needMoney;
			item.RecastAddons = new List<uint>();
			for (int i = 0; i < item.Addons.Count; i++)
			{
				item.RecastAddons.Add(RollAddon(essence));
			}
		}
		OctetsStreamLE os = ServerGameData.Command(S2C_CASTING_EQUIP_RE);
		os.marshal(where);
		os.marshal(index);
		os.marshal(!confirm);
		return os;
	}

	/// <summary>
	/// Inherit: a worn piece takes the reinforce level of a piece of the same equip mask (one that
	/// can_be_merged, reinforced higher) from a bag, which is used up.
	/// </summary>
	private static OctetsStreamLE MergeEquip(ServerRole role, int mainIndex, uint mainTid, int assistIndex, uint assistTid, int assistPack)
	{
		ServerIvtrItem main = Find(role, (int)IVTR_TYPE.IVTR_EQUIPMENT, mainIndex, mainTid);
		ServerIvtrItem assist = assistPack != (int)IVTR_TYPE.IVTR_EQUIPMENT ? Find(role, assistPack, assistIndex, assistTid) : null;
		EQUIPMENT_ESSENCE mainEssence = main != null ? Essence(main.Tid) as EQUIPMENT_ESSENCE : null;
		EQUIPMENT_ESSENCE assistEssence = assist != null ? Essence(assist.Tid) as EQUIPMENT_ESSENCE : null;
		GNET.GS_ERROR error = GNET.GS_ERROR.ERR_INVALID_OPERATION;
		if (mainEssence != null && assistEssence != null && mainEssence.can_be_merged && assistEssence.can_be_merged
			&& mainEssence.equip_mask == assistEssence.equip_mask && assist.ReinforceLevel > main.ReinforceLevel)
		{
			main.ReinforceLevel = System.Math.Min(assist.ReinforceLevel, (int)mainEssence.max_enhance_level);
			role.Packs[assistPack][assistIndex] = null;
			role.PacksChanged |= 1 << (int)IVTR_TYPE.IVTR_EQUIPMENT | 1 << assistPack;
			error = GNET.GS_ERROR.ERR_SUCCESS;
		}
		OctetsStreamLE os = ServerGameData.Command(S2C_ME_RESULT);
		os.marshal((int)error);
		os.marshal(mainIndex);
		os.marshal(assistIndex);
		return os;
	}

	// one attribute line of the piece's first storage (ADDON_STORAGE_CONFIG), by the packages' rates
	public static uint RollAddon(EQUIPMENT_ESSENCE essence)
	{
		ADDON_STORAGE_CONFIG storage = Record(essence.id_prop_storage[0], ID_SPACE.ID_SPACE_CONFIG) as ADDON_STORAGE_CONFIG;
		double roll = sRandom.NextDouble();
		for (int i = 0; storage != null && i < storage.num && i < storage.packages.Length; i++)
		{
			roll -= storage.packages[i].package_rate;
			if (roll < 0 || i == storage.num - 1)
			{
				return (uint)storage.packages[i].id_package;
			}
		}
		return 0;
	}

	/// <summary>
	/// Polishes a piece: one of its attribute lines rolled again from its storage, for its
	/// refine_slot_money. The sockets' refine (flag 1) changes nothing the item carries: refused.
	/// </summary>
	private static GNET.GS_ERROR RefineEquip(ServerRole role, int where, int index, int line, int flag)
	{
		ServerIvtrItem item = FindEquip(role, where, index);
		EQUIPMENT_ESSENCE essence = item != null ? Essence(item.Tid) as EQUIPMENT_ESSENCE : null;
		if (essence == null || flag != 0 || line >= item.Addons.Count)
		{
			return GNET.GS_ERROR.ERR_INVALID_OPERATION;
		}
		if (role.Money < essence.refine_slot_money)
		{
			return GNET.GS_ERROR.ERR_NOT_ENOUGH_MONEY;
		}
		role.Money -= essence.refine_slot_money;
		item.Addons[line] = RollAddon(essence);
		role.PacksChanged |= 1 << where;
		return GNET.GS_ERROR.ERR_SUCCESS;
	}

	/// <summary>
	/// Makes a piece from its EQUIPMENT_COMPOSE_CONFIG: each required item, or its alternative
	/// where the client spends that, and its money_compose; anything short refuses it (result 1).
	/// </summary>
	private static OctetsStreamLE ComposeEquip(ServerRole role, OctetsStreamLE data)
	{
		uint tid = data.unmarshal_uint();
		List<uint> spent = new List<uint>();
		for (int i = data.unmarshal_byte(); i > 0; i--)
		{
			spent.Add(data.unmarshal_uint());
		}
		EQUIPMENT_ESSENCE essence = Essence(tid) as EQUIPMENT_ESSENCE;
		EQUIPMENT_COMPOSE_CONFIG config = essence != null ? Record(essence.compose_conf_id, ID_SPACE.ID_SPACE_CONFIG) as EQUIPMENT_COMPOSE_CONFIG : null;
		List<int[]> costs = new List<int[]>();
		bool enough = config != null && role.Money >= essence.money_compose;
		for (int i = 0; enough && i < config.require_items.Length; i++)
		{
			EQUIPMENT_COMPOSE_CONFIG.REQUIRE_ITEM req = config.require_items[i];
			bool alternative = req.alternative_item_id > 0 && spent.Contains((uint)req.alternative_item_id) && !spent.Contains((uint)req.item_id);
			int item = alternative ? req.alternative_item_id : req.item_id;
			int count = alternative ? req.alternative_item_count : req.item_count;
			enough = item <= 0 || count <= 0 || role.CountItem(item) >= count;
			costs.Add(new int[] { item, count });
		}
		if (enough && role.AddItem((int)tid, 1))
		{
			for (int i = 0; i < costs.Count; i++)
			{
				role.TakeItem(costs[i][0], System.Math.Max(costs[i][1], 0));
			}
			role.Money -= essence.money_compose;
		}
		else
		{
			enough = false;
		}
		OctetsStreamLE os = ServerGameData.Command(S2C_EQUIP_COMPOSE);
		os.marshal((short)(enough ? 0 : 1));
		os.marshal(tid);
		return os;
	}

	/// <summary>
	/// Breaks pieces of the equipment bag into their EQUIPMENT_DECOMPOSE_CONFIG outputs (a count
	/// from min to max each), for their money_decompose; a slot not holding a piece that decomposes,
	/// or too little money, refuses them all.
	/// </summary>
	private static OctetsStreamLE DecomposeEquip(ServerRole role, OctetsStreamLE data)
	{
		ServerIvtrItem[] bag = role.Packs[(int)IVTR_TYPE.IVTR_EQUIP_PACK];
		List<int> slots = new List<int>();
		long money = 0;
		bool refused = false;
		for (int i = data.unmarshal_ushort(); i > 0; i--)
		{
			int index = data.unmarshal_short();
			ServerIvtrItem item = Find(role, (int)IVTR_TYPE.IVTR_EQUIP_PACK, index, data.unmarshal_uint());
			EQUIPMENT_ESSENCE essence = item != null ? Essence(item.Tid) as EQUIPMENT_ESSENCE : null;
			refused |= essence == null || essence.decompose_conf_id == 0 || slots.Contains(index);
			money += essence != null ? essence.money_decompose : 0;
			slots.Add(index);
		}
		OctetsStreamLE os = ServerGameData.Command(S2C_EQUIP_DECOMPOSE);
		if (refused || slots.Count == 0 || role.Money < money)
		{
			os.marshal((short)1);
			return os;
		}
		role.Money -= money;
		Dictionary<int, int> products = new Dictionary<int, int>();
		for (int i = 0; i < slots.Count; i++)
		{
			EQUIPMENT_DECOMPOSE_CONFIG config = Record(((EQUIPMENT_ESSENCE)Essence(bag[slots[i]].Tid)).decompose_conf_id, ID_SPACE.ID_SPACE_CONFIG) as EQUIPMENT_DECOMPOSE_CONFIG;
			bag[slots[i]] = null;
			for (int j = 0; config != null && j < config.output_items.Length; j++)
			{
				EQUIPMENT_DECOMPOSE_CONFIG.OUTPUT_ITEM output = config.output_items[j];
				int count = output.item_id != 0 ? sRandom.Next(output.item_count_min, output.item_count_max + 1) : 0;
				if (count > 0 && role.AddItem(output.item_id, count))
				{
					products[output.item_id] = (products.ContainsKey(output.item_id) ? products[output.item_id] : 0) + count;
				}
			}
		}
		role.PacksChanged |= 1 << (int)IVTR_TYPE.IVTR_EQUIP_PACK;
		os.marshal((short)0);
		os.marshal((short)products.Count);
		foreach (KeyValuePair<int, int> product in products)
		{
			os.marshal((uint)product.Key);
			os.marshal((uint)product.Value);
		}
		return os;
	}

	// the piece in that slot of the bag or the body, else null
	private static ServerIvtrItem FindEquip(ServerRole role, int where, int index)
	{
		ServerIvtrItem[] pack = Pack(role, where);
		ServerIvtrItem item = pack != null && index >= 0 && index < pack.Length ? pack[index] : null;
		return item != null && Essence(item.Tid) is EQUIPMENT_ESSENCE ? item : null;
	}

	/// <summary>
	/// A gem of the normal bag into an empty socket of a piece (one of its gem_slot_num) that its
	/// equip mask fits, at the gem's inlay_lvl_lmt and for its inlay_lvl_money.
	/// </summary>
	private static OctetsStreamLE InlayGem(ServerRole role, int where, int index, int gemIndex, int slot)
	{
		ServerIvtrItem equip = FindEquip(role, where, index);
		ServerIvtrItem[] bag = role.Packs[(int)IVTR_TYPE.IVTR_NORMAL_PACK];
		ServerIvtrItem gemItem = gemIndex >= 0 && gemIndex < bag.Length ? bag[gemIndex] : null;
		GEM_ESSENCE gem = gemItem != null ? Essence(gemItem.Tid) as GEM_ESSENCE : null;
		GNET.GS_ERROR error = GNET.GS_ERROR.ERR_INVALID_OPERATION;
		if (equip != null && gem != null && slot < ((EQUIPMENT_ESSENCE)Essence(equip.Tid)).gem_slot_num
			&& (gem.equip_mask & ((EQUIPMENT_ESSENCE)Essence(equip.Tid)).equip_mask) != 0 && role.Level >= gem.inlay_lvl_lmt
			&& (slot >= equip.Gems.Count || equip.Gems[slot] == 0))
		{
			error = role.Money < gem.inlay_lvl_money ? GNET.GS_ERROR.ERR_NOT_ENOUGH_MONEY : GNET.GS_ERROR.ERR_SUCCESS;
		}
		if (error == GNET.GS_ERROR.ERR_SUCCESS)
		{
			role.Money -= gem.inlay_lvl_money;
			while (equip.Gems.Count <= slot)
			{
				equip.Gems.Add(0);
			}
			equip.Gems[slot] = gemItem.Tid;
			bag[gemIndex] = --gemItem.Count > 0 ? gemItem : null;
			role.PacksChanged |= 1 << (int)IVTR_TYPE.IVTR_NORMAL_PACK | 1 << where;
		}
		OctetsStreamLE os = ServerGameData.Command(S2C_INLAY_GEM_RESULT);
		os.marshal(index);
		os.marshal((int)error);
		os.marshal(gemIndex);
		os.marshal(slot);
		return os;
	}

	// a socket's gem back to the normal bag, for its uninlay_lvl_money
	private static OctetsStreamLE UnlayGem(ServerRole role, int where, int index, int slot)
	{
		ServerIvtrItem equip = FindEquip(role, where, index);
		uint tid = equip != null && slot >= 0 && slot < equip.Gems.Count ? equip.Gems[slot] : 0;
		GEM_ESSENCE gem = Essence(tid) as GEM_ESSENCE;
		GNET.GS_ERROR error = gem == null ? GNET.GS_ERROR.ERR_INVALID_OPERATION
			: role.Money < gem.uninlay_lvl_money ? GNET.GS_ERROR.ERR_NOT_ENOUGH_MONEY
			: !role.AddItem((int)tid, 1) ? GNET.GS_ERROR.ERR_INVALID_OPERATION : GNET.GS_ERROR.ERR_SUCCESS;
		if (error == GNET.GS_ERROR.ERR_SUCCESS)
		{
			role.Money -= gem.uninlay_lvl_money;
			equip.Gems[slot] = 0;
			role.PacksChanged |= 1 << where;
		}
		OctetsStreamLE os = ServerGameData.Command(S2C_REMOVE_GEM_REUSLT);
		os.marshal(index);
		os.marshal((int)error);
		os.marshal(slot);
		os.marshal(error == GNET.GS_ERROR.ERR_SUCCESS ? System.Array.FindLastIndex(role.Packs[(int)IVTR_TYPE.IVTR_NORMAL_PACK], delegate(ServerIvtrItem x) { return x != null && x.Tid == tid; }) : -1);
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
		OctetsStreamLE os = ServerGameData.Command(id);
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
	/// Sends the money, cash and bound cash that differ from what was sent last, and each pack that
	/// changed, so the client's money labels and bags follow.
	/// </summary>
	public static void SendChanged(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		if (role.Money != role.SentMoney)
		{
			OctetsStreamLE os = ServerGameData.Command(S2C_GET_MONEY);
			os.marshal(role.Money);
			os.marshal(MONEY_CAPACITY);
			server.SendGameData(link, os);
			role.SentMoney = role.Money;
		}
		if (role.Cash != role.SentCash)
		{
			OctetsStreamLE os = ServerGameData.Command(S2C_HOST_CASH);
			os.marshal(role.Cash);
			server.SendGameData(link, os);
			role.SentCash = role.Cash;
		}
		if (role.BindCash != role.SentBindCash)
		{
			OctetsStreamLE os = ServerGameData.Command(S2C_HOST_BIND_CASH);
			os.marshal((int)role.BindCash);
			server.SendGameData(link, os);
			role.SentBindCash = role.BindCash;
		}
		for (int p = 0; p < role.Packs.Length; p++)
		{
			if ((role.PacksChanged & (1 << p)) != 0 && role.Packs[p] != null)
			{
				server.SendGameData(link, IvtrData(p, role.Packs[p]));
			}
		}
		// a pack changed, not all of them sent on entering (the stats and skins are sent then): the
		// stats follow the worn pack, a fashion the pieces carried
		bool entering = role.PacksChanged == (1 << (int)IVTR_TYPE.IVTR_NUMBER) - 1;
		bool worn = (role.PacksChanged & (1 << (int)IVTR_TYPE.IVTR_EQUIPMENT)) != 0 && !entering;
		bool changed = role.PacksChanged != 0 && !entering;
		role.PacksChanged = 0;
		if (worn)
		{
			ServerHud.SendProps(server, link, 1);
			ServerWelfare.SendChargeAwardInfo(server, link);
		}
		if (changed)
		{
			ServerProg.SendSkins(server, link, false);
		}
	}

	// UEGSS2CIvtrData
	private static OctetsStreamLE IvtrData(int where, ServerIvtrItem[] pack)
	{
		OctetsStreamLE os = ServerGameData.Command(S2C_IVTR_DATA);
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

}
