/*
 * Keeps the player's owned maids and, for each, the action ids unlocked per outward index, action
 * type and host/hostess side, and answers price and affordability questions about buying one.
 * Server replies drive the state: OnMsgHomeGetMaidRe adds a maid whose default welcome and rest
 * actions are read from its config, and OnMsgHomeActiveMaidRe hands a new MaidInfo to the maid
 * object manager. GetRandomAction draws from the unlocked lists. isMaidCanBuy combines GetMaidCost
 * with the host's pack count and cash check to decide whether a purchase can go ahead.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using SvrSS2C;
using UnityEngine;

public class UEHomeMaidMan
{
    public UEHomeMaidMan()
    {

    }
    public const int DEFAUT_FREE_OUTWARD = 0;             //待机状态下的动作，使用形象中的第一个动作
    public const int DEFAUT_FREE_ACTION = 0;
    public int currentMaidId = 0;
    public int currentOutwardIndex = 0;
    /// <summary>
    /// Nested map: maid tid, then outward index, then action type, then a side flag (true for the
    /// host list, false for the hostess list), then the unlocked action ids. Having a key here is
    /// what counts as owning the maid.
    /// </summary>
    public Dictionary<uint, Dictionary<int, Dictionary<Action_Type, Dictionary<bool, List<int>>>>> unlockMaid = new Dictionary<uint, Dictionary<int, Dictionary<Action_Type, Dictionary<bool, List<int>>>>>();


    public bool Init()
    {
        return true;
    }

    /// <summary>
    /// Looks the maid up by currentMaidId in the maid object manager; returns null when that
    /// manager is not available.
    /// </summary>
    public UEMaid GetCurentMaid()
    {
        UEMaidObjMan maidobjman = UEGlobal.GetMaidObjMan();
        if(maidobjman!=null)
        {
            return maidobjman.GetMaid(currentMaidId);
        }
        return null;
    }


    /// <summary>
    /// Walks the four map levels with a key and null check at each, so any missing level yields a
    /// fresh empty list. When found, the stored list itself is returned, not a copy, so changing it
    /// changes unlockMaid.
    /// </summary>
    public List<int> GetMidActionIndexList(uint maidTid, int outwardIndex, Action_Type actionType, bool isMan)
    {
        List<int> ret = new List<int>();
        if (unlockMaid.ContainsKey(maidTid) && unlockMaid[maidTid] != null
            && unlockMaid[maidTid].ContainsKey(outwardIndex) && unlockMaid[maidTid][outwardIndex] != null
            && unlockMaid[maidTid][outwardIndex].ContainsKey(actionType))
        {
            Dictionary<bool, List<int>> dicTmp = unlockMaid[maidTid][outwardIndex][actionType];
            if (dicTmp != null && dicTmp.ContainsKey(isMan) && dicTmp[isMan] != null)
            {
                ret = dicTmp[isMan];
            }
        }

        return ret;
    }

    /// <summary>
    /// Unity's integer Random.Range excludes its upper bound, so the index is 0 to Count-1. For
    /// example, with unlocked ids [12, 40], the result is 12 or 40 cast to PLAYER_ACTION.
    /// ACT_INVALID comes back when nothing is unlocked.
    /// </summary>
    public UEPlayerDef.PLAYER_ACTION GetRandomAction(uint maidTid, int outwardIndex, Action_Type actionType, bool forMan = true)
    {
        List<int> actionList = GetMidActionIndexList(maidTid,outwardIndex,actionType,forMan);
        if (actionList != null && actionList.Count > 0)
        {
            int maxCount = actionList.Count;
            int index = UnityEngine.Random.Range(0, maxCount);
            return (UEPlayerDef.PLAYER_ACTION)actionList[index];
        }
        return UEPlayerDef.PLAYER_ACTION.ACT_INVALID;
    }

    /// <summary>
    /// True for any maid added by AddMaid, even when its action map came back empty because its
    /// config was incomplete.
    /// </summary>
    public bool isMaidHaveBuy(uint maidTid)
    {
        return unlockMaid.ContainsKey(maidTid);
    }

    /// <summary>
    /// All three outputs start at 0, and the if/else chain sets at most one of them to the config
    /// price, chosen by maid_buy_type. An unknown buy type or a missing config leaves all three at
    /// 0.
    /// </summary>
    public void GetMaidCost(uint maidTid, out int OnlyHomeCoin, out int OnlyCash, out int HomeCoinFirst)
    {
        OnlyHomeCoin = 0;
        OnlyCash = 0;
        HomeCoinFirst = 0;

        DATA_TYPE item_data_type;
        DataMan dataman = UEGlobal.GetDataMan();
        if (dataman != null)
        {
            MAID_CONFIG mMAID_CONFIG = dataman.GetData(maidTid, ID_SPACE.ID_SPACE_CONFIG, out item_data_type) as MAID_CONFIG;
            if (mMAID_CONFIG != null)
            {
                if (mMAID_CONFIG.maid_buy_type == (int)Maid_BuyType.OnlyHomeCoin)
                {
                    OnlyHomeCoin = mMAID_CONFIG.price;
                }
                else if (mMAID_CONFIG.maid_buy_type == (int)Maid_BuyType.OnlyCash)
                {
                    OnlyCash = mMAID_CONFIG.price;
                }
                else if (mMAID_CONFIG.maid_buy_type == (int)Maid_BuyType.HomeCoinFirst)
                {
                    HomeCoinFirst = mMAID_CONFIG.price;
                }
            }
        }
    }

    /// <summary>
    /// Because GetMaidCost fills at most one price, the branches work out as follows for price 100.
    /// OnlyCash: the first test always passes, so 100 cash is checked. OnlyHomeCoin: with a balance
    /// of 100 or more, 0 cash is checked; with less, both tests fail and the coin error is shown.
    /// HomeCoinFirst: with a balance of 30, the second branch checks 100 - 30 = 70 cash.
    /// </summary>
    public bool isMaidCanBuy(uint maidTid, bool notify = false)
    {
        UEHostTreasure mUEHostTreasure = UEGlobal.GetHostTreasure();
        if (mUEHostTreasure == null)
        {
            return false;
        }
        int OnlyHomeCoin = 0;
        int OnlyCash = 0;
        int HomeCoinFirst = 0;
        GetMaidCost(maidTid, out OnlyHomeCoin, out OnlyCash, out HomeCoinFirst);

        int homeCoin = 0;
        if (UEGlobal.GetHostPackSet() != null)
        {
            // The pack count of item 2523 is the balance compared against the home-coin prices; it
            // stays 0 when there is no pack set.
            homeCoin = UEGlobal.GetHostPackSet().GetItemNum(2523u);
        }
        long needCash = 0;
        if (homeCoin >= OnlyHomeCoin + HomeCoinFirst)
        {
            return mUEHostTreasure.CheckCash(OnlyCash, ref needCash, false, notify);
        }
        if (homeCoin >= OnlyHomeCoin)
        {
            return mUEHostTreasure.CheckCash(OnlyCash + HomeCoinFirst - homeCoin, ref needCash, false, notify);
        }
        else
        {
            if (notify)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("HOME_MAID_BUY_ERR_COIN"), DlgTipMan.MessageType.ERROR);
            }
            return false;
        }
    }

    /// <summary>
    /// Builds the default unlocked actions from the config's outward entry: Welcom and Rest, each
    /// with a one-element host list and a one-element hostess list, taken from element 0 of each
    /// config array. All four arrays must be non-empty with a non-null first element; otherwise the
    /// returned dictionary is empty. The result is always keyed 0.
    /// </summary>
    public Dictionary<int, Dictionary<Action_Type, Dictionary<bool, List<int>>>> GetInitOutWardDefautAction(uint maidTid, uint outward)
    {
        Dictionary<int, Dictionary<Action_Type, Dictionary<bool, List<int>>>> dicOutwardDefautAction = new  Dictionary<int, Dictionary<Action_Type, Dictionary<bool, List<int>>>>();

        DATA_TYPE item_data_type;
        DataMan dataman = UEGlobal.GetDataMan();
        if (dataman != null)
        {
            MAID_CONFIG mMAID_CONFIG = dataman.GetData(maidTid, ID_SPACE.ID_SPACE_CONFIG, out item_data_type) as MAID_CONFIG;
            if (mMAID_CONFIG != null
                && mMAID_CONFIG.outward != null
                && mMAID_CONFIG.outward.Length > outward
                && mMAID_CONFIG.outward[outward] != null
                && mMAID_CONFIG.outward[outward].welcome_host != null
                && mMAID_CONFIG.outward[outward].welcome_host.Length > 0
                && mMAID_CONFIG.outward[outward].welcome_host[0] != null
                && mMAID_CONFIG.outward[outward].rest_host != null
                && mMAID_CONFIG.outward[outward].rest_host.Length > 0
                && mMAID_CONFIG.outward[outward].rest_host[0] != null
            && mMAID_CONFIG.outward[outward].welcome_hostess != null
                && mMAID_CONFIG.outward[outward].welcome_hostess.Length > 0
                && mMAID_CONFIG.outward[outward].welcome_hostess[0] != null
                && mMAID_CONFIG.outward[outward].rest_hostess != null
                && mMAID_CONFIG.outward[outward].rest_hostess.Length > 0
                && mMAID_CONFIG.outward[outward].rest_hostess[0] != null
                )
            {
                Dictionary<Action_Type, Dictionary<bool, List<int>>> dicActionTypeMaid = new Dictionary<Action_Type, Dictionary<bool, List<int>>>();
                Dictionary<bool, List<int>> dicmanOrwoman = new Dictionary<bool, List<int>>();
                List<int> manlist = new List<int>();
                manlist.Add(mMAID_CONFIG.outward[outward].welcome_host[0].tid);
                dicmanOrwoman.Add(true, manlist);
                List<int> womanlist = new List<int>();
                womanlist.Add(mMAID_CONFIG.outward[outward].welcome_hostess[0].tid);
                dicmanOrwoman.Add(false, womanlist);
                dicActionTypeMaid.Add(Action_Type.Welcom, dicmanOrwoman);

                Dictionary<bool, List<int>> dicmanOrwomanRest = new Dictionary<bool, List<int>>();
                List<int> manlistRest = new List<int>();
                manlistRest.Add(mMAID_CONFIG.outward[outward].rest_host[0].tid);
                dicmanOrwomanRest.Add(true, manlistRest);
                List<int> womanlistRest = new List<int>();
                womanlistRest.Add(mMAID_CONFIG.outward[outward].rest_hostess[0].tid);
                dicmanOrwomanRest.Add(false, womanlistRest);
                dicActionTypeMaid.Add(Action_Type.Rest, dicmanOrwomanRest);
                dicOutwardDefautAction.Add(0, dicActionTypeMaid);
            }
        }

        return dicOutwardDefautAction;
    }


    /// <summary>
    /// Resets an already owned maid to its default actions rather than merging with what it had; a
    /// new tid gets a new entry.
    /// </summary>
    public void AddMaid(uint Tid)
    {
        if (unlockMaid.ContainsKey(Tid))
        {
            unlockMaid[Tid] = GetInitOutWardDefautAction(Tid, 0);
        }
        else
        {
            unlockMaid.Add(Tid, GetInitOutWardDefautAction(Tid, 0));
        }
    }



    /// <summary>
    /// 获得女伴
    /// </summary>
    public void OnMsgHomeGetMaidRe(UEGSS2CHomeGetMaidRe cmd)
    {
        // A tid of zero or below is ignored, so the cast to uint never receives a negative value.
        if (cmd.tid > 0)
        {
            AddMaid((uint)cmd.tid);
        }
    }



    /// <summary>
    /// 激活女伴
    /// </summary>
    public void ActiveMaid(int Index, uint Tid)
    {
        // A newly activated maid always starts on outward index 0, the same index the default
        // actions are stored under.
        MaidInfo mInfo = new MaidInfo();
        mInfo.Mid = Index;
        mInfo.Tid = Tid;
        mInfo.outwardIndex = 0;
        UEGlobal.GetMaidObjMan().ActiveNewMaid(mInfo);
    }

    /// <summary>
    /// 激活女伴成功弹出
    /// </summary>
    public void OnMsgHomeActiveMaidRe(UEGSS2CHomeActiveMaidRe cmd)
    {
        if (cmd.tid > 0)
        {
            ActiveMaid(cmd.index, (uint)cmd.tid);
        }
    }
}
