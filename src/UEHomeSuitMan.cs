/*
 * Tracks, for each furniture suit listed in the UI data registry, which of its member furniture
 * ids the player owns, and turns that into per-suit livability entries. ResetSetSuitList, called
 * by Init, rebuilds allSuits from the suit configs with every member flagged false.
 * SetSuitListWithAllFurnitureInUse clears the flags and then sets true for every furniture id in
 * the furniture manager's bought list. The lookups read only those flags, so they are as current
 * as the last call to that method.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using SvrSS2C;
using UnityEngine;

public class UEHomeSuitMan
{
    /// <summary>
    /// Display row for one suit. Tid and the counts stay 0 when the suit config or data manager is
    /// missing.
    /// </summary>
    public class HomeSuitShowInfo
    {
        public uint Tid = 0;
        public string SuitName;
        public int currentUsingCount = 0;
        public int AllCount = 0;
        public int livableNum = 0;
    }

    /// <summary>
    /// Suit tid, then member furniture id, then whether the player owns that piece.
    /// </summary>
    private Dictionary<uint, Dictionary<uint, bool>> allSuits = new Dictionary<uint, Dictionary<uint, bool>>();
    public UEHomeSuitMan()
    {
    }

    public bool Init()
    {
        ResetSetSuitList();
        return true;
    }

    public void Tick(uint delTime)
    {

    }

    /// <summary>
    /// 重置家具套件列表
    /// </summary>
    public void ResetSetSuitList()
    {
        // A null registry returns before Clear, so the previous contents are kept.
        List<UIDataHomeFurnitureSuit> suitDataRegister = UIDataUtil.GetLstHomeFurnitureSuit();
        if (suitDataRegister == null)
        {
            return;
        }
        allSuits.Clear();
        for (int i = 0; i < suitDataRegister.Count; i++)
        {
            uint suitTid = suitDataRegister[i].suitTid;
            FURNITURE_SUITE_CONFIG suit = UEDataUtil.GetHomeFurnitureSuitConfig(suitTid);
            if (suit != null)
            {
                // Ids of 0 or below are skipped. Furniture ids within one suit, and suit tids in
                // the registry, must be distinct, since Dictionary.Add throws on a repeated key.
                Dictionary<uint, bool> furnitureList = new Dictionary<uint, bool>();
                for (int j = 0; j < suit.furniture_id.Length; j++)
                {
                    if (suit.furniture_id[j] > 0)
                    {
                        //默认全部其中装饰物都为未使用状态
                        furnitureList.Add(suit.furniture_id[j], false);
                    }
                }
                allSuits.Add(suitTid, furnitureList);
            }

        }
    }

    /// <summary>
    /// 把所有家具设置成未引用状态
    /// </summary>
    public void SetAllFurnitureNotInUse()
    {
        if (allSuits == null)
        {
            return;
        }
        // Only flips values that already exist, so suits or pieces added to the config after the
        // last reset are not created here.
        List<UIDataHomeFurnitureSuit> suitDataRegister = UIDataUtil.GetLstHomeFurnitureSuit();
        if (suitDataRegister == null)
        {
            return;
        }
        //重置都为false
        for (int i = 0; i < suitDataRegister.Count; i++)
        {
            uint suitTid = suitDataRegister[i].suitTid;
            if (allSuits.ContainsKey(suitTid) && allSuits[suitTid] != null)
            {
                FURNITURE_SUITE_CONFIG suit = UEDataUtil.GetHomeFurnitureSuitConfig(suitTid);
                if (suit != null)
                {
                    for (int j = 0; j < suit.furniture_id.Length; j++)
                    {
                        if (suit.furniture_id[j] > 0)
                        {
                            //默认全部其中装饰物都为未使用状态
                            if (allSuits[suitTid].ContainsKey(suit.furniture_id[j]))
                            {
                                allSuits[suitTid][suit.furniture_id[j]] = false;
                            }

                        }
                    }
                }
            }
        }
    }

    
    /// <summary>
    /// 给家具套件列表设置使用标记
    /// </summary>
    public void SetSuitListWithAllFurnitureInUse()
    {
        // Clearing first makes a piece that is no longer in the bought list lose its flag instead
        // of keeping a stale true.
        SetAllFurnitureNotInUse();

        UEHomeFurnitureMan mUEHomeFurnitureMan = UEGlobal.GetFurnitureMan();
        if (mUEHomeFurnitureMan != null)
        {
            List<uint> allBuyFurniture = mUEHomeFurnitureMan.GetHaveBuyFurnitureTid();
            //再重新设定true
            for (int i = 0; i < allBuyFurniture.Count; i++)
            {
                // A furniture id shared by several suits is flagged in each of them. The writes go
                // to the inner dictionaries only, so enumerating allSuits stays valid.
                var it = allSuits.GetEnumerator();
                while (it.MoveNext())
                {
                    Dictionary<uint, bool> furnitureList = it.Current.Value;
                    if (furnitureList != null && furnitureList.ContainsKey(allBuyFurniture[i]))
                    {
                        furnitureList[allBuyFurniture[i]] = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 根据家具Id获取其所属且已使用的套装Id
    /// </summary>
    public uint GetSuitTidByFurnitureId(uint FurnitureId)
    {
        // Returns the first suit, in dictionary order, that has this piece flagged as owned. The
        // result is 0 when none does, so 0 means no owned suit.
        var it = allSuits.GetEnumerator();
        while (it.MoveNext())
        {
            Dictionary<uint, bool> furnitureList = it.Current.Value;
            if (furnitureList != null && furnitureList.ContainsKey(FurnitureId))
            {
                if (furnitureList[FurnitureId])
                {
                    return it.Current.Key;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// 根据家具Id获取它属于那个套装的名称
    /// </summary>
    public string GetSuitStyleNameByFurnitureId(uint FurnitureId)
    {
        string SuitName = string.Empty;
        uint suitTid = GetSuitTidByFurnitureId(FurnitureId);
        // With tid 0 from the lookup above, the name stays empty unless the config call returns a
        // suit. This reads suite_name, while GetSuitInfoBySuitId reads style_name.
        FURNITURE_SUITE_CONFIG suit = UEDataUtil.GetHomeFurnitureSuitConfig(suitTid);
        if (suit != null && UEGlobal.GetDataMan() != null)
        {
            SuitName = UEGlobal.GetDataMan().GetTextByID((uint)suit.suite_name);
        }

        return SuitName;

    }

    /// <summary>
    /// The bonus comes from the count of owned pieces. For example, 3 of 5 pieces flagged gives
    /// currentUsingCount 3, AllCount 5 and livableNum = addon_livable[2]; no flagged piece leaves
    /// livableNum at 0.
    /// </summary>
    private HomeSuitShowInfo GetSuitInfoBySuitId(uint suitTid)
    {
        HomeSuitShowInfo mHomeSuitShowInfo = new HomeSuitShowInfo();
        FURNITURE_SUITE_CONFIG suit = UEDataUtil.GetHomeFurnitureSuitConfig(suitTid);
        if (UEGlobal.GetDataMan() == null || suit == null)
        {
            return mHomeSuitShowInfo;
        }
        mHomeSuitShowInfo.Tid = suitTid;
        mHomeSuitShowInfo.SuitName = UEGlobal.GetDataMan().GetTextByID((uint)suit.style_name);
        if (allSuits.ContainsKey(suitTid))
        {
            Dictionary<uint, bool> allSuitFurniture = allSuits[suitTid];
            
            if (allSuitFurniture != null)
            {
                mHomeSuitShowInfo.AllCount = allSuitFurniture.Count;
                int useCount = 0;
                var furnitureIt = allSuitFurniture.GetEnumerator();
                while (furnitureIt.MoveNext())
                {
                    if (furnitureIt.Current.Value)
                    {
                        useCount++;
                    }
                }

                mHomeSuitShowInfo.currentUsingCount = useCount;
                if (useCount >= 1)
                {
                    mHomeSuitShowInfo.livableNum=(int)suit.addon_livable[useCount - 1];
                }
            }
        }
        return mHomeSuitShowInfo;
    }

    /// <summary>
    /// 得到家具宜居度的显示列表
    /// </summary>
    public List<HomeSuitShowInfo> GetHomelivableShowList()
    {
        List<HomeSuitShowInfo> returnList = new List<HomeSuitShowInfo>();

        // The keys are copied to a list so they can be indexed by position.
        List<uint> keylist = allSuits.Keys.ToList<uint>();


        for (int i = 0; i < allSuits.Count; i++ )
        {
            if (keylist[i] > 0)
            {
                HomeSuitShowInfo suitinfo = GetSuitInfoBySuitId(keylist[i]);
                // Only suits with a positive bonus are listed, so suits with no owned piece never
                // appear.
                if (suitinfo.livableNum > 0)
                {
                    returnList.Add(suitinfo);
                }
            }
        }
        return returnList;
    }
}
