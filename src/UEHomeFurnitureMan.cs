/*
 * Keeps the home-house furniture of the current world in two maps keyed by id: bought items, and
 * preview items whose ids come from a counter that starts at PRIVIEW_INIT_NUM. Lookups check the
 * bought map first, then the preview map. Single-fixed types such as door, floor or wall get a
 * per-type SingleFixedDic holding the shown id and a pending replacement id; Tick makes the
 * replacement the shown item once its model has loaded, and deletes the old one. Adding an item
 * also uses up the pending delete and pullback ids on the cell manager, and reports the placement
 * to the homeland manager or the server. Two delay lists hold ids whose put or removal is sent
 * later.
 */
using UnityEngine;
using System;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using BelraVex;
public class UEHomeFurnitureMan : UEManager  {
/// <summary>
/// First id given to a preview item. GetFurnitureObj searches the bought map before the preview
/// map, so an id present in both resolves to the bought item.
/// </summary>
public const int PRIVIEW_INIT_NUM = 10000;
/// <summary>
/// Bought items, keyed by the mid in their FurnitureInitInfo; AddBuyFurniture replaces any existing
/// entry with the same mid.
/// </summary>
private Dictionary<int, UEHomeFurnitureObjBase > mBuyHomeFurnitureDic = new Dictionary<int, UEHomeFurnitureObjBase>();
/// <summary>
/// Preview items, keyed by ids from CreateTemFurnitureIndex; GetBuyAllCmdInfo turns them into buy
/// commands.
/// </summary>
private Dictionary<int, UEHomeFurnitureObjBase > mPreviewHomeFurnitureDic = new Dictionary<int, UEHomeFurnitureObjBase>();
/// <summary>
/// One slot per single-fixed furniture type, created on first use by ChangeSingleFixedFurniture and
/// emptied only in OnLeaveWorld.
/// </summary>
private Dictionary<UEHomeFurnitureType, SingleFixedDic> mSingleFixedFurnitureDic = new Dictionary<UEHomeFurnitureType, SingleFixedDic>();
public class SingleFixedDic
{
    /// <summary>
    /// Id of an item added for this type whose model has not finished loading yet, or -1 when
    /// nothing is waiting; ChangeFurnitureInTick sets it back to -1 after the swap.
    /// </summary>
    public int cacheFurnitureId;
    /// <summary>
    /// Id of the item currently shown for this type; it changes only in ChangeFurnitureInTick, once
    /// the cached item has loaded.
    /// </summary>
    public int curentShowId;
    /// <summary>
    /// Init info of the last bought item that became the shown item; ResetSingleFixedFurniture
    /// re-adds it to undo a preview.
    /// </summary>
    public FurnitureInitInfo lastUseAndHaveBuyInfo = null;
}
/// <summary>
/// Bought ids whose removal DeleteDelayFurniture sends to the server, after which the list is
/// emptied; AddBuyFurniture queues ids that report isDelayDelete.
/// </summary>
private  List< int > DelayDeleteList = new List<int>();
/// <summary>
/// Ids queued by AddBuyFurniture for items that report IsDelayPut; DelayFurniturePutOut and
/// DelayFurniturePutIn walk it, and only the latter empties it.
/// </summary>
private  List< int > DelayPutIndexList = new List<int>();
/// <summary>
/// Post-incremented per preview; OnLeaveWorld does not reset it, so ids keep rising across preview
/// sessions.
/// </summary>
private int PreviewHomeFurnitureIndex = PRIVIEW_INIT_NUM;
/// <summary>
/// Registers under the home-furniture manager id and creates a root GameObject that survives scene
/// loads; CreateFurnitureObj parents every furniture object to it.
/// </summary>
public UEHomeFurnitureMan(UEWorld world)
	: base(world)
{
    this.idManger = (int)MAN.AT_HOME_FURNITURE;
    this.ManObj = UEMonoTools.NewGameObject("HomeFurniture");
    GameObject.DontDestroyOnLoad(this.ManObj);
}

public int GetmPreviewHomeFurnitureDicNum()
{
    return mPreviewHomeFurnitureDic.Count;
}

/// <summary>
/// 离开world
/// </summary>
/// <returns></returns>
public override bool OnLeaveWorld()
{
    // The base call runs in every case; the furniture cleanup below runs only inside the home
    // house, and false is returned outside it.
    base.OnLeaveWorld();
    if (!UEGlobal.isInHomeHouseInstance())
    {
        return false;
    }

    // Passing true makes single-fixed previews be released rather than restored to their bought
    // item. A restore would re-add bought objects just before ReleaseBuyHomeFurniture clears them.
    ReleasePreviewHomeFurniture(true);
    ReleaseBuyHomeFurniture();
    mSingleFixedFurnitureDic.Clear();
    DelayPutIndexList.Clear();
    // The camera is put back to game control and reset, because the home view may have left it in
    // another mode.
    if (UEGlobal.GetCamCtrlMan() != null)
    {
        UEGlobal.GetCamCtrlMan().SetCurCamCtrl(UECameraCtrl.CTRL_TYPE.GAME, true);
        UEGlobal.GetCamCtrlMan().GetGameCamCtrl().Reset();
    }
    return true;

}

/// <summary>
/// Every selectable item in both maps is traced, with no stop at the first hit, and the result is
/// true if any item reports a hit. Items whose CanSelect is false are skipped.
/// </summary>
public override bool RayTrace(UERayTrace pTraceInfo)
{
    if (!UEGlobal.isInHomeHouseInstance())
    {
        return false;
    }
    bool isSelected = false;
    Dictionary<int, UEHomeFurnitureObjBase >.Enumerator iter1 = mBuyHomeFurnitureDic.GetEnumerator();
    while (iter1.MoveNext())
    {
        UEHomeFurnitureObjBase ohf = iter1.Current.Value;
        if (!ohf.CanSelect())
            continue;
        if (ohf.RayTrace(pTraceInfo))
        {
            isSelected = true;
        }
    }
    Dictionary<int, UEHomeFurnitureObjBase >.Enumerator iter2 = mPreviewHomeFurnitureDic.GetEnumerator();
    while (iter2.MoveNext())
    {
        UEHomeFurnitureObjBase ohf = iter2.Current.Value;
        if (!ohf.CanSelect())
            continue;
        if (ohf.RayTrace(pTraceInfo))
        {
            isSelected = true;
        }
    }
    return isSelected;
}

/// <summary>
/// Only bought items take part in brush tracing; preview items are never tested.
/// </summary>
public override bool BrushTrace(BrushTraceInfo pTraceInfo)
{
    if (!UEGlobal.isInHomeHouseInstance())
    {
        return false;
    }
    bool isSelected = false;
    Dictionary<int, UEHomeFurnitureObjBase > .Enumerator iter1 = mBuyHomeFurnitureDic.GetEnumerator();
    while (iter1.MoveNext())
    {
        UEHomeFurnitureObjBase ohf = iter1.Current.Value;
        if (ohf.BrushTrace(pTraceInfo))
        {
            isSelected = true;
        }
    }
    return isSelected;
}

/// <summary>
/// Only the touch-select-furniture message is handled; true is returned for every message, handled
/// or not.
/// </summary>
public bool ProcessMessage(UEMsg msg)
{
    switch (msg.id)
    {
        case (uint)UEDEFINE.MSG_WRD.MSG_TOUCH_SELECT_FURNITUE:
            {
                OnMsgTap(msg);
            }
            break;
    }
    return true;
}

private void OnMsgTap(UEMsg msg)
{
    // param1 and param2 carry the screen position in fixed-point form and are converted to floats
    // before the camera builds the ray.
    Vector2 ttPos = new Vector2(UEMathUtil.Fix16ToFloat(msg.param1), UEMathUtil.Fix16ToFloat(msg.param2));
    Ray ray = BelraVexRoot.UECamera.Camera.ScreenPointToRay(ttPos);
    UETraceRt tr;
    // The ray reaches 2000 units with the player and black trace masks; only a hit flagged
    // CT_NOT_FLOOR counts as furniture, and its object id is used as the furniture id.
    if (UECollision.RayTrace(ray.origin, ray.direction, 2000.0f, out tr, (UEETraceUseMask.ET_USE_MASK_PLAYER) | (UEETraceUseMask.ET_USE_MASK_BLACK)))
    {
        long objID = tr.objectID;
        uint notFloor = tr.hitEntity;
        if (notFloor == (UInt32)UECOLLISION_TYPE.CT_NOT_FLOOR)
            ClickFurniture((int)objID);
    }
}


/// <summary>
/// Searches both maps, so bought and preview items react to a click the same way; an unknown id
/// does nothing.
/// </summary>
public void ClickFurniture(int mid)
{
    UEHomeFurnitureObjBase Obj = GetFurnitureObj(mid);
    if (Obj != null)
    {
        Obj.OnClick();
    }
}

/// <summary>
/// True only when the bought map has entries and every item of the seven single-fixed types has an
/// active entity with a transform. Items whose model failed to load are skipped, other types are
/// ignored, and an empty map gives false.
/// </summary>
public bool IsBaseFurnitureEntityInit()
{
    if (mBuyHomeFurnitureDic != null && mBuyHomeFurnitureDic.Count > 0)
    {
        bool isNoInit = false;
        Dictionary<int, UEHomeFurnitureObjBase >.Enumerator iter = mBuyHomeFurnitureDic.GetEnumerator();
        while (iter.MoveNext())
        {
            UEHomeFurnitureObjBase Obj = iter.Current.Value;
            if (Obj != null && Obj.isModelLoadErr)
                continue;
            if (Obj.type == UEHomeFurnitureType.CEILING || Obj.type == UEHomeFurnitureType.DOOR || Obj.type == UEHomeFurnitureType.DROPLIGHT ||
                Obj.type == UEHomeFurnitureType.FIREPLACE || Obj.type == UEHomeFurnitureType.FLOOR || Obj.type == UEHomeFurnitureType.WALL ||
                Obj.type == UEHomeFurnitureType.WINDOW)
            {
                if (Obj.GetActiveEntity() == null || Obj.GetActiveEntity().transform == null)
                {
                    isNoInit = true;
                }
            }
        }
        return (isNoInit == false);
    }
    return false;
}

/// <summary>
/// Like IsBaseFurnitureEntityInit, but every bought item must have its entity; null entries and
/// failed loads are skipped, and an empty map again gives false.
/// </summary>
public bool IsAllFurnitureEntityInit()
{
    if (mBuyHomeFurnitureDic != null && mBuyHomeFurnitureDic.Count > 0)
    {
        Dictionary<int, UEHomeFurnitureObjBase >.Enumerator iter = mBuyHomeFurnitureDic.GetEnumerator();
        while (iter.MoveNext())
        {
            UEHomeFurnitureObjBase Obj = iter.Current.Value;
            if (Obj == null || Obj.isModelLoadErr)
                continue;
            if (Obj.GetActiveEntity() == null || Obj.GetActiveEntity().transform == null)
            {
                return false;
            }
        }
        return true;
    }
    return false;
}

/// <summary>
/// Bought items take precedence; null is returned when neither map holds the id.
/// </summary>
public UEHomeFurnitureObjBase GetFurnitureObj(int index)
{
    UEHomeFurnitureObjBase ret = GetHaveBuyFurniture(index);
    if (ret != null)
    {
        return ret;
    }
    ret = GetPreviewFurniture(index);
    if (ret != null)
    {
        return ret;
    }
    return null;
}

UEHomeFurnitureObjBase GetHaveBuyFurniture(int index)
{
    UEHomeFurnitureObjBase ret;
    if (mBuyHomeFurnitureDic != null && mBuyHomeFurnitureDic.TryGetValue(index, out ret))
    {
        return ret;
    }
    return null;
}

UEHomeFurnitureObjBase GetPreviewFurniture(int index)
{
    UEHomeFurnitureObjBase ret;
    if (mPreviewHomeFurnitureDic != null && mPreviewHomeFurnitureDic.TryGetValue(index, out ret))
    {
        return ret;
    }
    return null;
}

/// <summary>
/// Removes the id from both maps. For a bought item, the homeland manager is first told it is no
/// longer put, and the object is then released. An id found in neither map does nothing, which the
/// single-fixed code relies on when it passes -1.
/// </summary>
public void DeleteFurnitureByIndex(int index)
{
    UEHomeFurnitureObjBase ret;
    if (mBuyHomeFurnitureDic!=null && mBuyHomeFurnitureDic.TryGetValue(index, out ret))
    {
        UEHomeLandMan homeland = UEGlobal.GetHomelandMan();
        if (homeland != null)
        {
            homeland.PutFurnitureData(index, false);
        }
        ret.Release();
        mBuyHomeFurnitureDic.Remove(index);
    }

    if (mPreviewHomeFurnitureDic != null && mPreviewHomeFurnitureDic.TryGetValue(index, out ret))
    {
        ret.Release();
        mPreviewHomeFurnitureDic.Remove(index);
    }
}

//初始化的时候设置位置专用
public void SetFurniturePos(FurnitureInitInfo info)
{
    // Only bought normal items are moved. The item is lifted from its old cells before the cell
    // coordinates change and put back afterwards, so its put state follows the new cells;
    // selection is cleared first.
    UEHomeFurnitureObjBase ret;
    if (mBuyHomeFurnitureDic != null && mBuyHomeFurnitureDic.TryGetValue(info.mid, out ret))
    {
        UEHomeFurnitureNormal noSingleFixedObj = ret as UEHomeFurnitureNormal;
        if (noSingleFixedObj != null)
        {
            noSingleFixedObj.isSelected = false;
            noSingleFixedObj.PutFurniture(false);
            noSingleFixedObj.SetCellXZ(info.cellX, info.cellZ);
            noSingleFixedObj.PutFurniture(true);
        }
    }
}

#region single fixed furniture logic
//单例物品判断
public bool isSingleFixedFurniture(uint Tid)
{
    // The type comes from the furniture config found by Tid; a Tid with no config gives false.
    DATA_TYPE dataType;
    FURNITURE_CONFIG config = UEGlobal.GetDataMan().GetData(Tid, ID_SPACE.ID_SPACE_CONFIG, out dataType) as FURNITURE_CONFIG;
    if (config != null)
    {
        UEHomeFurnitureType furnitureType = (UEHomeFurnitureType)config.furniture_type;
        if (GetLogicType(furnitureType) == FurnitureLogicType.SingleFixed)
        {
            return true;
        }
    }
    return false;
}

//判断是否为在使用和购买的物品里面
public bool isCurrentUsingSingleFixed(uint Tid)
{
    // True when Tid matches either the shown item or the pending cached item of its single-fixed
    // type, so a replacement that is still loading already counts as in use.
    DATA_TYPE dataType;
    FURNITURE_CONFIG config = UEGlobal.GetDataMan().GetData(Tid, ID_SPACE.ID_SPACE_CONFIG, out dataType) as FURNITURE_CONFIG;
    if (config != null)
    {
        UEHomeFurnitureType furnitureType = (UEHomeFurnitureType)config.furniture_type;
        if (GetLogicType(furnitureType) == FurnitureLogicType.SingleFixed)
        {
            if (mSingleFixedFurnitureDic != null && mSingleFixedFurnitureDic.ContainsKey(furnitureType) && mSingleFixedFurnitureDic[furnitureType] != null)
            {
                UEHomeFurnitureSingleFixed OhfNormal = GetFurnitureObj(mSingleFixedFurnitureDic[furnitureType].curentShowId) as UEHomeFurnitureSingleFixed;
                if (OhfNormal != null && OhfNormal.TID == Tid)
                {
                    return true;
                }
                OhfNormal = GetFurnitureObj(mSingleFixedFurnitureDic[furnitureType].cacheFurnitureId) as UEHomeFurnitureSingleFixed;
                if (OhfNormal != null && OhfNormal.TID == Tid)
                {
                    return true;
                }
            }
        }
    }
    return false;
}

#endregion

/// <summary>
/// 添加预览实体
/// </summary>
/// <param name="info"></param>
/// <returns></returns>
public int AddPreviewFurniture(FurnitureInitInfo info)
{
    // Returns 0 when the cell manager is missing or info is null. Otherwise a fresh id is written
    // into info.mid and returned even if creation fails, in which case nothing is stored under it.
    if (UEGlobal.GetHomeCellMan() == null || info == null)
        return 0;
    info.mid = CreateTemFurnitureIndex();
    UEHomeFurnitureObjBase obj = CreateFurnitureObj(info);
    if (obj != null)
    {
        obj.isBuy = false;
        mPreviewHomeFurnitureDic.Add(info.mid, obj);

        // Uses up the cell manager's pending preview deletion and resets it to -1, so it is
        // applied only once.
        UEGlobal.GetHomeCellMan().DeleteFuriniture(UEGlobal.GetHomeCellMan().NeedDeleteFurnitureId);          //尝试删除需要删除的预览装饰物
        UEGlobal.GetHomeCellMan().NeedDeleteFurnitureId = -1;

        // The pulled-back item is deleted only if it is a normal item whose position is now
        // illegal; the pullback id is cleared either way.
        UEHomeFurnitureNormal noSingleFixedObj = GetFurnitureObj(UEGlobal.GetHomeCellMan().PullbackFurniture) as UEHomeFurnitureNormal;
        if (noSingleFixedObj != null && !noSingleFixedObj.isLegal(true))
        {
            UEGlobal.GetHomeCellMan().DeleteFuriniture(UEGlobal.GetHomeCellMan().PullbackFurniture);  //尝试删除需要删除的已购买装饰物
        }
        UEGlobal.GetHomeCellMan().PullbackFurniture = -1;

        // A single-fixed preview becomes the pending item for its type; the shown item is swapped
        // later in Tick.
        UEHomeFurnitureSingleFixed singleFixedObj = obj as UEHomeFurnitureSingleFixed;
        if (singleFixedObj != null)
        {
            ChangeSingleFixedFurniture(singleFixedObj);
        }
    }
    return info.mid;
}

/// <summary>
/// 添加已购买的实体
/// </summary>
/// <param name="info"></param>
public void AddBuyFurniture(FurnitureInitInfo info,bool DeleteIllegal = false)
{
    // Nothing is added when the cell manager, the homeland manager or the data manager is missing,
    // or when info.tid has no furniture config.
    if (UEGlobal.GetHomeCellMan() == null || UEGlobal.GetHomelandMan() == null)
        return;
    DATA_TYPE dataType;
    DataMan dataMan = UEGlobal.GetDataMan();
    if (dataMan == null)
        return;
    FURNITURE_CONFIG config = dataMan.GetData(info.tid, ID_SPACE.ID_SPACE_CONFIG, out dataType) as FURNITURE_CONFIG;
    if (config != null)
    {
        UEHomeFurnitureType furnitureType = (UEHomeFurnitureType)config.furniture_type;
        // Re-adding the item already shown for a single-fixed type creates nothing and only drops
        // a pending replacement. Example: shown id 5 and cached preview 10003; re-adding mid 5
        // deletes 10003 and sets the cache to -1.
        if (GetLogicType(furnitureType) == FurnitureLogicType.SingleFixed && mSingleFixedFurnitureDic != null &&
            mSingleFixedFurnitureDic.ContainsKey(furnitureType) && mSingleFixedFurnitureDic[furnitureType] != null && mSingleFixedFurnitureDic[furnitureType].curentShowId == info.mid)
        {
            int cacheId = mSingleFixedFurnitureDic[furnitureType].cacheFurnitureId;
            if (cacheId != info.mid)
            {
                DeleteFurnitureByIndex(cacheId);
                mSingleFixedFurnitureDic[furnitureType].cacheFurnitureId = -1;
            }
            return;
        }
        UEHomeFurnitureObjBase obj = CreateFurnitureObj(info);
        if (obj != null)
        {
           
            obj.isBuy = true;
            // An existing entry with the same mid is released before being replaced, so two
            // objects never live under one key.
            if (mBuyHomeFurnitureDic.ContainsKey(info.mid))
            {
                mBuyHomeFurnitureDic[info.mid].Release();
                mBuyHomeFurnitureDic[info.mid] = obj;
            }
            else
            {
                mBuyHomeFurnitureDic.Add(info.mid, obj);
            }

            UEGlobal.GetHomeCellMan().DeleteFuriniture(UEGlobal.GetHomeCellMan().NeedDeleteFurnitureId);       //尝试删除需要删除的预览装饰物
            UEGlobal.GetHomeCellMan().NeedDeleteFurnitureId = -1;

            UEHomeFurnitureNormal noSingleFixedObj = GetFurnitureObj(UEGlobal.GetHomeCellMan().PullbackFurniture) as UEHomeFurnitureNormal;
            if (noSingleFixedObj != null && !noSingleFixedObj.isLegal(true))
            {
                UEGlobal.GetHomeCellMan().DeleteFuriniture(UEGlobal.GetHomeCellMan().PullbackFurniture);  //尝试删除需要删除的已购买装饰物
            }
            UEGlobal.GetHomeCellMan().PullbackFurniture = -1;

            // The homeland manager is marked as holding this id before the legality check, which
            // may unmark it again.
            UEGlobal.GetHomelandMan().PutFurnitureData(info.mid, true);

            UEHomeFurnitureNormal noSingleObj = obj as UEHomeFurnitureNormal;
            if (noSingleObj != null)
            {             
                bool bNeedCancelFurniture = false;
                // With DeleteIllegal set, a normal item on an illegal position is unmarked, a
                // server command removes it at cell 0,0, and an error notice names the item. The
                // object stays in the bought map.
                if(DeleteIllegal && !noSingleObj.isLegal(true))
                {
                    bNeedCancelFurniture = true;
                }                  
                if (bNeedCancelFurniture)
                {
                    UEGlobal.GetHomelandMan().PutFurnitureData(info.mid, false);
                    UEC2SCmd.PutFurniture(obj.MID, 0, 0, 0, false, (int)obj.TID);//取消放置物品
                    UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("HOME_DECORATION_PUT_ERR_POISITION"), config.name), DlgTipMan.MessageType.ERROR, false);
                }
                else
                {
                    ((UEHomeFurnitureNormal)obj).PutFurniture(true);
                    // Once the item is put, its id is queued on the furniture manager from
                    // UEGlobal for a delayed put or delete when the item asks for one.
                    if (((UEHomeFurnitureNormal)obj).IsDelayPut() && UEGlobal.GetFurnitureMan() != null)
                    {
                        UEGlobal.GetFurnitureMan().AddInDelayPutIndexList(obj.MID);
                    }
					
                    if (((UEHomeFurnitureNormal)obj).isDelayDelete() && UEGlobal.GetFurnitureMan() != null)
                    {
                        UEGlobal.GetFurnitureMan().AddInDelayDeleteList(obj.MID);
                    }
                }
            }

            // As with previews, a bought single-fixed item becomes its type's pending item; the
            // swap happens in Tick.
            UEHomeFurnitureSingleFixed singleFixedObj = obj as UEHomeFurnitureSingleFixed;
            if (singleFixedObj != null)
            {
                ChangeSingleFixedFurniture(singleFixedObj);
            }
        }
    }
}

/// <summary>
/// Returns the shown item, not the pending one, or null when the type has no slot.
/// </summary>
public UEHomeFurnitureSingleFixed GetSingleFixedFurnitureByType(UEHomeFurnitureType type)
{
    if (mSingleFixedFurnitureDic.ContainsKey(type) && mSingleFixedFurnitureDic[type] != null)
        return GetFurnitureObj(mSingleFixedFurnitureDic[type].curentShowId) as UEHomeFurnitureSingleFixed;
    return null;
}

/// <summary>
/// Re-adds the last bought item of the type without the illegal-position check; the method returns
/// null in every case.
/// </summary>
public UEHomeFurnitureSingleFixed ResetSingleFixedFurniture(UEHomeFurnitureType type)
{
    if (mSingleFixedFurnitureDic.ContainsKey(type) && mSingleFixedFurnitureDic[type].lastUseAndHaveBuyInfo != null)
    {
        AddBuyFurniture(mSingleFixedFurnitureDic[type].lastUseAndHaveBuyInfo, false);
    }
    return null;
}

//刷新
private void ChangeSingleFixedFurniture(UEHomeFurnitureSingleFixed Obj)
{
    // Creates the type's slot with both ids at -1 on first use. A different pending item is
    // deleted before the new one takes its place, so only the latest remains: with 10000 pending,
    // adding 10001 deletes 10000 and caches 10001.
    if (Obj != null)
    {
        SingleFixedDic temDic;
        if (!mSingleFixedFurnitureDic.TryGetValue(Obj.type, out temDic))
        {
            temDic = new SingleFixedDic();
            temDic.cacheFurnitureId = -1;
            temDic.curentShowId = -1;
            temDic.lastUseAndHaveBuyInfo = null;
            mSingleFixedFurnitureDic.Add(Obj.type, temDic);
        }
        int cacheId = mSingleFixedFurnitureDic[Obj.type].cacheFurnitureId;
        if (cacheId != Obj.MID)
        {
            DeleteFurnitureByIndex(cacheId);
            mSingleFixedFurnitureDic[Obj.type].cacheFurnitureId = Obj.MID;
        }
    }
}

//刷新
private void ChangeFurnitureInTick()
{
    // Only fields of slot objects are changed during enumeration, never the dictionary itself, so
    // the enumerator stays valid. DeleteFurnitureByIndex touches only the two furniture maps.
    Dictionary<UEHomeFurnitureType, SingleFixedDic >.Enumerator iter = mSingleFixedFurnitureDic.GetEnumerator();
    while (iter.MoveNext())
    {
        int cacheId = iter.Current.Value.cacheFurnitureId;
        UEHomeFurnitureSingleFixed Obj = GetFurnitureObj(cacheId) as UEHomeFurnitureSingleFixed;
        // A swap happens only when the pending item's model is inited, has an active entity and
        // has fully loaded, so the old item stays visible until then.
        if (Obj != null && Obj.mModelInited && Obj.GetActiveEntity() != null && Obj.mModelLoadAll && mSingleFixedFurnitureDic!=null && mSingleFixedFurnitureDic[Obj.type]!=null)
        {
            // Only a bought item is recorded as the one to restore, so a cancelled preview goes
            // back to the last bought look.
            if (Obj.isBuy)
            {
                mSingleFixedFurnitureDic[Obj.type].lastUseAndHaveBuyInfo = Obj.GetFurnitureInitInfo();
            }

            int changeId = mSingleFixedFurnitureDic[Obj.type].curentShowId;
            // The old shown item is deleted unless it is the same id, then the pending item
            // becomes the shown one and the cache is cleared.
            if (cacheId != changeId)
            {
                DeleteFurnitureByIndex(changeId);
            }
            mSingleFixedFurnitureDic[Obj.type].cacheFurnitureId = -1;
            mSingleFixedFurnitureDic[Obj.type].curentShowId = Obj.MID;
        }
    }
}

/// <summary>
/// Removals and resets are collected and applied after enumeration, because the map cannot change
/// while it is being enumerated.
/// </summary>
public void ReleasePreviewHomeFurniture(bool leaveWorld = false)
{
    List<int> removeDicLst = new List<int>();
    List<UEHomeFurnitureType> resetTypeLst = new List<UEHomeFurnitureType>();
    Dictionary<int, UEHomeFurnitureObjBase >.Enumerator iter = mPreviewHomeFurnitureDic.GetEnumerator();
    while (iter.MoveNext())
    {
        bool isSignFurniture = false;
        UEHomeFurnitureType typeNeedReset = UEHomeFurnitureType.ERROR;
        // On a normal cancel, single-fixed previews are kept in the dictionary and their slot is
        // restored to the bought item; the tick step then deletes the preview once the restored
        // model loads. A slot with no bought item has nothing to restore, so its preview is
        // released like the others.
        if (!leaveWorld)
        {
            UEHomeFurnitureSingleFixed singleFixed = iter.Current.Value as UEHomeFurnitureSingleFixed;
            if (singleFixed != null && mSingleFixedFurnitureDic.ContainsKey(singleFixed.type) &&
                mSingleFixedFurnitureDic[singleFixed.type].lastUseAndHaveBuyInfo != null)
            {
                isSignFurniture = true;
                typeNeedReset = singleFixed.type;
            }
        }

        if (isSignFurniture)
        {
            resetTypeLst.Add(typeNeedReset);
        }
        else
        {
            iter.Current.Value.Release();
            removeDicLst.Add(iter.Current.Value.MID);
        }
    }
    // Removes the released previews from the map now that enumeration is over.
    for (int i = 0; i < removeDicLst.Count; i++)
    {
        mPreviewHomeFurnitureDic.Remove(removeDicLst[i]);
    }
    // Resets run last because AddBuyFurniture can delete the pending preview from
    // mPreviewHomeFurnitureDic.
    for (int i = 0; i < resetTypeLst.Count; i++)
    {
        ResetSingleFixedFurniture(resetTypeLst[i]);
    }
}

/// <summary>
/// Every bought object is released before the map is emptied; the homeland data is not updated
/// here.
/// </summary>
public void ReleaseBuyHomeFurniture()
{
    Dictionary<int, UEHomeFurnitureObjBase >.Enumerator iter = mBuyHomeFurnitureDic.GetEnumerator();
    while (iter.MoveNext())
    {
        iter.Current.Value.Release();
    }
    mBuyHomeFurnitureDic.Clear();
}

/// <summary>
/// Post-increment, so the first preview gets 10000 and the next 10001.
/// </summary>
int CreateTemFurnitureIndex()
{
    return PreviewHomeFurnitureIndex++;
}

/// <summary>
/// Returns null when the data manager or info is missing, the tid has no config, the type maps to
/// no logic class, or Init fails. The parent and BornStamp are set before Init.
/// </summary>
public UEHomeFurnitureObjBase CreateFurnitureObj(FurnitureInitInfo info)
{
    UEHomeFurnitureObjBase obj = null;
    if (UEGlobal.GetDataMan() != null && info != null)
    {
        DataMan dataMan = UEGlobal.GetDataMan();
        DATA_TYPE dataType;
        FURNITURE_CONFIG config = dataMan.GetData(info.tid, ID_SPACE.ID_SPACE_CONFIG, out dataType) as FURNITURE_CONFIG;
        if (config != null)
        {
            UEHomeFurnitureType furnitureType = (UEHomeFurnitureType)config.furniture_type;

            //根据类型区分逻辑
            switch (UEHomeFurnitureMan.GetLogicType(furnitureType))
            {
                case FurnitureLogicType.Normal:
                    obj = new UEHomeFurnitureNormal(this);
                    break;
                case FurnitureLogicType.SingleFixed:
                    obj = new UEHomeFurnitureSingleFixed(this);
                    break;
                default:
                    UELogMan.LogError("Wrong UEHomeFurnitureObj type: " + (UEHomeFurnitureType)config.furniture_type);
                    break;
            }
            if (obj == null)
            {
                return null;
            }

            obj.SetParent(this.ManObj.transform);
            obj.BornStamp = this.masterWorld.GetBornStamp();
            if (!obj.Init(info))
            {
                UELogMan.LogError("UEHomeFurnitureMan::CreateFurnitureObj Error!");
                return null;
            }
        }
    }
    return obj;
}

/// <summary>
/// Does nothing outside the home house. Bought and then preview items tick before the single-fixed
/// swap, so models that finished loading this frame can swap now.
/// </summary>
public override void Tick(uint deltime)
{
    if (!UEGlobal.isInHomeHouseInstance())
    {
        return;
    }
    Dictionary<int, UEHomeFurnitureObjBase >.Enumerator iter1 = mBuyHomeFurnitureDic.GetEnumerator();
    while (iter1.MoveNext())
    {
        if (iter1.Current.Value != null)
        {
            iter1.Current.Value.Tick(deltime);
        }
    }
    Dictionary<int, UEHomeFurnitureObjBase >.Enumerator iter2 = mPreviewHomeFurnitureDic.GetEnumerator();
    while (iter2.MoveNext())
    {
        if (iter2.Current.Value != null)
        {
            iter2.Current.Value.Tick(deltime);
        }
    }

    ChangeFurnitureInTick();
    base.Tick(deltime);
}


/// <summary>
/// Each listed type maps to a logic class; any other type gives Error, which CreateFurnitureObj
/// logs and rejects.
/// </summary>
public static FurnitureLogicType GetLogicType(UEHomeFurnitureType type)
{
    switch (type)
    {
        //普通物品
        case UEHomeFurnitureType.NORMAL:
        case UEHomeFurnitureType.MURAL:         //墙饰
        case UEHomeFurnitureType.CARPET:        //地毯
            return FurnitureLogicType.Normal;
        //单例物品
        case UEHomeFurnitureType.DROPLIGHT:     //吊灯
        case UEHomeFurnitureType.FIREPLACE:     //壁炉
        case UEHomeFurnitureType.WALL:          //外墙
        case UEHomeFurnitureType.CEILING:       //天花板
        case UEHomeFurnitureType.FLOOR:         //地板
        case UEHomeFurnitureType.WINDOW:        //窗户
        case UEHomeFurnitureType.DOOR:          //门户
            return FurnitureLogicType.SingleFixed;

        default:
            return FurnitureLogicType.Error;
    }
}

/// <summary>
/// Builds a status-1 buy command for each preview whose config buy_type is 0, 1 or 2. Normal items
/// are included only if CanOneKeyBuy, with cell, direction and preview id, and their ids go into
/// preivewLst. Single-fixed items send only the tid and are not listed.
/// </summary>
public List<UEGSC2SBuyFurniture.BuyInfo> GetBuyAllCmdInfo(out List<int> preivewLst)
{
    preivewLst = new List<int>();
    List<UEGSC2SBuyFurniture.BuyInfo> mCmdInfolst = new List<UEGSC2SBuyFurniture.BuyInfo>();
    Dictionary<int, UEHomeFurnitureObjBase >.Enumerator iter = mPreviewHomeFurnitureDic.GetEnumerator();
    while (iter.MoveNext())
    {
        UEHomeFurnitureObjBase Obj = iter.Current.Value;
        if (Obj == null)
            continue;
        FURNITURE_CONFIG config = Obj.mFurnitureConfig;
        if (config == null)
            continue;
        if (!(config.buy_type == 0 || config.buy_type == 1 || config.buy_type == 2))
            continue;

        UEGSC2SBuyFurniture.BuyInfo CmdInfo = new UEGSC2SBuyFurniture.BuyInfo();
        CmdInfo.statu = 1;
        CmdInfo.tid = (int)Obj.TID;
        UEHomeFurnitureNormal OhfNormal = Obj as UEHomeFurnitureNormal;
        if (OhfNormal != null)
        {
            if (OhfNormal.CanOneKeyBuy())
            {
                CmdInfo.cellX = OhfNormal.CellX;
                CmdInfo.cellZ = OhfNormal.CellZ;
                CmdInfo.dir = (int)OhfNormal.dirType;
                CmdInfo.previewId = OhfNormal.MID;
                preivewLst.Add(OhfNormal.MID);
                mCmdInfolst.Add(CmdInfo);
            }
        }
        else
        {
            mCmdInfolst.Add(CmdInfo);
        }
    }
    return mCmdInfolst;
}

/// <summary>
/// Returns a new list of preview ids, so callers may change the map while using it.
/// </summary>
public List<int> GetPreviewHomeFurnitureList()
{
    if (mPreviewHomeFurnitureDic != null && mPreviewHomeFurnitureDic.Keys != null)
    {
        return mPreviewHomeFurnitureDic.Keys.ToList();
    }
    return null;
}

//延时放置实体
public void DelayFurniturePutOutByList(List < int > DelayList)
{
    for (var i = 0; i < DelayList.Count; i++)
    {
        UEHomeFurnitureNormal noSingleObj = GetFurnitureObj(DelayList[i]) as UEHomeFurnitureNormal;
        if (noSingleObj != null)
        {
            noSingleObj.PutFurniture(false);
        }
    }
}

//延时放置实体
public void DelayFurniturePutInByList(List<int> DelayList)
{
    for (var i = 0; i < DelayList.Count; i++)
    {
        UEHomeFurnitureNormal noSingleObj = GetFurnitureObj(DelayList[i]) as UEHomeFurnitureNormal;
        if (noSingleObj != null)
        {
            if (noSingleObj.isBuy)
            {
                UEC2SCmd.PutFurniture(noSingleObj.MID, (int)noSingleObj.dirType, noSingleObj.CellX, noSingleObj.CellZ, true, (int)noSingleObj.TID);
            }
            else
            {
                noSingleObj.PutFurniture(true);
            }
        }
    }
}

public void AddInDelayPutIndexList(int id)
{
    DelayPutIndexList.Add(id);
}

//延时放置实体
public void DelayFurniturePutOut()
{
    for (var i = 0; i < DelayPutIndexList.Count; i++)
    {
        UEHomeFurnitureNormal noSingleObj = GetFurnitureObj(DelayPutIndexList[i]) as UEHomeFurnitureNormal;
        if (noSingleObj != null)
        {
            noSingleObj.PutFurniture(false);
        }
    }
}

//延时放置实体
public void DelayFurniturePutIn()
{
    for (var i = 0; i < DelayPutIndexList.Count; i++)
    {
        UEHomeFurnitureNormal noSingleObj = GetFurnitureObj(DelayPutIndexList[i]) as UEHomeFurnitureNormal;
        if (noSingleObj != null)
        {
            if (noSingleObj.isBuy)
            {
                UEC2SCmd.PutFurniture(noSingleObj.MID, (int)noSingleObj.dirType, noSingleObj.CellX, noSingleObj.CellZ, true, (int)noSingleObj.TID);
            }
            else
            {
                noSingleObj.PutFurniture(true);
            }
        }
    }
    DelayPutIndexList.Clear(); 
}

public void AddInDelayDeleteList(int id)
{
    DelayDeleteList.Add(id);
}

public void RemoveInDelayDeleteList(int id)
{
    DelayDeleteList.Remove(id);
}

//删除等待加载成功的物体
public void DeleteDelayFurniture()
{
    for (var i = 0; i < DelayDeleteList.Count; i++)
    {
        UEHomeFurnitureNormal noSingleObj = GetFurnitureObj(DelayDeleteList[i]) as UEHomeFurnitureNormal;
        if (noSingleObj != null && noSingleObj.isBuy)
            UEC2SCmd.PutFurniture(noSingleObj.MID, (int)noSingleObj.dirType, noSingleObj.CellX, noSingleObj.CellZ, false, (int)noSingleObj.TID);
    }
    DelayDeleteList.Clear();
}

//获取购买物品的TID
public List<uint> GetHaveBuyFurnitureTid()
{
    List<uint> mFurnitureTids = new List<uint>();
    Dictionary<int, UEHomeFurnitureObjBase >.Enumerator iter = mBuyHomeFurnitureDic.GetEnumerator();
    while (iter.MoveNext())
    {
        if (iter.Current.Value != null)
        {
            if (iter.Current.Value.mFurnitureConfig != null)
            {
                mFurnitureTids.Add(iter.Current.Value.TID);
            }
        }
    }
    return mFurnitureTids;
}

//调试碰撞盒
public void DebugRender(bool bdebug)
{
    Dictionary<int, UEHomeFurnitureObjBase >.Enumerator iter = mBuyHomeFurnitureDic.GetEnumerator();
    while (iter.MoveNext())
    {
        if (iter.Current.Value != null)
        {
            iter.Current.Value.DebugRender(bdebug);
        }
    }

    iter = mPreviewHomeFurnitureDic.GetEnumerator();
    while (iter.MoveNext())
    {
        if (iter.Current.Value != null)
        {
            iter.Current.Value.DebugRender(bdebug);
        }
    }
}

//重置不合法位置的物体
public void ResetIllLegalFurniture()
{
    UEHomeCellMan homecellman = UEGlobal.GetHomeCellMan();
    if (homecellman != null)
    {
        Dictionary<int, UEHomeFurnitureObjBase >.Enumerator iter = mBuyHomeFurnitureDic.GetEnumerator();
        while (iter.MoveNext())
        {
            if (iter.Current.Value != null)
            {
                UEHomeFurnitureNormal OhfNormal = iter.Current.Value as UEHomeFurnitureNormal;
                if (OhfNormal != null && !OhfNormal.isLegal(true))
                {
                    UEC2SCmd.PutFurniture(OhfNormal.MID, 0, 0, 0, false, (int)OhfNormal.TID);//删除放置物品
                }
            }
        }
    }
}
}
