/*
 * Keeps a grid of house cells for home decoration and drives how furniture is selected, dragged,
 * placed, deleted, bought, smelted and upgraded on that grid. InitHouseBaseCell builds the grid
 * from the current house config. Until it has run, cell lookups find nothing and heights read as
 * zero. GetHouseCellXZ and GetHouseCellPos convert between world positions and cell indices, and
 * SetCell and isCellLegal record and test which furniture occupies each cell. Touch messages
 * arrive through ProcessMessage: a tap selects furniture, a drag moves it to the cell under the
 * ray, and the end of a move commits it through FurnitureMoveEnd. Two selection ids are shared
 * across these methods, one for the UI list and one for the in-scene selection.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using UnityEngine;
using BelraVex;


/// <summary>
/// Holds the grid itself, the two selection ids, and a snapshot of the selected furniture's cell
/// and direction so that an illegal move can be rolled back.
/// </summary>
public class UEHomeCellMan
{
	// 每个场景7*7的单元格
	public const int	cellNum = 7;

	/// <summary>
	/// Rows are indexed by Z and cells by X, so a cell is read as homeCellsZX[z][x].
	/// InitHouseBaseCell rebuilds this list, and SetCell changes the cells' masks, ids and heights.
	/// </summary>
	public List<List<UEHomeCell>> homeCellsZX = new List<List<UEHomeCell>>();

    /// <summary>
    /// BeForeSelect_CellX, BeForeSelect_CellZ and BeForeSelect_Dir are written when furniture
    /// becomes selected in SelectFurnitureInDecorate. They are read back when that furniture is
    /// deselected or tapped again while it sits in an illegal spot, which puts it back where it
    /// was.
    /// </summary>
    private int BeForeSelect_CellX;
    private int BeForeSelect_CellZ;
    private UEHomeFurnitureNormal.TheDirType BeForeSelect_Dir;
    /// <summary>
    /// FurnitureMoveEnd sets this to the selected id when the placement is illegal or the furniture
    /// is still on the initial cell. A later legal move of the same furniture clears it back to -1.
    /// </summary>
    public int NeedDeleteFurnitureId = -1;
    /// <summary>
    /// Set to the MID of a previous selection that had to be rolled back. OnSelectFurnitureCell
    /// deletes that furniture if it is still illegal, then resets this to -1.
    /// </summary>
    public int PullbackFurniture = -1;

    /// <summary>
    /// Both selection ids use -1 to mean nothing is selected. Deleting or deselecting furniture
    /// writes -1 back.
    /// </summary>
    public int CurrrentSelectForUI = -1;	// 户外装修时选中的家具
    public int CurrrentSelectFurnitureId = -1; // 室内装修时选中的家具

    // 获取ui列表上选中的家具 得到家具全局唯一的mid,而不是家具预设的编号
    public UEHomeFurnitureObjBase GetCurrentSelectFurnitureForUI()
    {
        // Returns null when there is no furniture manager. Otherwise it hands the UI selection id
        // to GetFurnitureObj, including -1.
        if (UEGlobal.GetFurnitureMan() != null )
        {
            return UEGlobal.GetFurnitureMan().GetFurnitureObj(CurrrentSelectForUI);
        }
        return null;
    }

    public UEHomeFurnitureObjBase GetCurrentSelectFurniture()
    {
        // Looks up the in-scene decoration selection rather than the UI list selection.
        if (UEGlobal.GetFurnitureMan() != null)
        {
            return UEGlobal.GetFurnitureMan().GetFurnitureObj(CurrrentSelectFurnitureId);
        }
        return null;
    }

    public void ResetCurrentSelectFurnitureCellPos()
    {
        // Only normal (grid-placed) furniture has a cell to reset. For any other type the cast
        // gives null and nothing happens.
        UEHomeFurnitureNormal furniture = GetCurrentSelectFurniture() as UEHomeFurnitureNormal;

        if (furniture != null)
        {
            // Calls SetCellXZ with the furniture's own current cell, then recolours its plane.
            furniture.SetCellXZ(furniture.CellX, furniture.CellZ);
            furniture.SetPlaneColor();
        }
    }
    
	// 初始化
	public bool Init()
	{
		// Does no setup of its own. The grid is built later by InitHouseBaseCell.
		return true;
	}
	
	// 初始化房间场景的
	public void	InitHouseBaseCell()
	{
		// Leaves the existing grid untouched when there is no homeland manager or no current house
		// config.
		UEHomeLandMan homeland = UEGlobal.GetHomelandMan();
		if (homeland == null) return;

		UEHomeInstanceConf.HouseInfo hi = homeland.GetCurrentHouseXML();

		if( hi != null)
		{
			// Clearing throws away every cell, so any occupancy, masks and heights recorded by
			// SetCell for the previous grid are lost.
			homeCellsZX.Clear();
			
			// Builds cellZMax rows of cellXMax cells. For example, an 8 by 6 house gives 6 lists
			// of 8 cells each.
			for(int z = 0; z < hi.cellZMax; z ++)
			{
				List<UEHomeCell> zList = new List<UEHomeCell>();
				for(int x = 0 ; x < hi.cellXMax; x++)
				{
					UEHomeCell cell = new UEHomeCell();
					// 0xD is the starting mask for every cell. Entries in forbidCells then
					// overwrite the mask of the cells they list.
					cell.mask = 0xD;
					zList.Add(cell);
				}
				homeCellsZX.Add(zList);
			}
            // 禁止cell
            if (hi.forbidCells != null)
            {
                for (int loop = 0; loop < hi.forbidCells.Count; ++loop)
                {
                    if (hi.forbidCells[loop].CellXZ != null)
                    {
                        // In a forbid entry, CellXZ[0] is X and CellXZ[1] is Z, while the grid is
                        // indexed [Z][X].
                        int XZ_X = hi.forbidCells[loop].CellXZ[0];
                        int XZ_Z = hi.forbidCells[loop].CellXZ[1];
                        // Entries outside the grid are logged and skipped instead of throwing. An
                        // entry whose CellXZ is null is skipped without a log.
                        if (homeCellsZX.Count > XZ_Z && homeCellsZX[XZ_Z] != null
                            && homeCellsZX[XZ_Z].Count > XZ_X && homeCellsZX[XZ_Z][XZ_X] != null)
                        {
                            homeCellsZX[XZ_Z][XZ_X].mask = hi.forbidCells[loop].Mask;
                        }
                        else
                        {
                            UELogMan.LogError("HomeInstanceConf.xml ForBidCell Err: X:" + XZ_X + "Z:" + XZ_Z, LoggerFile.LF_DEFAULT);
                        }
                    }
                }
            }
		}
	}
	
	// 获得场景中单元格的坐标
    public Vector3 GetHouseCellPos(int CellX, int CellZ)
    {
        // Returns Vector3.zero when the homeland, the house config or its first-cell position is
        // missing.
        UEHomeLandMan homeland = UEGlobal.GetHomelandMan();
        if (homeland == null) return Vector3.zero;
        UEHomeInstanceConf.HouseInfo hi = homeland.GetCurrentHouseXML();
        if (hi != null && hi.FirstCellPosXZ != null)
        {
            // Gives the centre of the cell at the house floor height. For example, with
            // FirstCellPosXZ[0] = -10, cellLength = 2 and CellX = 3, x = -10 + 2 * 3.5 = -3.
            Vector3 pos = new Vector3(hi.FirstCellPosXZ[0] + hi.cellLength * (CellX + 0.5f), hi.FloatBaseHight, hi.FirstCellPosXZ[1] + hi.cellLength * (CellZ + 0.5f));
            return pos;
        }

        return Vector3.zero;
    }
	
	// 获得点击 鼠标 位置，属于的格子坐标！
	public int[] GetHouseCellXZ(Vector3 vecPos, UEHomeFurnitureNormal.CellOffSet offSet = null)
	{
		// When no house config is available the result stays {0, 0}. Element 0 is X and element 1
		// is Z.
		int[] cellXZ = new int[2];
		UEHomeLandMan homeland = UEGlobal.GetHomelandMan();
		if (homeland == null) return cellXZ;
		UEHomeInstanceConf.HouseInfo hi = homeland.GetCurrentHouseXML();
		if( hi != null && hi.FirstCellPosXZ != null)
		{
			// FloorToInt makes a position just left of the first cell map to -1 rather than 0, and
			// the clamp below then pulls it back into range. For example, x = -3 with first cell
			// -10 and length 2 gives floor(3.5) = 3.
			cellXZ[0] = Mathf.FloorToInt((vecPos.x - hi.FirstCellPosXZ[0])/hi.cellLength);
			cellXZ[1] = Mathf.FloorToInt((vecPos.z - hi.FirstCellPosXZ[1])/hi.cellLength);
            if (offSet != null)
            {
                // With an offset, the allowed range shrinks so that the furniture's footprint
                // stays inside the house. For example, with cellXMax = 10 and XmaxOff = 1, X is
                // limited to XminOff..8.
                cellXZ[0] = Mathf.Clamp(cellXZ[0], offSet.XminOff, hi.cellXMax - 1 - offSet.XmaxOff);
                cellXZ[1] = Mathf.Clamp(cellXZ[1], offSet.ZminOff, hi.cellZMax - 1 - offSet.ZmaxOff);
            }
            else
            {
                cellXZ[0] = Mathf.Clamp(cellXZ[0], 0, hi.cellXMax - 1);
                cellXZ[1] = Mathf.Clamp(cellXZ[1], 0, hi.cellZMax - 1);
            }
		}
		return cellXZ;
	}
    
	// 得到对应位置的Cell的高度
	public float GetCellHighByPos(Vector3 vecPos)
	{
		// Returns 0 when the grid has not been built or is smaller than the house config.
		// GetHouseCellXZ always returns indices of at least 0, so only the upper bounds need
		// checking here.
		float height = 0.0f;
		int[] cellZX = GetHouseCellXZ(vecPos);
		if (cellZX[1] < homeCellsZX.Count 
		    && homeCellsZX[cellZX[1]] != null 
		    && cellZX[0] < homeCellsZX[cellZX[1]].Count 
		    && homeCellsZX[cellZX[1]][cellZX[0]] != null )
			height = homeCellsZX[cellZX[1]][cellZX[0]].height;
		return height;
	}
	
	//2014.1.17 礼物的初始高度
	public float GetHomeGiftHighByPos(Vector3 vecPos)
	{
		// Adds GiftHeight from the client config on top of the cell height. Without that config
		// the plain cell height is used.
		float height = GetCellHighByPos(vecPos);
		UEClientSpecialConf conf = UEGlobal.GetClientSpecialConf();
		if (null != conf)
			height += conf.GiftHeight;
		return height;
	}

	// 得到家具摆放初始格子：
	public int[] GetFurnitureInitCell()
	{
		// Returns {0, 0} when there is no homeland manager or house config. FurnitureMoveEnd
		// compares against this cell to decide whether furniture was left where it started.
		int[] cellXZ = new int[2];
		UEHomeLandMan homeland = UEGlobal.GetHomelandMan();
		if( homeland == null ) 
			return cellXZ;
		UEHomeInstanceConf.HouseInfo hi = homeland.GetCurrentHouseXML();
		if( hi != null && hi.FirstCellPosXZ != null)
		{
			cellXZ[0] = hi.FurnitureInitCellXZ[0];
			cellXZ[1] = hi.FurnitureInitCellXZ[1];
		}
		return cellXZ;
	}
	
    /// <summary>
    /// Turns a 7 by 7 local footprint a quarter turn into newList. Clockwise, new[r][c] = old[c][6
    /// - r], so new[0][0] comes from old[0][6]. Counter-clockwise, new[r][c] = old[6 - c][r], so
    /// new[0][0] comes from old[6][0]. When judgeLegal is set, every occupied source cell must map
    /// into the house. Otherwise the method returns false at once and newList is left incomplete.
    /// </summary>
    public bool RotateCell(List<List<bool>> oldLst, bool clockwise, out List<List<bool>> newList, UEHomeFurnitureNormal obj, bool judgeLegal)
    {
        // oldLst must hold at least cellNum by cellNum entries, because every cell up to index 6
        // is read without a bounds check.
        newList = new List<List<bool>>();
        for (int loop = 0; loop < cellNum; ++loop)
        {
            List<bool> zList = new List<bool>();

            for (int loop1 = 0; loop1 < cellNum; ++loop1)
            {
                bool result;
                if (clockwise)
                {
                    result = oldLst[loop1][cellNum - 1 - loop];

                    int[] worldCell;
                    // The source cell's outer and inner indices are passed as the local X and Z.
                    // The mapped world cell is not used, only whether it is inside the house.
                    if (judgeLegal && result && !GetWorldCellByFurnitureCellZX(loop1, cellNum - 1 - loop, obj, out worldCell))
                        return false;
                }
                else
                {
                    result = oldLst[cellNum - 1 - loop1][loop];

                    int[] worldCell;
                    if (judgeLegal && result && !GetWorldCellByFurnitureCellZX(cellNum - 1 - loop1, loop, obj, out worldCell))
                        return false;
                }

                zList.Add(result);
            }

            newList.Add(zList);
        }

        return true;
    }

    public void OnRotateFuriniture()
    {
        if (UEGlobal.GetFurnitureMan() != null)
        {
            // Only normal furniture can rotate. The plane is recoloured afterwards so that it
            // shows whether the new orientation is legal.
            UEHomeFurnitureNormal furniture = UEGlobal.GetFurnitureMan().GetFurnitureObj(CurrrentSelectFurnitureId) as UEHomeFurnitureNormal;

            if (furniture != null)
            {
                furniture.Rotate(true, true);
                furniture.SetPlaneColor();
            }
        }
    }
    public void OnDeleteFuriniture()
    {
        // Acts on the UI list selection, not on the in-scene decoration selection.
        DeleteFuriniture(CurrrentSelectForUI);
    }

	/// <summary>
	/// Bought furniture is only taken out of the house through a server command. Furniture that is
	/// not bought (a local preview) is removed from the furniture manager right away. Single-fixed
	/// previews are kept when currentBuy is true. Whichever branch runs, any selection id equal to
	/// Mid is cleared afterwards.
	/// </summary>
	public void DeleteFuriniture(int Mid, bool currentBuy = false)
	{
		if (UEGlobal.GetFurnitureMan() != null)
		{
			UEHomeFurnitureObjBase obj = UEGlobal.GetFurnitureMan().GetFurnitureObj(Mid);
			if (obj != null)
			{
				if (obj.isBuy)
				{
					if (obj.isPutFurniture())
					{
						// Sends the furniture's MID and TID with zero direction and cell and a
						// false flag, and only for bought furniture that isPutFurniture reports as
						// placed.
						UEC2SCmd.PutFurniture(obj.MID, 0, 0, 0, false, (int)obj.TID);
					}
				}
				else
				{
					if (obj.isSingleFixed())
					{
						if (!currentBuy)
						{
							UEGlobal.GetFurnitureMan().DeleteFurnitureByIndex(Mid);
							// After a single-fixed preview is removed, its type is reset through
							// ResetSingleFixedFurniture.
							UEGlobal.GetFurnitureMan().ResetSingleFixedFurniture(obj.type);
						}
					}
					else
					{
						UEGlobal.GetFurnitureMan().DeleteFurnitureByIndex(Mid);
					}
				}
				// Clearing these ids keeps later lookups from finding a deleted object through a
				// stale selection.
				if (Mid == CurrrentSelectFurnitureId)
					CurrrentSelectFurnitureId = -1;
				if (Mid == CurrrentSelectForUI)
					CurrrentSelectForUI = -1;
			}
		}
	}
	
    public void OnBuyCurrentFuriniture()
	{
		// Needs a UI selection id greater than 0, so both -1 and 0 do nothing.
		if (UEGlobal.GetFurnitureMan() != null && UEGlobal.GetHomelandMan() != null && CurrrentSelectForUI > 0)
		{
			UEHomeFurnitureObjBase obj = UEGlobal.GetFurnitureMan().GetFurnitureObj(CurrrentSelectForUI);
			if (obj != null)
			{
				bool statu = true;
				// isFurnitureCanBuy is called with true as its second argument and decides whether
				// any request is built at all.
				if (UEGlobal.GetHomelandMan().isFurnitureCanBuy(obj.TID, true))
				{
					List<UEGSC2SBuyFurniture.BuyInfo> lst = new List<UEGSC2SBuyFurniture.BuyInfo>();
					UEGSC2SBuyFurniture.BuyInfo info = new UEGSC2SBuyFurniture.BuyInfo();

                    UEHomeFurnitureNormal furniture = obj as UEHomeFurnitureNormal;
                    if (furniture != null)
                    {
                        // statu reports whether the current spot is legal. For example, furniture
                        // dragged onto an occupied cell is sent with statu 0 together with its
                        // cell, direction and MID.
                        statu = furniture.isLegal(true);

                        info.statu = (statu ? 1 : 0);
                        info.tid = (int)furniture.TID;
                        info.cellX = furniture.CellX;
                        info.cellZ = furniture.CellZ;
                        info.dir = (int)furniture.dirType;
                        info.previewId = furniture.MID;

                        lst.Add(info);
                    }
                    else
                    {
                        UEHomeFurnitureSingleFixed singleFixedFurniture = obj as UEHomeFurnitureSingleFixed;
                        if (singleFixedFurniture != null)
                        {
                            // Single-fixed furniture has no grid cell, so it is sent with statu 1
                            // and only its TID and MID.
                            info.statu = 1;
                            info.tid = (int)obj.TID;
                            info.previewId = singleFixedFurniture.MID;

                            lst.Add(info);
                        }
                    }
					
					// Skips the request when the object is neither normal nor single-fixed, since
					// then nothing was added.
					if(lst.Count > 0 )
					{
						UEC2SCmd.BuyFurniture(0, lst);
					}
				}
			}
		}
	}
	
	public bool CanCurrentFurinitureCompose(bool notify)
	{
		if (UEGlobal.GetFurnitureMan() != null && UEGlobal.GetHomelandMan() != null)
		{
			// With notify false, isFurnitureCanCompose can be used as a quiet check, for example
			// when enabling a button.
			UEHomeFurnitureObjBase obj = UEGlobal.GetFurnitureMan().GetFurnitureObj(CurrrentSelectForUI);
			if (obj != null && UEGlobal.GetHomelandMan().isFurnitureCanCompose(obj.TID, notify))
			{
				return true;			
			}
		}
		return false;
	}
	
    public void OnComposeCurrentFuriniture()
	{
		ComposeFuriniture(CurrrentSelectForUI);
	}
	// 熔炼
	public void ComposeFuriniture(int FurnitureId)
	{
		if (UEGlobal.GetFurnitureMan() != null && UEGlobal.GetHomelandMan() != null)
		{
			UEHomeFurnitureObjBase obj = UEGlobal.GetFurnitureMan().GetFurnitureObj(FurnitureId);
			if (obj != null && UEGlobal.GetHomelandMan().isFurnitureCanCompose(obj.TID, true))
			{
				// Builds the same BuyInfo as OnBuyCurrentFuriniture and sends it with
				// BuyFurniture. Here the info is added to the list whichever branch filled it.
				List<UEGSC2SBuyFurniture.BuyInfo> lst = new List<UEGSC2SBuyFurniture.BuyInfo>();
				UEGSC2SBuyFurniture.BuyInfo info = new UEGSC2SBuyFurniture.BuyInfo();

                UEHomeFurnitureNormal furniture = obj as UEHomeFurnitureNormal;
                if (furniture != null)
                {
                    info.statu = (furniture.isLegal(true) ? 1 : 0);
                    info.tid = (int)furniture.TID;
                    info.cellX = furniture.CellX;
                    info.cellZ = furniture.CellZ;
                    info.dir = (int)furniture.dirType;
                    info.previewId = furniture.MID;
                }
                else
                {
                    UEHomeFurnitureSingleFixed singleFixedFurniture = obj as UEHomeFurnitureSingleFixed;
                    if (singleFixedFurniture != null)
                    {
                        info.statu = 1;
                        info.tid = (int)singleFixedFurniture.TID;
                        info.previewId = singleFixedFurniture.MID;
                    }
                }

				lst.Add(info);
				UEC2SCmd.BuyFurniture(0, lst);
			}
		}
	}
	
	public void OnUpgradeCurrentFuriniture()
	{
		UpgradeFuriniture(CurrrentSelectForUI);
	}

	// 升级
	public void	UpgradeFuriniture(int FurnitureId)
	{
		// All three managers must exist, and CanUpgrade (called with true) must allow the object's
		// TID, before any upgrade request is sent.
		if (UEGlobal.GetFurnitureMan() != null 
		    && UEGlobal.GetHomeFunitureUpgradeMan() != null 
		    && UEGlobal.GetHomelandMan() != null)
		{
			UEHomeFurnitureObjBase obj = UEGlobal.GetFurnitureMan().GetFurnitureObj(FurnitureId);
			if (obj != null && UEGlobal.GetHomeFunitureUpgradeMan().CanUpgrade(obj.TID, true))
			{
				FURNITURE_UPGRADE_CONFIG xmlConfig = UEGlobal.GetHomeFunitureUpgradeMan().GetUpgradeConfigByFurnitureTid(obj.TID);
				if (xmlConfig != null)
				{
					// The upgrade config found for the current TID supplies the config id.
					// NewFurnitureTid is the TID of the furniture being upgraded.
					UInt32 NewConfigId = xmlConfig.id;
					UInt32 NewFurnitureTid = obj.TID;

					bool statu = false;	// 升级之前是否放在家里
					int cellX = 0;
					int cellZ = 0;
					int dir = 0;
					int OldFurId = 0;
					
	                // Finds the TID that GetOldFurnitureId returns for this furniture, then the
	                // first unused owned furniture of that TID. Both are sent with the request.
	                UInt32 oldTid = UEGlobal.GetHomeFunitureUpgradeMan().GetOldFurnitureId(NewFurnitureTid);
	                int midOld = UEGlobal.GetHomelandMan().GetFirstUnusedFurniture(oldTid);
	               
                    UEHomeFurnitureNormal furniture = obj as UEHomeFurnitureNormal;
                    if (furniture != null)
                    {
                        // statu is true when normal furniture stands legally in the house, and
                        // always true for single-fixed furniture. Its cell and direction stay 0
                        // unless the furniture is normal.
                        statu = furniture.isLegal(true);
                        cellX = furniture.CellX;
                        cellZ = furniture.CellZ;
                        dir = (int)furniture.dirType;
                        OldFurId = furniture.MID;
                    }
                    else
                    {
                        UEHomeFurnitureSingleFixed singleFixedFurniture = obj as UEHomeFurnitureSingleFixed;
                        if (singleFixedFurniture != null)
                        {
                            statu = true;
                            OldFurId = singleFixedFurniture.MID;
                        }
                    }

					
	                // Sends direction, cell, placement status, TID, config id, the upgraded
	                // furniture's MID and the unused old one in a single command.
	                UEC2SCmd.UpgradeFurniture(dir, cellX, cellZ, statu, NewFurnitureTid, NewConfigId, OldFurId, midOld);
				}
			}
		}
	}
	
	// for ui select furniture
	// just show info in the detail list
    public void OnSelectFurnitureCell(uint Tid, bool OpenFormShop)
	{
		// tid 放置家具的类型
        DATA_TYPE datatype;
        // The TID is looked up as a FURNITURE_CONFIG. A missing config or a missing manager makes
        // the whole method do nothing.
        FURNITURE_CONFIG config = UEGlobal.GetDataMan().GetData(Tid, ID_SPACE.ID_SPACE_CONFIG, out datatype) as FURNITURE_CONFIG;

		if (config != null && UEGlobal.GetFurnitureMan() != null && UEGlobal.GetHomelandMan() != null)
		{
            // When this single-fixed TID is already in use, the existing object of that furniture
            // type is selected instead of creating a new one, but only while it is not bought.
            if (UEGlobal.GetFurnitureMan().isCurrentUsingSingleFixed(Tid))
            {
                UEHomeFurnitureSingleFixed furniture = UEGlobal.GetFurnitureMan().GetSingleFixedFurnitureByType((UEHomeFurnitureType)config.furniture_type);

                if (furniture != null && furniture.isBuy == false)
                {
                    SelectFurnitureInDecorate(furniture.MID);
                }
            }
            else
            {
                int[] InitCell = this.GetFurnitureInitCell();
                FurnitureInitInfo initInfo = new FurnitureInitInfo();
                initInfo.tid = Tid;
                initInfo.cellX = InitCell[0];
                initInfo.cellZ = InitCell[1];

                // Finishes any drag still in progress before a new piece is created. This also
                // updates NeedDeleteFurnitureId and the selection.
                FurnitureMoveEnd();

                // A previous selection that was rolled back is deleted here if its restored spot
                // is still illegal. PullbackFurniture is reset either way.
                UEHomeFurnitureNormal PullbackFurniOBJ = UEGlobal.GetFurnitureMan().GetFurnitureObj(PullbackFurniture) as UEHomeFurnitureNormal;
                if (PullbackFurniOBJ != null)
                {
                    if (PullbackFurniOBJ.isLegal(true) == false)
                    {
                        DeleteFuriniture(PullbackFurniture);
                    }
                }
                PullbackFurniture = -1;

                // Uses the third value returned by GetFurnitureNumByTid. When it is above 0, an
                // owned piece of this TID is taken instead of a shop preview.
                bool fromHomeFurniList = UEGlobal.GetHomelandMan().GetFurnitureNumByTid(Tid)[2] > 0;

                // 从家里预设的家具列表里读取家具
                if (fromHomeFurniList)
                {
                    int FreeMid = UEGlobal.GetHomelandMan().GetFirstUnusedFurniture(Tid);

                    // -1 from GetFirstUnusedFurniture means no free instance, so nothing is
                    // placed.
                    if (FreeMid == -1)
                        return;

                    initInfo.mid = FreeMid;

                    if (UEHomeFurnitureMan.GetLogicType((UEHomeFurnitureType)config.furniture_type) == FurnitureLogicType.SingleFixed)
                    {
                        // 放置在房间里
                        if ((UEGlobal.GetHomelandMan().GetCurrentHouseTypeMask() & config.home_type) > 0)
                        {
                            // Single-fixed furniture that fits the current house type is sent to
                            // the server directly with zero cell and direction. Otherwise it is
                            // added locally at the initial cell and selected.
                            UEC2SCmd.PutFurniture(FreeMid, 0, 0, 0, true, (int)Tid);
                        }
                        else
                        {
                            // 先放置在指定位置
                            UEGlobal.GetFurnitureMan().AddBuyFurniture(initInfo, false);

                            // 选中
                            SelectFurnitureInDecorate(FreeMid);
                        }
                    }
                    else if (UEHomeFurnitureMan.GetLogicType((UEHomeFurnitureType)config.furniture_type) == FurnitureLogicType.Copy)
                    {
                        // 先放置在指定位置
                        UEGlobal.GetFurnitureMan().AddBuyFurniture(initInfo, false);

                        // 选中
                        SelectFurnitureInDecorate(FreeMid);

                        // For Copy-type furniture the home camera is reset after the new piece is
                        // added and selected.
                        if (UEGlobal.GetCamCtrlMan() != null)
                        {
                            UEHomeCamCtrl HomeController = UEGlobal.GetCamCtrlMan().GetCurCtrlAsHome();

                            if (HomeController != null)
                            {
                                HomeController.Reset();
                            }
                        }
                    }
                }
                else
                {
                    // 打开商店
                    if (OpenFormShop)
                    {
                        // Shop path: a preview object is created at the initial cell and selected.
                        // For Copy-type furniture the camera is reset first.
                        if (UEHomeFurnitureMan.GetLogicType((UEHomeFurnitureType)config.furniture_type) == FurnitureLogicType.Copy)
                        {
                            if (UEGlobal.GetCamCtrlMan() != null)
                            {
                                UEHomeCamCtrl HomeController = UEGlobal.GetCamCtrlMan().GetCurCtrlAsHome();

                                if (HomeController != null)
                                {
                                    HomeController.Reset();
                                }
                            }
                        }
                        int mid = UEGlobal.GetFurnitureMan().AddPreviewFurniture(initInfo);
                        SelectFurnitureInDecorate(mid);
                    }
                    else
                    {
                        UEHomeFunitureUpgradeMan pMan = UEGlobal.GetHomeFunitureUpgradeMan();
                        if (pMan != null)
                        {
                            // Outside the shop, a preview is created only when CanUpgradeBase
                            // allows the TID. Otherwise an error notice is shown.
                            if (pMan.CanUpgradeBase(initInfo.tid))
                            {
                                if (UEHomeFurnitureMan.GetLogicType((UEHomeFurnitureType)config.furniture_type) == FurnitureLogicType.Copy)
                                {
                                    if (UEGlobal.GetCamCtrlMan() != null)
                                    {
                                        UEHomeCamCtrl HomeController = UEGlobal.GetCamCtrlMan().GetCurCtrlAsHome();
                                        if (HomeController != null)
                                        {
                                            HomeController.Reset();
                                        }
                                    }
                                }
                                int mid = UEGlobal.GetFurnitureMan().AddPreviewFurniture(initInfo);
                                SelectFurnitureInDecorate(mid);
                            }
                            else
                            {
                                UEGlobal.ShowNotify(UEGlobal.GetString("HOME_DECORATION_USE_BUY_ERR"), DlgTipMan.MessageType.ERROR, false);
                            }
                        }
                    }
                }
            }
		}
	}

    public bool CanPutFurnitureInCurrentHouseForUI()
    {
        // Checks the UI list selection against the current house. It returns false when nothing is
        // selected.
        if (UEGlobal.GetFurnitureMan() != null)
        {
            UEHomeFurnitureObjBase obj = UEGlobal.GetFurnitureMan().GetFurnitureObj(CurrrentSelectForUI);
            if (obj != null)
            {
                return this.CanPutFurnitureInCurrentHouse(obj.TID);
            }
        }
        return false;
    }
    public bool CanPutFurnitureInCurrentHouse()
    {
        if (UEGlobal.GetFurnitureMan() != null)
        {
            // Checks the in-scene selection. OnMsgTap and OnMsgMovingFurniture use this to delete
            // a selection that does not belong in this house.
            UEHomeFurnitureObjBase obj = UEGlobal.GetFurnitureMan().GetFurnitureObj(CurrrentSelectFurnitureId);
            if (obj != null)
            {
                return this.CanPutFurnitureInCurrentHouse(obj.TID);
            }
        }
        return false;
    }

    /// <summary>
    /// True when the current house type mask and the furniture's home_type share any bit. For
    /// example, 0b0110 &amp; 0b0010 = 2, which gives true. A missing config gives false.
    /// </summary>
    public bool CanPutFurnitureInCurrentHouse(UInt32 Tid)
    {
		
		// xml tid house_type
        DataMan dataMan = UEGlobal.GetDataMan();
		UEHomeLandMan home = UEGlobal.GetHomelandMan();
		if (dataMan != null && home != null)
		{
			DATA_TYPE datatype;
			FURNITURE_CONFIG config = dataMan.GetData(Tid, ID_SPACE.ID_SPACE_CONFIG, out datatype) as FURNITURE_CONFIG;
			if (config != null && (home.GetCurrentHouseTypeMask() & config.home_type) > 0)
				return true;
		}
        return false;
    }
    /// <summary>
    /// Maps a cell of the 7 by 7 local footprint onto the house grid. Local index 3 lands on the
    /// furniture's own cell. For example, CellX = 5 with local X 0 gives house X 2. worldCell is
    /// filled as {Z, X} to match the [z][x] grid, even when the result is outside the house and
    /// false is returned.
    /// </summary>
    public bool GetWorldCellByFurnitureCellZX(int localCellX, int localCellZ, UEHomeFurnitureNormal Obj, out int[] worldCell)
    {
        worldCell = new int[2];
        UEHomeLandMan home = UEGlobal.GetHomelandMan();
        if (home == null || Obj == null) return false;

        UEHomeInstanceConf.HouseInfo hi = home.GetCurrentHouseXML();

        if (hi != null)
        {
            int maxX = hi.cellXMax;
            int maxZ = hi.cellZMax;
            int XInHouse = Obj.CellX + localCellX - 3;
            int ZInHouse = Obj.CellZ + localCellZ - 3;

            worldCell[0] = ZInHouse;
            worldCell[1] = XInHouse;
            if (XInHouse < 0 || ZInHouse < 0 || XInHouse >= maxX || ZInHouse >= maxZ)
                return false;

            return true;
        }
        return false;
    }

    public UEHomeCell GetCell(int localCellX, int localCellZ, UEHomeFurnitureNormal Obj)
    {
        // Returns null for a null object, for cells outside the house, and when the grid built so
        // far is smaller than the config.
        if (Obj == null) return null;

        int[] worldCell;
        if (GetWorldCellByFurnitureCellZX(localCellX, localCellZ, Obj, out worldCell)
            && homeCellsZX.Count > worldCell[0] && homeCellsZX[worldCell[0]] != null
             && homeCellsZX[worldCell[0]].Count > worldCell[1])
        {
            return homeCellsZX[worldCell[0]][worldCell[1]];
        }

        return null;
    }
    /// <summary>
    /// putIn registers the furniture in one footprint cell and !putIn unregisters it. The
    /// IsFurnitureIdIn guards make a repeated call for the same MID do nothing, so a FLOOR piece's
    /// height is added and removed exactly once.
    /// </summary>
    public void SetCell(int localCellX, int localCellZ, UEHomeFurnitureNormal Obj, bool putIn)
    {
        UEHomeCell cell = GetCell(localCellX, localCellZ, Obj);
        if (cell != null && homeCellsZX.Count > 0)
        {
        	if( putIn )
			{
            	// 防止重复计算
				if(!cell.IsFurnitureIdIn(Obj.MID))
				{
	                // Clears the furniture's own mask bits in the cell. isCellLegal then sees no
	                // free bit there for other furniture with the same mask.
	                cell.mask = cell.mask & ~Obj.FurnitureMask;
					//	add point mask 
					if(Obj.allowRaise)
					{
						// Furniture with allowRaise also sets bit 0x2 in the cell, and removing it
						// clears that bit again.
						cell.mask |= 0x2;
					}
				    if (Obj.FurnitureMask == UEHomeFurnitureNormal.MASK_FLOOR)
				    {
				        // Floor-mask furniture is stored in specialFurnitureIDs[1] and raised-mask
				        // furniture in [0]. Furniture with any other mask uses neither slot.
				        cell.specialFurnitureIDs[1] = Obj.MID;
				    }
				    else if (Obj.FurnitureMask == UEHomeFurnitureNormal.MASK_RAISED)
				    {
				        cell.specialFurnitureIDs[0] = Obj.MID;
				    }
					if(!cell.IsFurnitureIdIn(Obj.MID))
					{
                    	// The MID is added to otherIds only if IsFurnitureIdIn still reports it
                    	// absent after the special slot above was set.
                    	cell.otherIds.Add(Obj.MID);
					}

                    // 对高度影响
                    if (Obj.type == UEHomeFurnitureType.FLOOR)
                    {
                        // FLOOR-type furniture raises the cell height by its ConfigHeight, which
                        // GetCellHighByPos then reports.
                        cell.height += Obj.ConfigHeight;
                    }
				}
			}
			else
			{
				if(cell.IsFurnitureIdIn(Obj.MID))
				{
	                // Gives the furniture's mask bits back to the cell so that other furniture can
	                // use the cell again.
	                cell.mask = cell.mask | Obj.FurnitureMask;
	
				    if (Obj.FurnitureMask == UEHomeFurnitureNormal.MASK_FLOOR)
				    {
				        cell.specialFurnitureIDs[1] = -1;
				    }
				    else if (Obj.FurnitureMask == UEHomeFurnitureNormal.MASK_RAISED)
				    {
				        cell.specialFurnitureIDs[0] = -1;
				    }
					//	add point mask 
					if(Obj.allowRaise)
					{
						cell.mask &= ~(0x02u);
					}
					if(cell.IsFurnitureIdIn(Obj.MID))
					{
                    	cell.otherIds.Remove(Obj.MID);
					}

                    // 对高度影响
                    if (Obj.type == UEHomeFurnitureType.FLOOR)
                    {
                        // Subtracts exactly what putIn added, so a put followed by a remove leaves
                        // the height unchanged.
                        cell.height -= Obj.ConfigHeight;
                    }
				}
			}
        }
    }

    /// <summary>
    /// Returns true only when the furniture faces armDir and the given footprint cell lies on the
    /// outer ring of the house grid. Any other direction, a cell outside the house or a missing
    /// config gives false.
    /// </summary>
    public bool isMurlPosIlegal(int localCellX, int localCellZ, UEHomeFurnitureNormal Obj, int armDir)
    {
        if (UEGlobal.GetHomelandMan() == null || Obj == null)
            return false;

        UEHomeInstanceConf.HouseInfo hi = UEGlobal.GetHomelandMan().GetCurrentHouseXML();
        if (hi == null) return false;
        if ((int)Obj.dirType != armDir)
            return false;

        int[] worldCell;
        if (GetWorldCellByFurnitureCellZX(localCellX, localCellZ, Obj, out worldCell)
            && homeCellsZX.Count > worldCell[0] && homeCellsZX[worldCell[0]] != null
             && homeCellsZX[worldCell[0]].Count > worldCell[1])
        {
            // worldCell[0] is the Z index and is compared with cellZMax. worldCell[1] is the X
            // index and is compared with cellXMax.
            int worldX = worldCell[0];
            int worldZ = worldCell[1];
            if (worldZ == 0 || worldZ == hi.cellXMax - 1 ||
                worldX == 0 || worldX == hi.cellZMax - 1)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A cell is legal when it still has one of the furniture's mask bits free, or when this same
    /// furniture already occupies it. The second case lets a piece be re-checked over its own
    /// footprint. Cells outside the house are illegal.
    /// </summary>
    public bool isCellLegal(int localCellX, int localCellZ, UEHomeFurnitureNormal Obj)
    {
        if (Obj == null)
            return false;

        UEHomeCell Cell = GetCell(localCellX, localCellZ, Obj);
        if (Cell != null && homeCellsZX.Count > 0)
        {
            if ((Cell.mask & Obj.FurnitureMask) > 0 || Cell.IsFurnitureIdIn(Obj.MID))
            {
                return true;
            }
        }

        return false;
    }
	
	//-----------------公共接口----------------
	public bool ProcessMessage(UEMsg msg)
	{
		// Returns true for every message, whether it is handled or not.
		switch(msg.id)
		{
		case	(uint)UEDEFINE.MSG_WRD.MSG_TOUCH_SELECT_FURNITUE:
            OnMsgTap(msg);
			break;
        case (uint)UEDEFINE.MSG_WRD.MSG_TOUCH_MOVE_FURNITURE:
            OnMsgMovingFurniture(msg);
            break;
        case (uint)UEDEFINE.MSG_WRD.MSG_TOUCH_MOVE_FURNITURE_END:
            OnMsgMoveEndFurniture(msg);
            break;
		default:
			break;
		}
		return true;
	}
    /// <summary>
    /// A selection that cannot be placed in this house and whose model has fully loaded is deleted
    /// before the tap is handled.
    /// </summary>
    private void OnMsgTap(UEMsg msg)
    {
        //如果当前家具超出了家的范围，将家具删除
        if (CanPutFurnitureInCurrentHouse() == false && GetCurrentSelectFurniture() != null && GetCurrentSelectFurniture().mModelLoadAll)
        {
            DeleteFuriniture(CurrrentSelectFurnitureId);
        }

        // The message parameters hold the screen position in 16-bit fixed point and are converted
        // to float before the ray is cast.
        Vector2 tapPos = new Vector2(UEMathUtil.Fix16ToFloat(msg.param1), UEMathUtil.Fix16ToFloat(msg.param2));
        Ray cameraRay = BelraVexRoot.UECamera.Camera.ScreenPointToRay(tapPos);
        UELogMan.LogError("OnMsgTap tapPos:" + tapPos, LoggerFile.LF_DEFAULT);
        UETraceRt traceRt;
        if (UECollision.RayTrace(cameraRay.origin, cameraRay.direction, 2000f, out traceRt, 3u))
        {
            // The ray is cast up to 2000 units with mask 3u. Only a hit tagged Furniture selects
            // anything, and its objectID is used as the MID.
            int mid = (int)traceRt.objectID;

            if (traceRt.hitEntity != (uint)UETraceRt.EntityTag.Furniture)
                return;

            SelectFurnitureInDecorate(mid);
        }
    }

    /// <summary>
    /// 操作模式是选中家具
    /// </summary>
    private void OnMsgMovingFurniture(UEMsg msg)
    {
        //如果当前家具超出了家的范围，将家具删除
        if (CanPutFurnitureInCurrentHouse() == false && GetCurrentSelectFurniture() != null && GetCurrentSelectFurniture().mModelLoadAll)
        {
            DeleteFuriniture(CurrrentSelectFurnitureId);
        }

        // Casts from the drag position up to 2000 units. Only Ground and Env hits move the
        // selected furniture, and any other hit is ignored.
        Vector2 tapPos = new Vector2(UEMathUtil.Fix16ToFloat(msg.param1), UEMathUtil.Fix16ToFloat(msg.param2));
        Ray cameraRay = BelraVexRoot.UECamera.Camera.ScreenPointToRay(tapPos);

        UETraceRt traceRt = new UETraceRt();
        if (UECollision.RayTrace(cameraRay.origin, cameraRay.direction, 2000f, out traceRt, 0x01)) // 地板、墙
        {
            switch (traceRt.hitEntity)
            {
                case (uint)UETraceRt.EntityTag.Ground:
                case (uint)UETraceRt.EntityTag.Env:
                    MoveFurniture(traceRt.hitPos);
                    break;
                default:
                    break;
            }
        }
    }

    private void OnMsgMoveEndFurniture(UEMsg msg)
    {
        FurnitureMoveEnd();
    }

    /// <summary>
    /// Lets a finger pick up the selected furniture only when the ray from its start position hits
    /// that same furniture. For two-finger gestures the complex start position is used. On success
    /// the furniture's GameObject is stored in finger.pickedObject.
    /// </summary>
    public static bool PickCurSelectedFurniture(ref Finger finger, bool twoFinger)
    {
        if (finger == null)
            return false;
        
        // With no in-scene selection (id below 0) nothing is cast and false is returned.
        if (UEGlobal.GetHomeCellMan() != null
            && UEGlobal.GetHomeCellMan().CurrrentSelectFurnitureId >= 0)
        {
            Vector2 tapPos = twoFinger ? finger.complexStartPosition : finger.startPosition;
            Ray cameraRay = BelraVexRoot.UECamera.Camera.ScreenPointToRay(tapPos);
            UETraceRt traceRt;
            if (UECollision.RayTrace(cameraRay.origin, cameraRay.direction, 2000f, out traceRt, 3u))
            {
                long mid = traceRt.objectID;

                if (UEGlobal.GetHomeCellMan().CurrrentSelectFurnitureId == mid)
                {
                    UEHomeFurnitureObjBase furniture;
                    if (traceRt.hitEntity != (uint)UETraceRt.EntityTag.Furniture)
                        return false;

                    furniture = UEGlobal.GetHomeCellMan().GetCurrentSelectFurniture();
                    if (furniture != null)
                    {
                        finger.pickedObject = furniture.ObjTransform.gameObject;
                        return true;
                    }
                }
            }
        }

        return false;
    }

    public void RecoverSelectFurnitureForUI()
    {
        if (UEGlobal.GetFurnitureMan() == null)
            return;

        // Turns off the selection shader of the previous UI selection, if it still exists, and
        // then clears the id.
        UEHomeFurnitureObjBase furniture = UEGlobal.GetFurnitureMan().GetFurnitureObj(CurrrentSelectForUI);
        if (furniture != null)
        {
            furniture.SetSelectShader(false);
        }

        CurrrentSelectForUI = -1;
    }
    
    /// <summary>
    /// 点击列表选择该家具
    /// </summary>
    /// <param name="mid"></param>
    public void SelectFurnitureForUI(int mid)
    {
        // Selecting the same mid again changes nothing, but the dialog below is still refreshed.
        if (UEGlobal.GetFurnitureMan() == null)
            return;

        if (CurrrentSelectForUI != mid)
        {
            RecoverSelectFurnitureForUI();

            CurrrentSelectForUI = mid;
            // Normal furniture that cannot be selected in decoration mode is rejected by setting
            // the id back to -1. A mid that is not normal furniture is kept without a shader
            // change.
            UEHomeFurnitureNormal furniture = UEGlobal.GetFurnitureMan().GetFurnitureObj(CurrrentSelectForUI) as UEHomeFurnitureNormal;
            if (furniture != null)
            {
                if (furniture.CanSelectFurnitureInDecoration())
                {
                    furniture.SetSelectShader(true);
                }
                else
                {
                    CurrrentSelectForUI = -1;
                }
            }
        }

        DlgHomeDecoration dlg = UEGlobal.GetUIMan().GetDialog<DlgHomeDecoration>();
		// The dialog is not refreshed while its compose animation is playing.
		if (dlg != null && dlg.IsComposeAnimation() == false)
		{
			dlg.Refresh();
		}
    }

    /// <summary>
    /// 装修模式选中家具
    /// </summary>
    /// <param name="mid"></param>
    public void SelectFurnitureInDecorate(int mid)
    {
        // Selecting a new mid ends the previous selection first, rolling it back if needed.
        // Selecting the same mid again ends the current move instead, which deselects it when its
        // spot is legal. Both cases end by syncing the UI list selection to mid.
        if (UEGlobal.GetFurnitureMan() == null)
            return;

        if (CurrrentSelectFurnitureId != mid)
        {
            // 取消前一个家具的操作
            UEHomeFurnitureNormal BeforeFurniture = UEGlobal.GetFurnitureMan().GetFurnitureObj(CurrrentSelectFurnitureId) as UEHomeFurnitureNormal;

            if (BeforeFurniture != null)
            {
                // A previous selection left in an illegal spot is put back to its saved direction
                // and cell and remembered in PullbackFurniture.
                if (BeforeFurniture.isLegal(true) == false)
                {
                    BeforeFurniture.SetRotate(BeForeSelect_Dir);
                    BeforeFurniture.SetCellXZ(BeForeSelect_CellX, BeForeSelect_CellZ);
                    BeforeFurniture.SetPlaneColor(false);

                    PullbackFurniture = BeforeFurniture.MID;
                }

                // FurnitureMoveEnd runs while CurrrentSelectFurnitureId still holds the previous
                // id, because it acts on the current selection.
                FurnitureMoveEnd();
            }

            // 选中预选的
            CurrrentSelectFurnitureId = mid;

            UEHomeFurnitureObjBase objBase = UEGlobal.GetFurnitureMan().GetFurnitureObj(CurrrentSelectFurnitureId);
            if (objBase != null)
            {
                UEHomeFurnitureNormal furniture = objBase as UEHomeFurnitureNormal;
                if (furniture != null)
                {
                    if (furniture.CanSelectFurnitureInDecoration())
                    {
                        furniture.PlaySelectSound();

                        // 显示阴影
                        furniture.PutFurniture(false);
                        // The snapshot is taken after PutFurniture(false), using the position from
                        // before any drag. Later rollbacks return the furniture to this spot.
                        BeForeSelect_CellX = furniture.CellX;
                        BeForeSelect_CellZ = furniture.CellZ;
                        BeForeSelect_Dir = furniture.dirType;

                        furniture.OnSelected();
                    }
                    else
                    {
                        // Furniture that refuses selection leaves the in-scene selection empty,
                        // although the UI selection below is still attempted.
                        CurrrentSelectFurnitureId = -1;
                    }
                }
            }
        }
        else
        {
            UEHomeFurnitureObjBase barIn = UEGlobal.GetFurnitureMan().GetFurnitureObj(CurrrentSelectFurnitureId);
            UEHomeFurnitureNormal furniCurrent = barIn as UEHomeFurnitureNormal;
            if (furniCurrent != null && furniCurrent.isSelected == true)
            {
                // Tapping the selected furniture again puts it back to its snapshot when illegal.
                // FurnitureMoveEnd then either keeps it selected (illegal) or deselects and places
                // it (legal).
                if (furniCurrent.isLegal(true) == false)
                {
                    furniCurrent.SetRotate(BeForeSelect_Dir);
                    furniCurrent.SetCellXZ(BeForeSelect_CellX, BeForeSelect_CellZ);
                    furniCurrent.SetPlaneColor(false);
                }
                FurnitureMoveEnd();
            }
        }

        SelectFurnitureForUI(mid);
    }

    /// <summary>
    /// Commits the current drag. If the spot is illegal, the furniture stays selected and is marked
    /// in NeedDeleteFurnitureId. If it is legal, the furniture is deselected and placed, delay
    /// lists are updated, and bought furniture is reported to the server. Furniture still on the
    /// initial cell is placed but counted as marked, so it skips that follow-up.
    /// </summary>
    public void FurnitureMoveEnd()
    {
        if (UEGlobal.GetFurnitureMan() != null && UEGlobal.GetHomeCellMan() != null)
        {
            UEHomeFurnitureNormal currentSelected = UEGlobal.GetFurnitureMan().GetFurnitureObj(CurrrentSelectFurnitureId) as UEHomeFurnitureNormal;
            if (currentSelected != null)
            {
                if (currentSelected.isLegal(true) == false)
                {
                    NeedDeleteFurnitureId = CurrrentSelectFurnitureId;

                    currentSelected.PlayPutSound(false);
                }
                else
                {
                    currentSelected.PlayPutSound(true);

                    // A piece marked earlier is unmarked once it reaches a legal spot, unless the
                    // check below marks it again.
                    if (NeedDeleteFurnitureId == CurrrentSelectFurnitureId)
                        NeedDeleteFurnitureId = -1;

                    // 退回去
                    int[] InitCell = UEGlobal.GetHomeCellMan().GetFurnitureInitCell();
                    // Furniture still on the initial cell from GetFurnitureInitCell is treated as
                    // not moved. For example, a preview left at its starting cell is marked for
                    // deletion.
                    if (currentSelected.CellX == InitCell[0] && currentSelected.CellZ == InitCell[1])
                    {
                        NeedDeleteFurnitureId = CurrrentSelectFurnitureId;
                    }

                    // Read before the selection id is cleared below, since the comparison needs
                    // the old id.
                    bool IsDeleteFurniture = NeedDeleteFurnitureId == CurrrentSelectFurnitureId;

                    CurrrentSelectFurnitureId = -1;

                    currentSelected.HideCellPlane();
                    currentSelected.OnUnSelected();

                    currentSelected.PutFurniture(true);

                    if (IsDeleteFurniture == false)
                    {
                        // check家具是否是 延时处理的类型
                        if (currentSelected.IsDelayPut() && UEGlobal.GetFurnitureMan() != null)
                            UEGlobal.GetFurnitureMan().AddInDelayPutIndexList(currentSelected.MID);

                        if (currentSelected.isDelayDelete() && UEGlobal.GetFurnitureMan() != null)
                            UEGlobal.GetFurnitureMan().AddInDelayDeleteList(currentSelected.MID);


                        // 购买的东西直接购买
                        if (currentSelected.isBuy)
                        {
                            // Sends the final direction and cell with a true flag. The same
                            // command is sent with false when bought furniture is deleted.
                            UEC2SCmd.PutFurniture(currentSelected.MID,
                                (int)currentSelected.dirType, currentSelected.CellX, currentSelected.CellZ, true, (int)currentSelected.TID);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 所选家具的位置
    /// </summary>
    /// <param name="hitpos"></param>
    private void MoveFurniture(Vector3 hitpos)
    {
        // Moves only normal furniture. Each drag step snaps it to a cell and recolours its plane
        // for legality.
        if (UEGlobal.GetFurnitureMan() != null)
        {
            UEHomeFurnitureNormal currentSelected = UEGlobal.GetFurnitureMan().GetFurnitureObj(CurrrentSelectFurnitureId) as UEHomeFurnitureNormal;
            if (currentSelected != null)
            {
                //		木挂要特殊处理
                if (currentSelected.type == UEHomeFurnitureType.MURAL)
                {
                    // Mural furniture gets its direction updated before the cell is worked out
                    // from the hit position.
                    currentSelected.SetCurrentDir();
                }

				// The furniture's own cell offsets clamp the target cell, so the footprint stays
				// within the house grid.
				int [] CellXZ =  GetHouseCellXZ(hitpos, currentSelected.GetCellOff());

                currentSelected.SetCellXZ(CellXZ[0], CellXZ[1]);

                // 如果合法变色
                if (currentSelected.isLegal(true))
                {
                    currentSelected.SetPlaneColor(true);
                }
                else
                {
                    currentSelected.SetPlaneColor(false);
                }
            }
        }
    }
}
