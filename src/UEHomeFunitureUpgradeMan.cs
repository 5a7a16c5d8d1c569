/*
 * Builds an index from each furniture upgrade template id to the furniture ids of its tiers, then
 * answers upgrade questions from it. Each lookup maps a furniture id to its template by scanning
 * the index, then reads the template's per-tier entries alongside the current house type, the
 * furniture already placed and the host's item counts. CanUpgrade chains these checks: an owned
 * piece from the same template, a house type above that piece's tier, a target that fits the
 * house, the single-fixed limit and enough materials. The index starts empty, so Init must run
 * before any lookup.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class UEHomeFunitureUpgradeMan
{

	/// <summary>
	/// Template id to the furniture ids of its tiers; tier index j is also read as a house type,
	/// and a tier whose furniture does not fit that house type is left out.
	/// </summary>
	Dictionary<uint,List<uint>>  allUpgradeDic = new Dictionary<uint, List<uint>>();
	public UEHomeFunitureUpgradeMan()
	{

	}

	public bool Init()
	{
		this.ResetAllUpgradeDic();
		return true;
	}

	public void ResetAllUpgradeDic()
	{
		// Clearing first lets a second call rebuild the index; a template id listed twice in the
		// source list still makes Add throw.
		allUpgradeDic.Clear();
		List<UIDataHomeFurnitureUpgrade> lst = UIDataUtil.GetLstHomeFurnitureUpgrade();
		if (lst != null)
		{
			for (int i = 0; i < lst.Count; i++)
			{
				uint templateid = lst[i].upgradeTid;
				List<uint> lstFurnitue = new List<uint>();
				FURNITURE_UPGRADE_CONFIG config = UEDataUtil.GetHomeFurnitureUpGradeConfig(templateid);
				if (config != null && config.mconfig != null)
				{
					for (int j = 0; j < config.mconfig.Length; j++)
					{
						DATA_TYPE dtype;
						FURNITURE_CONFIG a = UEGlobal.GetDataMan().GetData(config.mconfig[j].furniture, ID_SPACE.ID_SPACE_CONFIG, out dtype) as FURNITURE_CONFIG;
						if (a != null)
						{
							// Tier j is treated as house type j: the furniture is kept only when
							// its home_type mask shares a bit with that house type's mask, so tier
							// 0 is checked against house type 0.
							if ((UEGlobal.GetHomelandMan().GetHouseTypeMask((UEHouseType)j) & a.home_type) > 0)
							{
								lstFurnitue.Add(config.mconfig[j].furniture);
							}
							else
							{
								BelraVex.UELogMan.LogError("家具Tid:" + config.mconfig[j].furniture + "不支持升级模板Tid:" + config.id + "的" + (j + 1) + "档房屋");
							}
						}
					}
				}
				// A template with no valid tiers still gets an entry with an empty list.
				allUpgradeDic.Add(templateid, lstFurnitue);
			}
		}
	}

	/// <summary>
	/// Linear scan of every template; if a furniture id sits in several lists, dictionary
	/// enumeration order decides which template is returned.
	/// </summary>
	public FURNITURE_UPGRADE_CONFIG GetUpgradeConfigByFurnitureTid(uint FurnitureTid)
	{
		foreach (KeyValuePair<uint, List<uint>> pair in allUpgradeDic)
		{
			uint key = pair.Key;
			List<uint> values = pair.Value;
			for (int i = 0; i < values.Count; i++)
			{
				if (values[i] == FurnitureTid)
				{
					return UEDataUtil.GetHomeFurnitureUpGradeConfig(key);
				}
			}
		}
		return null;
	}

	/// <summary>
	/// 获取要升级的家具需要先升级的家具
	/// 
	/// </summary>
	/// <param name="Furniture"></param>
	/// <returns></returns>
	public uint GetOldFurnitureId(uint Furniture)
	{
		// Stays 0 when nothing from the template is placed; callers treat 0 as none.
		uint oldTid = 0;
		UEHomeLandMan homeMan = UEGlobal.GetHomelandMan();
		FURNITURE_UPGRADE_CONFIG config = GetUpgradeConfigByFurnitureTid(Furniture);
		if (homeMan != null && homeMan.Furnitures != null)
		{
			if (config != null && config.mconfig != null)
			{
				// Every tier is checked against every placed piece and the last match wins, so the
				// result is the highest-tier piece of this template that is placed, possibly
				// Furniture itself.
				for (int i = 0; i < config.mconfig.Length; i++)
				{
					for (int j = 0; j < homeMan.Furnitures.Count; j++)
					{
						if (config.mconfig[i].furniture == homeMan.Furnitures[j].tid)
						{
							oldTid = config.mconfig[i].furniture;
						}
					}
				}
			}
		}
		return oldTid;
	}

	/// <summary>
	/// 获取当前升级模板下家具的级别
	/// </summary>
	/// <param name="Furniture"></param>
	/// <returns></returns>
	public System.Int32 GetFurnitureUpgradeLevel(uint Furniture)
	{
		// -1 when the id is not a tier of its template; otherwise the tier index where it appears,
		// the last one if repeated.
		System.Int32 value = -1;
		FURNITURE_UPGRADE_CONFIG config = GetUpgradeConfigByFurnitureTid(Furniture);
		if (config != null && config.mconfig != null)
		{
			for (int i = 0; i < config.mconfig.Length; i++)
			{
				if (config.mconfig[i].furniture == Furniture)
				{
					value = i;
				}
			}
		}
		return value;
	}

	public FURNITURE_UPGRADE_CONFIG.UpgradeConfig GetUpgradeInfoByTid(uint Furniture)
	{
		FURNITURE_UPGRADE_CONFIG config = GetUpgradeConfigByFurnitureTid(Furniture);
		if (config != null)
		{
			UEHomeLandMan man = UEGlobal.GetHomelandMan();
			if (man != null)
			{
				UEHomeInstanceConf.HouseInfo houseInfo = man.GetCurrentHouseXML();
				if (houseInfo != null)
				{
					// The tier chosen is the one indexed by the current house's type, so the
					// upgrade target depends on which house is active.
					if (houseInfo.type < config.mconfig.Length)
					{
						if (config.mconfig[houseInfo.type] != null)
						{
							return config.mconfig[houseInfo.type];
						}
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// 获取要升级家具的家具Tid
	/// </summary>
	/// <param name="Furniture"></param>
	/// <returns></returns>
	public uint GetUpgradeFurnitureIdByTid(uint Furniture)
	{
		uint value = 0;

		FURNITURE_UPGRADE_CONFIG.UpgradeConfig info = GetUpgradeInfoByTid(Furniture);
		if (info != null)
		{
			value = info.furniture;
		}
		return value;
	}

	/// <summary>
	/// The cost comes from the current house type's tier, picked from its costLst by the old
	/// piece's tier; for example, house type 2 and old piece at tier 0 gives mconfig[2].costLst[0].
	/// House type 0 never yields a cost.
	/// </summary>
	FURNITURE_UPGRADE_CONFIG.UpgradeConfig.FurnitureCost GetUpgradeCostByOldTid(uint oldFurniture)
	{
		FURNITURE_UPGRADE_CONFIG config = GetUpgradeConfigByFurnitureTid(oldFurniture);
		if (config!=null&& config.mconfig!=null)
		{
			UEHomeLandMan man = UEGlobal.GetHomelandMan();
			if (man!=null)
			{
				UEHomeInstanceConf.HouseInfo houseInfo = man.GetCurrentHouseXML();
				if (houseInfo != null)
				{
					if (houseInfo.type > 0 && houseInfo.type < config.mconfig.Length && config.mconfig[houseInfo.type] != null)
					{
						System.Int32 level = this.GetFurnitureUpgradeLevel(oldFurniture);
						if (level >= 0)
						{
							if (config.mconfig[houseInfo.type].costLst.Length > level)
							{
								return config.mconfig[houseInfo.type].costLst[level];
							}
						}
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// 计算升级所需要的材料
	/// </summary>
	/// <param name="newFurniture"></param>
	/// <returns></returns>
	public FURNITURE_UPGRADE_CONFIG.UpgradeConfig.FurnitureCost GetUpgradeCost(uint newFurniture)
	{
		// Resolves the placed piece of the same template first, since cost depends on its tier
		// rather than the new piece's.
		uint oldFurniture = GetOldFurnitureId(newFurniture);
		return GetUpgradeCostByOldTid(oldFurniture);
	}

	public bool isAnyOneCanUpgrade()
	{
		UEHomeLandMan man = UEGlobal.GetHomelandMan();
		if (man != null)
		{
			// Walks every id in every nested list of the shop list and stops at the first one
			// CanUpgrade accepts.
			Dictionary<int, Dictionary<int, List<uint>>> dlst = man.GetShopList(true);
			foreach (var pair in dlst)
			{
				if (pair.Value != null)
				{
					Dictionary<int, List<uint>> dlpair = pair.Value;
					foreach (var pair2 in dlpair)
					{
						if (pair2.Value != null)
						{
							List<uint> ltid = pair2.Value;
							for (int i = 0; i < ltid.Count; i++)
							{
								if(this.CanUpgrade(ltid[i]))
								{
									return true;
								}
							}
						}
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// 检查该家具能否升级（基础部分）
	/// </summary>
	public bool CanUpgradeBase(UInt32 Furniture)
	{
		UInt32 oldFurniture = this.GetOldFurnitureId(Furniture);
		if (oldFurniture > 0)
		{
			System.Int32 oldLevel = GetFurnitureUpgradeLevel(oldFurniture);
			UEHomeLandMan man = UEGlobal.GetHomelandMan();
			if (man != null)
			{
				UEHomeInstanceConf.HouseInfo houseInfo = man.GetCurrentHouseXML();
				if (houseInfo != null)
				{
					// House type must exceed the owned piece's tier: owned tier 1 passes in house
					// type 2 and fails in house type 1.
					if (houseInfo.type > 0 && houseInfo.type > oldLevel && oldLevel >= 0)
					{
						return true;
					}
				}
			}
		}
		return false;
	}


	/// <summary>
	/// 判断能否升级
	/// </summary>
	/// <param name="furnitureTid"></param>
	/// <returns></returns>
	public bool CanUpgrade(uint furnitureTid, bool notify = false)
	{
		if (this.CanUpgradeBase(furnitureTid))
		{
			UEHomeLandMan homeMan = UEGlobal.GetHomelandMan();
			UEHomeFurnitureMan furnitureMan = UEGlobal.GetFurnitureMan();
			var treasure = UEGlobal.GetHostTreasure();
			if (homeMan == null || furnitureMan == null || homeMan.GetCurrentHouseXML() == null || treasure == null)
				return false;
			// The target is the tier furniture for the current house type; 0 if none, which then
			// fails the config lookup.
			uint tid = this.GetUpgradeFurnitureIdByTid(furnitureTid);
			DATA_TYPE dtype;
			DataMan dman = UEGlobal.GetDataMan();
			if (dman != null)
			{
				FURNITURE_CONFIG furnitureConfig = dman.GetData(tid, ID_SPACE.ID_SPACE_CONFIG, out dtype) as FURNITURE_CONFIG;
				if (furnitureConfig != null)
				{
					if ((homeMan.GetCurrentHouseTypeMask() & furnitureConfig.home_type) <= 0)
					{
						if (notify)
						{
							UEGlobal.ShowNotify(UEGlobal.GetString("HOME_DECORATION_UPGRADE_FORBID_HOUSE"), DlgTipMan.MessageType.ERROR);
						}
						return false;
					}
					if (UEHomeFurnitureMan.GetLogicType((UEHomeFurnitureType)furnitureConfig.furniture_type) == FurnitureLogicType.SingleFixed)
					{
						// Single-fixed furniture already placed blocks the upgrade, with no
						// notification.
						if (homeMan.GetFurnitureNumByTid(tid)[0] > 0)
						{
							return false;
						}
					}
					FURNITURE_UPGRADE_CONFIG.UpgradeConfig.FurnitureCost upgradeConfig = this.GetUpgradeCost(tid);
					if (upgradeConfig != null && upgradeConfig.cost != null)
					{
						if (UEGlobal.GetHostPackSet() != null)
						{
							for (int i = 0; i < upgradeConfig.cost.Length; i++)
							{
								// Entries with tid 0 are skipped; any single shortfall fails the
								// whole check.
								if (upgradeConfig.cost[i].tid > 0)
								{
									int count = UEGlobal.GetHostPackSet().GetItemNum(upgradeConfig.cost[i].tid, true);
									if (count < upgradeConfig.cost[i].count)
									{
										if (notify)
										{
											UEGlobal.ShowNotify(UEGlobal.GetString("HOME_DECORATION_UPGRADE_ERR_ITEM"), DlgTipMan.MessageType.ERROR);
										}
										return false;
									}
								}
							}
							// Success needs a cost entry and a pack set; without them control
							// falls through to the generic error below.
							return true;
						}
					}
				}
			}
		}
		// Every failure that reaches here shows the same generic message when notify is set.
		if (notify)
		{
			UEGlobal.ShowNotify(UEGlobal.GetString("HOME_DECORATION_UPGRADE_ERR"), DlgTipMan.MessageType.ERROR);
		}
		return false;
	}

	
}
