/*
 * Tracks one reward activity on the client and answers UI queries about it. Init splits the
 * template's comma-separated lists into BatchAward entries, push conditions and random purchase
 * prices. SetServerData later stores the server's progress record and notifies listeners when it
 * differs from the last one. Most queries combine three sources, each of which may be null and
 * then falls back to a default: the template (condition, timing, parameters), the UI data (texts,
 * panels, push settings) and the server record (award_idx, award_mask, award_value). GetTime
 * builds the open window, and GetStateByTime and GetState turn that window into an ActivityState.
 * GetAwardStateByIndex decodes each award's progress from the server bit fields, according to the
 * condition type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using BelraVex;

public class UEWelfareActivity
{
    /// <summary>
    /// Display settings: texts, icons, panel names, link ID and push options. Null until Init;
    /// every getter then returns an empty string, -1, 0 or false.
    /// </summary>
    private UIDataWelfare mUIData;
    /// <summary>
    /// Template row holding the condition, timing and the parallel award lists. When null,
    /// GetCondition is COND_NULL, the open time type is Unlimited and GetState takes the gift-card
    /// branch.
    /// </summary>
    private UIDataActivityAwardTempl mTempl;
    /// <summary>
    /// Built by InitAwards. Position a holds the award parsed from the a-th valid ID, and each
    /// award is constructed with that same index a.
    /// </summary>
    protected UEWelfare.BatchAward[] mAwards;
    /// <summary>
    /// Latest server progress record. It stays null until SetServerData, and most state queries
    /// then report Unfinished, NotBuy or -1.
    /// </summary>
    private ServerDataInfo mServerData;
    /// <summary>
    /// Multicast delegate fired by SetServerData only when the new record is not equal to the
    /// stored one.
    /// </summary>
    protected Action mOnInfoChanged;
    /// <summary>
    /// Parsed from push_award_indexs and push_award_states. Null when the UI data has no index
    /// list, and MeetPushCondition treats that as "always push".
    /// </summary>
    private PushAwardCondition[] mPushAwardConds;
    /// <summary>
    /// Set by CheckNewMark and cleared only by ClearNewMark.
    /// </summary>
    private bool mIsNew = false;
    /// <summary>
    /// Seeded by Init with the state at that moment. CheckNewMark polls GetState only while this is
    /// OutofDate, so an activity already open at Init never gets the new mark.
    /// </summary>
    private ActivityState mLastState;

    /// 随机可购买礼包
    private List<int> mRandomAwardsCosts = null;

    /// 设置服务器数据回调函数
    public void SetOnInfoChangeCallback(Action onInfoChanged, bool add = true)
    {
        // With add false, every registered handler is replaced, and passing null clears them all.
        if (add)
        {
            mOnInfoChanged += onInfoChanged;
        }
        else
        {
            mOnInfoChanged = onInfoChanged;
        }
    }

    /// <summary>
    /// Shared buffer that GetAwards refills on each call, so a list a caller kept from an earlier
    /// call is cleared and rebuilt by the next one.
    /// </summary>
    private List<UEWelfare.BatchAward> mAwardLst = new List<UEWelfare.BatchAward>();
    /// 取得所有的显示奖励
    public List<UEWelfare.BatchAward> GetAwards()
    {
        mAwardLst.Clear();
        if(mAwards != null)
        {
            for(int a = 0; a < mAwards.Length; a++)
            {
                if (mAwards[a] != null && mAwards[a].CanShow() )
                {
                    mAwardLst.Add(mAwards[a]);
                }
            }
        }
        return mAwardLst;
    }

    /// <summary>
    /// Same filter as GetAwards, but it stops at the first match and builds no list.
    /// </summary>
    public bool HasCanShowAward()
    {
        if(mAwards != null)
        {
            for(int a = 0; a < mAwards.Length; a++)
            {
                if(mAwards[a] != null && mAwards[a].CanShow())
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// 取得一个特定的奖励
    public UEWelfare.BatchAward GetAward(int index)
    {
        // Uses the raw mAwards index, not a position in the filtered list, and returns null for a
        // hidden or missing award.
        if (mAwards != null && index >= 0 && index < mAwards.Length && mAwards[index] != null && mAwards[index].CanShow( ))
        {
            return mAwards[index];
        }
        return null;
    }

    /// 获取当前vip及以下vip的奖励
    /// 通常对应于策表的示例数据，但是当存在两个值得奖励vip等级时，需要根据当前玩家vip大小来决定
    public UEWelfare.BatchAward GetCurVipAward()
    {
        // Returns the first shown award whose GetCurVip equals the player's VIP level. It returns
        // null when no VIP info exists or nothing matches.
        if(UEGlobal.GetVipInfo() != null)
        {
            List<UEWelfare.BatchAward> awardLst = GetAwards();
            for(int a = 0; a < awardLst.Count;a++)
            {
                if(awardLst[a] != null && awardLst[a].GetCurVip() == UEGlobal.GetVipInfo().VipLevel)
                {
                    return awardLst[a];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the position in the filtered GetAwards list, not the raw mAwards index, or -1.
    /// GetDefaultShowAwardIndex uses this value for VIP activities.
    /// </summary>
    public int GetCurVipAwardIndex()
    {
        if(UEGlobal.GetVipInfo() != null)
        {
            List<UEWelfare.BatchAward> awardLst = GetAwards();
            for(int a = 0; a < awardLst.Count; a++)
            {
                if (awardLst[a] != null && awardLst[a].GetCurVip() == UEGlobal.GetVipInfo().VipLevel)
                {
                    return a;
                }
            }
        }
        return -1;
    }

    /// 获取当前vip的下一级vip的奖励
    public UEWelfare.BatchAward GetNextVipAward()
    {
        // Scans the shown awards in order for the first threshold at or above the player's VIP
        // level. With thresholds 0,3,6: VIP 3 matches index 1 and returns index 2 (threshold 6);
        // VIP 4 returns index 2; VIP 6 gives index 3, which is out of range, so null; VIP 7
        // matches nothing, so null.
        if(UEGlobal.GetVipInfo() != null)
        {
            List<UEWelfare.BatchAward> awardLst = GetAwards( );
            int nextVipAwardIdx = -1;
            for (int a = 0; a < awardLst.Count; a++)
            {
                if (awardLst[a] != null)
                {
                    if (awardLst[a].GetThreshold() == UEGlobal.GetVipInfo().VipLevel)    // vip等级 恰好等于奖励等级
                    {
                        nextVipAwardIdx = a + 1;
                        break;
                    }
                    else if (awardLst[a].GetThreshold() > UEGlobal.GetVipInfo().VipLevel)   // vip等级 小于奖励等级
                    {
                        nextVipAwardIdx = a;
                        break;
                    }
                }
            }
            if(nextVipAwardIdx >= 0 && nextVipAwardIdx < awardLst.Count)
            {
                return awardLst[nextVipAwardIdx];
            }
        }
        return null;
    }

    /// 取得所有Vip其木奖励（用于Vip界面）
    public List<UEWelfare.BatchAward> GetVipAwards()
    {
        // Applies the same filter as GetAwards, but returns a new list on every call, so the
        // result is not cleared by later calls.
        List<UEWelfare.BatchAward> VipAwards = new List<UEWelfare.BatchAward>();
        if (mAwards != null)
        {
            for (int a = 0; a < mAwards.Length; a++)
            {
                if (mAwards[a] != null && mAwards[a].CanShow())
                {
                    VipAwards.Add(mAwards[a]);
                }
            }
        }
        return VipAwards;
    }

    public UEWelfare.BatchAward GetSingleAward()
    {
        // Picks from raw mAwards. Open-server activities use award_value as a 1-based position:
        // award_value 2 returns mAwards[1]. Values of 0 or below, or past the end, fall through to
        // null.
        if (mAwards != null && mAwards.Length >= 1)
        {
            if (GetCondition() == UEWelfare.WelfareCondition.COND_OPEN_SERVER)
            {
                if (mServerData != null)
                {
                    int index = mServerData.award_value - 1;
                    if(index >= 0 && index < mAwards.Length)
                    {
                        return mAwards[index];
                    }
                }
                else //本来有开服送礼，但还没有数据，不应该显示
                {
                    return null;
                }
            }
            else //非开服送礼，展示策表上第一个奖励
            {
                return mAwards[0];
            }
        }
        return null;
    }

    /// 初始化策表数据
    public void Init(UIDataWelfare uiData, UIDataActivityAwardTempl templ)
    {
        // mTempl and mUIData must be assigned before the other steps, because InitAwards,
        // InitPushAwardConditions and GetState all read them.
        mUIData = uiData;
        mTempl = templ;
        InitAwards();
        InitPushAwardConditions();
        // Records the starting state that CheckNewMark compares against.
        mLastState = GetState();
        InitRandomWelfare();
    }

    /// <summary>
    /// Each comma segment becomes one price, and empty or unparsable segments become 0. For
    /// example, "10,,x,40" gives [10,0,0,40], which is four purchases.
    /// </summary>
    private void InitRandomWelfare()
    {
        if (mTempl != null && !string.IsNullOrEmpty(mTempl.award_price_list))
        {
            mRandomAwardsCosts = new List<int>();
            string[] costStrList = mTempl.award_price_list.Split(new char[] { ',' });
            if (costStrList != null && costStrList.Length > 0)
            {
                for (int a = 0; a < costStrList.Length; a++)
                {
                    int temp = 0;
                    if (a >= 0 && a < costStrList.Length && !string.IsNullOrEmpty(costStrList[a]))
                    {
                        int.TryParse(costStrList[a], out temp);
                    }
                    mRandomAwardsCosts.Add(temp);
                }
            }
        }
    }

    /// <summary>
    /// Returns early with no UI data or an empty index list, leaving mPushAwardConds null.
    /// </summary>
    private void InitPushAwardConditions()
    {
        if (mUIData == null)
        {
            return;
        }
        if (!string.IsNullOrEmpty(mUIData.push_award_indexs))
        {
            // Index strings that fail to parse are dropped. States are then paired with the parsed
            // indexes by their position in the parsed list. For example, indexes "1,x,3" with
            // states "0,1" give (1,0) and (3,1).
            string[] idxStrList = mUIData.push_award_indexs.Split(new char[] { ',' });
            string[] stateStrList = mUIData.push_award_states.Split(new char[] { ',' });
            if(idxStrList != null && idxStrList.Length > 0)
            {
                List<int> idxList = new List<int>();
                for(int a = 0; a < idxStrList.Length; a++)
                {
                    int temp;
                    if (int.TryParse(idxStrList[a], out temp))
                    {
                        idxList.Add(temp);
                    }
                }

                if(idxList != null && idxList.Count > 0)
                {
                    mPushAwardConds = new PushAwardCondition[idxList.Count];
                    for(int a = 0; a < idxList.Count; a++)
                    {
                        // A missing or empty state segment keeps the default 2. A segment that is
                        // present but unparsable becomes 0, because TryParse writes 0 on failure.
                        int state = 2;
                        if (a >= 0 && a < stateStrList.Length && !string.IsNullOrEmpty(stateStrList[a]))
                        {
                            int.TryParse(stateStrList[a], out state);
                        }
                        mPushAwardConds[a] = new PushAwardCondition();
                        mPushAwardConds[a].index = idxList[a];
                        mPushAwardConds[a].state = state;
                    }
                }
            }
        }
    }

    /// 策表数据转为监测数据
    protected virtual void InitAwards()
    {
        // Without a template or an ID list, mAwards is left as it was, which is null on a first
        // Init.
        if (mTempl == null)
        {
            return;
        }
        if (!string.IsNullOrEmpty(mTempl.award_content_id_list))
        {
            // All of these lists run parallel to the ID list: the a-th entry of each list belongs
            // to award a.
            string[] awardIdsStrList = mTempl.award_content_id_list.Split(new char[]{ ',' });
            string[] awardDoubleVIPStrList = mTempl.award_double_vip_list.Split(new char[] { ',' });
            string[] thresholdListStrList = mTempl.threshold_list.Split(new char[] { ',' });
            string[] awardChargeIdListStrList = mTempl.award_charge_id_list.Split(new char[] { ',' });
            string[] awardShowVIPLevelListStrList = mTempl.award_show_vip_level.Split(new char[] { ',' });
            string[] awardNumberListStrList = mTempl.award_number_list.Split(new char[] { ',' });
            string[] awardPriceListStrList = mTempl.award_price_list.Split(new char[] { ',' });
            string[] awardOriPriceListStrList = mTempl.award_ori_price_list.Split(new char[] { ',' });
            string[] awardWeightListStrList = mTempl.award_weight_list.Split(new char[] { ',' });
            if (awardIdsStrList != null && awardIdsStrList.Length > 0)
            {
                List<int> awardIdsList = new List<int>();
                for(int a = 0; a < awardIdsStrList.Length; a++)
                {
                    int temp;
                    // IDs that fail to parse are skipped. Every later list is still read at the
                    // same position a of the parsed IDs, so a skipped ID shifts which entries pair
                    // with which award.
                    if(int.TryParse(awardIdsStrList[a], out temp))
                    {
                        awardIdsList.Add(temp);
                    }
                }
                if(awardIdsList != null && awardIdsList.Count > 0)
                {
                    mAwards = new UEWelfare.BatchAward[awardIdsList.Count];
                    for(int a = 0; a < awardIdsList.Count; a++)
                    {
                        int doubleVIP = 0;
                        // A missing, empty or unparsable numeric field gives 0, so a short list
                        // only leaves the trailing awards at their defaults.
                        if(a >= 0 && a < awardDoubleVIPStrList.Length && !string.IsNullOrEmpty(awardDoubleVIPStrList[a]))
                        {
                            int.TryParse(awardDoubleVIPStrList[a], out doubleVIP);
                        }

                        int threshold = 0;
                        if(a >= 0 && a < thresholdListStrList.Length && !string.IsNullOrEmpty(thresholdListStrList[a]))
                        {
                            int.TryParse(thresholdListStrList[a], out threshold);
                        }

                        string chargeId = null;
                        // The charge ID is taken verbatim: an empty segment stays an empty string,
                        // and a missing one is null.
                        if (a >= 0 && a < awardChargeIdListStrList.Length)
                        {
                            chargeId = awardChargeIdListStrList[a];
                        }

                        int showVipLevel = 0;
                        if(a >= 0 && a < awardShowVIPLevelListStrList.Length && !string.IsNullOrEmpty(awardShowVIPLevelListStrList[a]))
                        {
                            int.TryParse(awardShowVIPLevelListStrList[a], out showVipLevel);
                        }

                        int num = 0;
                        if(a >= 0 && a < awardNumberListStrList.Length && !string.IsNullOrEmpty(awardNumberListStrList[a]))
                        {
                            int.TryParse(awardNumberListStrList[a], out num);
                        }

                        int price = 0;
                        if(a >= 0 && a < awardPriceListStrList.Length && !string.IsNullOrEmpty(awardPriceListStrList[a]))
                        {
                            int.TryParse(awardPriceListStrList[a], out price);
                        }

                        int oriPrice = 0;
                        if(a >= 0 && a < awardOriPriceListStrList.Length && !string.IsNullOrEmpty(awardOriPriceListStrList[a]))
                        {
                            int.TryParse(awardOriPriceListStrList[a], out oriPrice);
                        }
                        
                        int weight = 0;
                        if (a >= 0 && a < awardWeightListStrList.Length && !string.IsNullOrEmpty(awardWeightListStrList[a]))
                        {
                            int.TryParse(awardWeightListStrList[a], out weight);
                        }
                        mAwards[a] = new UEWelfare.BatchAward(this, a, doubleVIP, threshold, chargeId, showVipLevel, num, price, oriPrice, weight);
                        // The award's content ID is loaded after construction, so the BatchAward
                        // already knows its owner and index when InitAward runs.
                        mAwards[a].InitAward(awardIdsList[a]);
                    }
                }
            }
        }
    }

    /// 取得活动的名称
    public string GetName()
    {
        if (mUIData != null)
        {
            return UEUITools.GetTextByPlatfrom(mUIData.name);
        }
        return string.Empty;
    }

    /// 取得活动标题1（UE编辑用，不应对外展示）
    public string GetTitle1()
    {
        if (mUIData != null)
        {
            return UEUITools.GetTextByPlatfrom(mUIData.title1);
        }
        return string.Empty;
    }

    /// 取得活动标题2（UE编辑用，不应对外展示）
    public string GetTitle2()
    {
        if (mUIData != null)
        {
            return UEUITools.GetTextByPlatfrom(mUIData.title2);
        }
        return string.Empty;
    }

    /// 取得活动icon（UE编辑用框中的icon，不应对外展示）
    public string GetIcon()
    {
        if (mUIData != null)
        {
            return UEUITools.GetTextByPlatfrom(mUIData.icon);
        }
        return string.Empty;
    }

    /// 取得活动icon2（UE编辑用框中的icon，不应对外展示）
    public string GetIcon2()
    {
        if (mUIData != null)
        {
            return UEUITools.GetTextByPlatfrom(mUIData.icon2);
        }
        return string.Empty;
    }

    /// 取得活动描述1 UE编辑用，不应对外展示）
    public string GetDesc1()
    {
        if (mUIData != null)
        {
            return UEUITools.GetTextByPlatfrom(mUIData.desc1);
        }
        return string.Empty;
    }

    /// 取得活动描述2 UE编辑用，不应对外展示）
    public string GetDesc2()
    {
        return mUIData != null ? GetDescWithTime(mUIData.desc2) : string.Empty;
    }

    /// 取得活动描述3 UE编辑用，不应对外展示）
    public string GetDesc3()
    {
        return mUIData != null ? GetDescWithTime(mUIData.desc3) : string.Empty;
    }

    /// 取得活动描述4 UE编辑用，不应对外展示）
    public string GetDesc4()
    {
        return mUIData != null ? GetDescWithTime(mUIData.desc4) : string.Empty;
    }

    /// 取得活动描述5 UE编辑用，不应对外展示）
    public string GetDesc5()
    {
        return mUIData != null ? GetDescWithTime(mUIData.desc5) : string.Empty;
    }

    /// 根据需要，对描述内容进行时间替换
    private string GetDescWithTime(string desc)
    {
        // When the localized text contains "{0}", the remaining-time text from GetLeftTimeDesc is
        // inserted. If that text is empty, the description is returned with the placeholder still
        // in it.
        desc = UEUITools.GetTextByPlatfrom(desc);
        try
        {
            if (!desc.Contains("{0}"))
            {
                return desc;
            }

            string leftTimeDesc = GetLeftTimeDesc();
            if (!string.IsNullOrEmpty(leftTimeDesc))
            {
                return string.Format(desc, leftTimeDesc);
            }
        }
        catch(Exception e)
        {
            // A format error, such as a placeholder other than {0}, is logged and the localized
            // text is returned unformatted.
            UELogMan.LogError("GetDesc Error : desc == " + desc + "\n" + e.ToString(), LoggerFile.LF_DEFAULT);
        }
        return desc;
    }

    /// 取得活动的背景
    public string GetBgIcon(bool isPop = false)
    {
        if (mUIData != null)
        {
            // The pop-up background is used only when the activity pops on login and the caller
            // asks for the pop-up variant.
            if(mUIData.pop_if_login_role && isPop)
            {
                return UEUITools.GetTextByPlatfrom(mUIData.pop_bg);
            }
            return UEUITools.GetTextByPlatfrom(mUIData.bg);
        }
        return string.Empty;
    }

    /// 取得活动相关链接ID
    public int GetLinkID()
    {
        if (mUIData != null)
        {
            // Read by DoLink: a value above 0 goes to the link manager, -2 means buy an item, and
            // the -1 default does nothing.
            return mUIData.link_id;
        }
        return -1;
    }

    public int GetID()
    {
        // The template ID takes priority over the UI data's active_id. With neither present the
        // result is -1, which GetState checks when there is no template.
        if (mTempl != null)
        {
            return mTempl.id;
        }
        else if (mUIData != null)
        {
            return mUIData.active_id;
        }
        return -1;
    }

    public int[] GetUngetedAwardsIndex()
    {
        // Checks indexes 0 through award_idx inclusive, so award_idx 2 tests indexes 0, 1 and 2.
        // Unlike GetFirstUngetedAwardIndex, this scan is not bounded by the award count.
        List<int> indexlist = new List<int>();
        if (mServerData != null)
        {
            for (int a = 0; a <= mServerData.award_idx; a++)
            {
                if (GetAwardStateByIndex(a) == UEWelfare.BatchAwardState.Ungeted)
                {
                    indexlist.Add(a);
                }
            }
        }
        return indexlist.ToArray();
    }

    public int GetFirstUngetedAwardIndex()
    {
        if (mServerData != null)
        {
            // Scans indexes 0 through award_idx, stopping at the award count, and returns the
            // first index that is Ungeted. It returns -1 without server data or when no award is
            // Ungeted.
            for (int a = 0; a <= mServerData.award_idx; a++)
            {
                if (a < GetAwardCount() && GetAwardStateByIndex(a) == UEWelfare.BatchAwardState.Ungeted)
                {
                    return a;
                }
            }
        }
        return -1;
    }

    public int GetDefaultShowAwardIndex()
    {
        // For VIP activities the result is a position in the filtered GetAwards list; for every
        // other condition it is a raw award index.
        if(GetCondition() == UEWelfare.WelfareCondition.COND_VIP)
        {
            return GetCurVipAwardIndex();
        }
        else
        {
            return GetFirstUngetedAwardIndex();
        }
    }

    public UEWelfare.BatchAward GetFirstUngetedAward()
    {
        if (mAwards != null)
        {
            int index = GetFirstUngetedAwardIndex();
            if (index >= 0 && index < mAwards.Length)
            {
                return mAwards[index];
            }
        }
        return null;
    }

    public bool HasUngetedAward()
    {
       return GetFirstUngetedAwardIndex() >= 0;
    }

    public bool HasGetAllAwards()
    {
        // Null awards give false; null entries are skipped, and an empty array gives true.
        if (mAwards == null)
        {
            return false;
        }
        for(int a = 0; a < mAwards.Length; a++)
        {
            if(mAwards[a] != null && mAwards[a].GetState() != UEWelfare.BatchAwardState.Geted)
            {
                return false;
            }
        }
        return true;
    }

    public string GetRefAwardPanelName()
    {
        if(mUIData != null)
        {
            return mUIData.award_ui_name;
        }
        return string.Empty;
    }

    public string GetRefBuyPanelName()
    {
        if (mUIData != null)
        {
            return mUIData.buy_ui_name;
        }
        return string.Empty;
    }

    public void SetServerData(ServerDataInfo info)
    {
        // Equality uses ServerDataInfo.Equals, so an identical record sent again does not fire the
        // callback, and null replacing null does not fire it either. The field is assigned before
        // the callback so that handlers read the new record.
        bool changed = !object.Equals(mServerData, info);
        mServerData = info;
        if (changed)
        {
            if(mOnInfoChanged != null)
            {
                mOnInfoChanged();
            }
        }
    }

    public bool IsServerDataFormGS()
    {
        // Depends on the numeric order of WelfareCondition: any condition valued above
        // COND_CHARGE_ONCE, plus COND_NULL, counts as server-provided.
        return GetCondition() > UEWelfare.WelfareCondition.COND_CHARGE_ONCE || GetCondition() == UEWelfare.WelfareCondition.COND_NULL;
    }

    public bool HasServerData()
    {
        return mServerData != null;
    }
    //(客户端前20个福利中) 是否达成购买条件（如VIP等）：策表未填写购买条件，或者策表填写了购买条件（在购买界面弹出之后）
    public bool HasQualification()
    {
        // The checks run in order: no template means qualified; a server record decides by its
        // qualification byte; otherwise the player is qualified only when no special buy panel is
        // configured.
        if (mTempl == null)
        {
            return true;
        }
        else if (mServerData != null)
        {
            return mServerData.award_qualification > 0;//达成购买条件
        }
        else if (!HasSpecialBuyDlg())//本来就没有设置购买条件
        {
            return true;
        }
        return false;
    }

    //上次领取时间（服务器主设定
    public int GetLastAwardTime()
    {
        if (mServerData != null)
        {
            return mServerData.last_award_time;
        }
        return -1;
    }

    /// 客户端第二十以后的福利中，返回剩余天数；如果是前20个，则返回-1；
    public int GetCardLeftDays()
    {
        // Only COND_BUY_DAY activities have a card length: param1 0 uses 29 days and param1 1 uses
        // 6. Any other param1, a missing game, or a negative last-award time gives -1.
        if(GetCondition() == UEWelfare.WelfareCondition.COND_BUY_DAY)
        {
            UEGame game = UEGlobal.GetGame();
            int startTime = GetLastAwardTime();
            if(GetParam1() == 0 && game != null && startTime >= 0)
            {
                // Both the start time and the current server time are shifted by the same
                // TimeZonebias*60 offset, so the day arithmetic in GetLeftDaysForCard runs on
                // shifted clock values.
                return GetLeftDaysForCard(startTime - game.TimeZonebias * 60, game.GetServGMTTime() - game.TimeZonebias * 60, 29);
            }
            else if(GetParam1() == 1 && game != null && startTime >= 0)
            {
                return GetLeftDaysForCard(startTime - game.TimeZonebias * 60, game.GetServGMTTime() - game.TimeZonebias * 60, 6);
            }
        }
        return -1;
    }

    /// <summary>
    /// The end is start plus lastDays. The current time is moved back to the most recent 05:00. The
    /// result is the whole days between the two, truncated toward zero. Example: a start at D 10:00
    /// with 6 days ends at D+6 10:00. At D+2 08:00 the time becomes D+2 05:00, giving 4 days 5
    /// hours, so 4. At D+2 03:00 it becomes D+1 05:00, so 5.
    /// </summary>
    private int GetLeftDaysForCard(int startTime, int curServerTime, int lastDays)
    {
        DateTime curgmdatetime = UETimeUtil.MakeTime(startTime, DateTimeKind.Unspecified);
        curgmdatetime = curgmdatetime.AddDays(lastDays);

        DateTime curserdatetime = UETimeUtil.MakeTime(curServerTime, DateTimeKind.Unspecified);

        if (curserdatetime.Hour >= 5)
        {
            curserdatetime = new DateTime(curserdatetime.Year, curserdatetime.Month, curserdatetime.Day, 5, 0, 0);
        }
        else
        {
            // Before 05:00, the current time counts as the previous day's 05:00.
            curserdatetime = curserdatetime.AddDays(-1);
            curserdatetime = new DateTime(curserdatetime.Year, curserdatetime.Month, curserdatetime.Day, 5, 0, 0);
        }

        TimeSpan time1 = curgmdatetime - curserdatetime;

        return time1.Days;
    }

    /// 是否有特定的购买界面
    private bool HasSpecialBuyDlg()
    {
        if(mUIData != null)
        {
            return mUIData.buy_ui_name != null && mUIData.buy_ui_name != string.Empty;
        }
        return false;
    }

    /// 奖励抢完后是否需要隐藏
    private bool IsHideIfAllAwardsGeted()
    {
        // An activity whose ID is 6 always hides once all its awards are collected, whatever the
        // UI data says.
        if(GetID() == 6)
        {
            return true;
        }
        if(mUIData != null)
        {
            return mUIData.hide_if_all_awards_geted;
        }
        return false;
    }

    public bool IsPopIfLogin()
    {
        if(mUIData != null)
        {
            return mUIData.pop_if_login_role;
        }
        return false;
    }

    /// <summary>
    /// GetStateByTime produces every value except through the override; GetState can also change
    /// Doing into NotBuy or OutofDate.
    /// </summary>
    public enum ActivityState
    {
        Preview,        // 预览，还未开放购买
        NotBuy,         // 已预览，但尚未符合条件而未能开启购买
        Delay,          // 已预览，但还在购买延时阶段
        Doing,          // 正在购买阶段
        OutofDate,      // 已过期
    }

    public virtual ActivityState GetState()
    {
        // With no template, the activity is open unless its ID is -1 and the gift-card function
        // switch is off or the district disables gift cards.
        if (mTempl == null)
        {
            //礼品卡活动特殊处理
            if (GetID() == -1 && (UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_GIFT_CARD) == false
                || UEDistrictConf.IsDisableGiftCard() == true))
            {
                return ActivityState.OutofDate;
            }
            return ActivityState.Doing;
        }
        switch (GetCondition())
        {
            case UEWelfare.WelfareCondition.COND_OPEN_SERVER:
                //没有条件或者，没有检查过bit mask数据(ACTIVE_REQ_LIST_SUC_S2C)，所以不检查按时间的状态
                if (mServerData != null && (((1 << (mServerData.award_value - 1)) & mServerData.award_mask) > 0))
                    return ActivityState.Doing;
                else
                    return ActivityState.OutofDate;

            case UEWelfare.WelfareCondition.COND_ACC_SIGN_IN:   //累计签到不受按时间判断过期
                {
                    return ActivityState.Doing;
                }
            default:
                {
                    ActivityState ret = GetStateByTime();
                    // Applies only to activities that hide once everything is collected: while
                    // open, a missing server record gives NotBuy, and every award being Geted
                    // gives OutofDate.
                    if(ret == ActivityState.Doing && IsHideIfAllAwardsGeted() && ret != ActivityState.Delay)
                    {
                        if (mServerData == null)
                        {
                            ret = ActivityState.NotBuy;
                        }
                        else if (GetAwardCountByState(UEWelfare.BatchAwardState.Geted) == mAwards.Length)
                        {
                            ret = ActivityState.OutofDate;
                        }
                    }
                    return ret;
                }
        }//switch (GetCondition
    }

    private ActivityState GetStateByTime()
    {
        // The order of checks matters. For example, with a start at 10:00, 2 hours of pre-notice,
        // a 1-hour delay and an end at 20:00: 07:00 gives OutofDate, 09:00 Preview, 10:30 Delay,
        // 12:00 Doing or NotBuy, and 21:00 OutofDate. In an Unlimited window every boundary sits
        // at MinValue or MaxValue, so only the qualification check decides.
        DateTime cur = UETimeUtil.GetServDateTime( );
        DateTime startTime;
        DateTime endTime;
        DateTime previewTime;
        DateTime delayEndTime;
        GetTime(out startTime, out endTime, out previewTime, out delayEndTime);
        if (CommonUtility.CompareDateTime(cur, previewTime) < 0 || CommonUtility.CompareDateTime(cur, endTime) > 0)
        {
            return ActivityState.OutofDate;
        }
        else if (CommonUtility.CompareDateTime(cur, startTime) < 0)
        {
            return ActivityState.Preview;
        }
        else if (CommonUtility.CompareDateTime(cur, delayEndTime) < 0)
        {
            return ActivityState.Delay;
        }
        else if (HasQualification())
        {
            return ActivityState.Doing;
        }
        return ActivityState.NotBuy;
    }

    public UEWelfare.BatchAwardState GetAwardStateByIndex(int index)
    {
        if (mServerData != null)
        {
            // For COND_BUY, award_idx is read as a bit field. A clear bit for this index means the
            // award is not yet bought; a set bit falls through to the award_mask check.
            if (GetCondition() == UEWelfare.WelfareCondition.COND_BUY)
            {
                if (((1 << index) & mServerData.award_idx) == 0)
                {
                    return UEWelfare.BatchAwardState.Unfinished;
                }
            }
            else if(GetCondition() == UEWelfare.WelfareCondition.COND_VIP)
            {
                // For VIP activities the state comes from the award's remaining number when the
                // award is shown. A hidden or missing award falls through to the mask check.
                UEWelfare.BatchAward award = GetAward(index);
                if(award != null)
                {
                    if(award.GetNumber() > 0)
                    {
                        return UEWelfare.BatchAwardState.Unfinished;
                    }
                    else
                    {
                        return UEWelfare.BatchAwardState.Geted;
                    }
                }
            }
            else if (GetCondition() == UEWelfare.WelfareCondition.COND_OPEN_SERVER)
            {
                // For open-server activities every index gets the same answer, taken from the
                // award_value bit described in GetState.
                if ((1 << (mServerData.award_value - 1) & mServerData.award_mask) > 0)
                {
                    return UEWelfare.BatchAwardState.Unfinished; ;
                }
                else
                {
                    return UEWelfare.BatchAwardState.Geted;
                }
            }
            else
            {
                // In the general case, award_idx is the highest reached index. For example, with
                // award_idx 2 and award_mask 5 (binary 101), index 0 is Ungeted, 1 is Geted, 2 is
                // Ungeted and 3 is Unfinished.
                if (index > mServerData.award_idx)
                {
                    return UEWelfare.BatchAwardState.Unfinished;
                }
            }
            // A set mask bit means the award is reached but still uncollected; a clear bit means
            // it has been collected.
            if (((1 << index) & mServerData.award_mask) != 0)
            {
                return UEWelfare.BatchAwardState.Ungeted;
            }
            else
            {
                return UEWelfare.BatchAwardState.Geted;
            }
        }
        return UEWelfare.BatchAwardState.Unfinished;
    }

    public int GetAwardIndex()
    {
        if(mServerData != null)
        {
            return mServerData.award_idx;
        }
        return 0;
    }

    /// 根据给定的多个奖励index，计算包含的道具的次数
    public int GetItemAwardCount(int[] awardIndexArray)
    {
        // Each index is a position in the filtered GetAwards list, not a raw award index.
        // Out-of-range indexes are ignored, and a repeated index is counted again.
        int retCount = 0;
        if (awardIndexArray == null || awardIndexArray.Length == 0)
        {
            return 0;
        }

        List<UEWelfare.BatchAward> awardList = GetAwards();
        if (awardList != null)
        {
            for (int i = 0; i < awardIndexArray.Length; i++)
            {
                int awardIndex = awardIndexArray[i];
                if (awardIndex >= 0 && awardIndex < awardList.Count)
                {
                    if (awardList[awardIndex] != null)
                    {
                        retCount += awardList[awardIndex].GetAwardCountByType(AwardType.Item);
                    }
                }
            }
        }

        return retCount;
    }

    /// <summary>
    /// Parsed template time strings, keyed by the raw string, so each string is converted only once
    /// for the life of this activity.
    /// </summary>
    private Dictionary<string, DateTime> mDataTimeCache = new Dictionary<string, DateTime>();

    /// 取得开始、结束、预览、延时结束时间
    public void GetTime(out DateTime startTime, out DateTime endTime, out DateTime previewTime, out DateTime delayEndTime)
    {
        // By default the window is unbounded: the start is MinValue and the end is MaxValue, and
        // the Unlimited type keeps these.
        startTime = DateTime.MinValue;
        endTime = DateTime.MaxValue;
        previewTime = DateTime.MinValue;
        delayEndTime = DateTime.MinValue;

        if (mTempl != null)
        {
            switch (GetOpenTimeType())
            {
                case UEWelfare.OpenTimeType.Unlimited:
                    break;
                case UEWelfare.OpenTimeType.AbsoluteTime:
                    startTime = GetDateTimeByStr(mTempl.time_begin);
                    endTime = GetDateTimeByStr(mTempl.time_end);
                    break;
                case UEWelfare.OpenTimeType.RelativeToServerOpen:
                case UEWelfare.OpenTimeType.RelativeToRoleCreate:
                case UEWelfare.OpenTimeType.RelativeToServerMerge:
                    {
                        if (GetOpenTimeType() == UEWelfare.OpenTimeType.RelativeToServerOpen)
                        {
                            startTime = UEWelfareUtil.GetServerOpenDateTime();
                        }
                        else if (GetOpenTimeType() == UEWelfare.OpenTimeType.RelativeToRoleCreate)
                        {
                            startTime = UEWelfareUtil.GetRoleCreateDateTime();
                        }
                        else if (GetOpenTimeType( ) == UEWelfare.OpenTimeType.RelativeToServerMerge)
                        {
                            startTime = UEWelfareUtil.GetServerMerageDateTime( );
                        }

                        // A period of 0 means no end; any other value is a length in hours from
                        // the computed start.
                        if ( GetPeriodTime( ) == 0)  // 结束时间为0表示不限时间
                        {
                            endTime = DateTime.MaxValue;
                        }
                        else
                        {
                            endTime = startTime.AddHours( GetPeriodTime( ) );
                        }

                        // A merge-relative window is clipped to the template's absolute begin and
                        // end times. For example, a merge on day 10 with a 72-hour period gives
                        // days 10 to 13; a base window of days 11 to 12 narrows it to days 11 to
                        // 12.
                        if (GetOpenTimeType() == UEWelfare.OpenTimeType.RelativeToServerMerge)
                        {
                            DateTime baseStartTime = GetDateTimeByStr(mTempl.time_begin);
                            DateTime baseEndTime = GetDateTimeByStr(mTempl.time_end);
                            if(CommonUtility.CompareDateTime(baseStartTime,startTime) > 0)
                            {
                                startTime = baseStartTime;
                            }

                            if(CommonUtility.CompareDateTime(baseEndTime,endTime) < 0)
                            {
                                endTime = baseEndTime;
                            }

                            // An empty intersection is stored as start MaxValue and end MinValue,
                            // which GetStateByTime always reports as OutofDate.
                            if(CommonUtility.CompareDateTime(startTime, endTime) > 0)
                            {
                                startTime = DateTime.MaxValue;
                                endTime = DateTime.MinValue;
                            }
                        }
                    }
                    
                    break;
                default:
                    break;
            }
        }

        // Preview and delay offsets are applied only to a real start time. Adding hours to
        // MinValue or MaxValue would throw ArgumentOutOfRangeException, so in those cases both
        // values copy the start instead.
        if(startTime != DateTime.MinValue && startTime != DateTime.MaxValue)
        {
            if (mUIData != null)
            {
                // pre_notice_time is in hours before the start, so 24 starts the preview phase one
                // day early.
                previewTime = startTime.AddHours(-mUIData.pre_notice_time);
            }
            delayEndTime = startTime.AddHours(GetDelayTime());
        }
        else
        {
            previewTime = startTime;
            delayEndTime = startTime;
        }
    }

    private DateTime GetDateTimeByStr(string timeStr)
    {
        DateTime ret;
        // Both absolute and merge-relative windows read their times through this cache.
        if (!mDataTimeCache.TryGetValue(timeStr, out ret))
        {
            ret = CommonUtility.ConverStringToDateTime(timeStr, true);
            mDataTimeCache.Add(timeStr, ret);
        }
        return ret;
    }

    /////GMT延时开放时间点
    public int GetDelayTime()
    {
        if (mTempl != null)
        {
            return mTempl.delay;
        }
        return 0;
    }

    /// 相对时间时，距开放时间点的持续时间
    public int GetPeriodTime()
    {
        if (mTempl != null)
        {
            return mTempl.period;
        }
        return 0;
    }

    /// 时间开放类型
    public UEWelfare.OpenTimeType GetOpenTimeType()
    {
        if (mTempl != null)
        {
            // The template integer is cast directly, and values outside the enum fall to the
            // default branch in GetTime.
            return (UEWelfare.OpenTimeType)mTempl.open_time_type;
        }
        return UEWelfare.OpenTimeType.Unlimited;
    }

    public int GetAwardCountByState(UEWelfare.BatchAwardState batchAwardState)
    {
        int ret = 0;
        if (mAwards != null )
        {
            // Null award entries are never counted.
            for(int a = 0; a < mAwards.Length; a++)
            {
                if(mAwards[a] != null && mAwards[a].GetState() == batchAwardState)
                {
                    ret++;
                }
            }
        }
        
        return ret;
    }

    //活动中奖励档次数
    public int GetAwardCount()
    {
        if(mAwards != null)
        {
            return mAwards.Length;
        }
        return 0;
    }

    /// 条件参数1
    public int GetParam1()
    {
        if (mTempl != null)
        {
            return mTempl.award_cond_param1;
        }
        return 0;
    }

    /// 条件参数2
    public int GetParam2()
    {
        if (mTempl != null)
        {
            return mTempl.award_cond_param2;
        }
        return 0;
    }

    /// 条件
    public UEWelfare.WelfareCondition GetCondition()
    {
        if (mTempl != null)
        {
            return (UEWelfare.WelfareCondition)mTempl.award_cond;
        }
        return UEWelfare.WelfareCondition.COND_NULL;
    }

    /// 取得延时阶段剩余时间，单位：秒
    public int GetDelayLeftSeconds()
    {
        DateTime StartTime;
        DateTime EndTime;
        DateTime PreviewTime;
        DateTime DelayEndTime;
        GetTime(out StartTime, out EndTime, out PreviewTime, out DelayEndTime);
        // The result turns negative once the delay phase has passed.
        TimeSpan leftTimeSpan = DelayEndTime - UETimeUtil.GetServDateTime();
        return (int)leftTimeSpan.TotalSeconds;
    }

    /// 取得剩余时间(单位：秒),如果时间为0表示不限次
    public int GetLeftSeconds()
    {
        DateTime StartTime;
        DateTime EndTime;
        DateTime PreviewTime;
        DateTime DelayEndTime;
        GetTime(out StartTime, out EndTime, out PreviewTime, out DelayEndTime);
        // The result turns negative after the end time, and it is very large for windows without
        // an end.
        TimeSpan leftTimeSpan = EndTime - UETimeUtil.GetServDateTime();
        return (int)leftTimeSpan.TotalSeconds;
    }

    public string GetLeftTimeDesc()
    {
        return UIUtility.TimeToString2(GetLeftSeconds(), true); 
    }

    /// 取得条件类型按钮显示文本
    public string GetCondBtnText()
    {
        // The resource key is built from the numeric condition; for example, a condition value of
        // 3 reads "WELFARE_COND_3_BTN".
        return UEGlobal.GetString("WELFARE_COND_" + (int)GetCondition() + "_BTN");
    }

    /// 取得条件类型剩余时间显示文本
    public string GetCondLeftDesc()
    {
        return UEGlobal.GetString("WELFARE_COND_" + (int)GetCondition() + "_LEFT_DESC");
    }

    //点击去购买
    public void DoLink(string linkParam)
    {
        // The link manager receives an empty parameter, so linkParam is used only by the -2
        // purchase branch. A link ID of 0 or -1 does nothing.
        if (GetLinkID() > 0)
        {
            if(UEGlobal.GetLinkOperateMan() != null)
            {
                UEGlobal.GetLinkOperateMan().LinkOperate(GetLinkID(), string.Empty);
            }
        }
        else if(GetLinkID() == -2)
        {
            UEGlobal.BuyItem(linkParam);
        }
    }

    //获得服务器值或者本地存储值
    public int GetCurValue()
    {
        // A server value of 0 or more wins. Without a server record, or with a negative value, the
        // value is computed locally.
        if (mServerData != null && mServerData.award_value >= 0)
        {
            return mServerData.award_value;
        }
        else
        {
            return GetCurValueFromLocal();
        }
    }

    private int GetCurValueFromLocal()
    {
        UEWelfareMan welfareMan = UEGlobal.GetWelfareMan();
        if(welfareMan != null)
        {
            // Only sign-in, fight-value and level conditions have a local source; every other
            // condition, or a missing player or manager, gives 0.
            switch(GetCondition())
            {
                case UEWelfare.WelfareCondition.COND_ACC_SIGN_IN:
                    UEWelfareActivity singInActivity = welfareMan.GetSignInActivity();
                    if(singInActivity != null)
                    {
                        // Uses the separate sign-in activity's collected award count, not this
                        // activity's count.
                        return singInActivity.GetAwardCountByState(UEWelfare.BatchAwardState.Geted);
                    }
                    break;
                case UEWelfare.WelfareCondition.COND_FIGHT_VALUE:
                    if (UEGlobal.GetHostPlayer() != null)
                    {
                        return UEGlobal.GetHostPlayer().FightPower;
                    }
                    break;
                case UEWelfare.WelfareCondition.COND_LEVEL:
                    if (UEGlobal.GetHostPlayer() != null)
                    {
                        return UEGlobal.GetHostPlayer().Level;
                    }
                    break;
            }
        }
        return 0;
    }

    // 返回对应购买或者领取值
    public int GetPrice()
    {
        // Random-purchase activities charge the price for the next purchase; all others use
        // param2.
        if (GetCondition() == UEWelfare.WelfareCondition.COND_RAND)
        {
            return GetRandomBuyCostThisTime();
        }
        else
        {
            return GetParam2();
        }
    }

    //推送到主面板的优先级，负数或0不推送
    public int GetPushPriority()
    {
        if (mUIData != null)
        {
            return mUIData.push_priority;
        }
        return 0;
    }

    //达成推送条件
    public bool MeetPushCondition()
    {
        // Pushing is never done once the activity has expired, and with no conditions it is always
        // done.
        if(GetState() == ActivityState.OutofDate)
        {
            return false;
        }
        if (mPushAwardConds == null || mPushAwardConds.Length <= 0)
        {
            return true;
        }
        if (mPushAwardConds.Length == 1 && mPushAwardConds[0] != null)
        {
        //没限制
            if (mPushAwardConds[0].index == (int)ActivityAwardPushAwardIndex.PUSH_AWARD_NOT_CARE)
            {
                return true;
            }
            else if(mPushAwardConds[0].index == (int)ActivityAwardPushAwardIndex.PUSH_AWARD_ALL)
            {
                // With the ALL marker, every award must match the required state before the
                // activity is pushed. Without server data it is always pushed.
                if (mServerData != null)
                {
                    for (int a = 0; a < GetAwardCount(); a++)
                    {
                        if (!mPushAwardConds[0].MeetAwardState(GetAwardStateByIndex(a)))
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
        }
        // In the general case, the activity is pushed as soon as any listed award has not reached
        // its required state. A single condition whose index is neither marker also ends up here.
        for (int a = 0; a < mPushAwardConds.Length; a++)
        {
            if (mPushAwardConds[a] != null && !mPushAwardConds[a].MeetAwardState(GetAwardStateByIndex(mPushAwardConds[a].index)))
            {
                return true;
            }
        }
        return false;
    }
    
    public string GetPushName()
    {
        // Falls back from the name to title1 to title2, and returns null when all three are empty.
        if (!string.IsNullOrEmpty(GetName()))
        {
            return GetName();
        }
        else if (!string.IsNullOrEmpty(GetTitle1()))
        {
            return GetTitle1();
        }
        else if (!string.IsNullOrEmpty(GetTitle2()))
        {
            return GetTitle2();
        }
        return null;
    }

    /// 自上次检查后，活动状态是否发生变化（变得可购买）
    public bool CheckNewMark()
    {
        // Only absolute-time activities get the new mark. Once set, it stays until ClearNewMark.
        // The mark fires on the first change out of the out-of-date state; mLastState then takes
        // the new state, so a cleared mark stays cleared.
        if (GetOpenTimeType() == UEWelfare.OpenTimeType.AbsoluteTime)
        {
            // Once set, the mark keeps returning true on every call until ClearNewMark.
            if (!mIsNew)
            {
                if (mLastState == ActivityState.OutofDate)
                {
                    ActivityState curState = GetState();
                    if (curState != ActivityState.OutofDate)
                    {
                        mLastState = curState;
                        mIsNew = true;
                        return true;
                    }
                    mLastState = curState;
                }
            }
            else
            {
                return true;
            }
        }
        return false;
    }

    /// 是否已经设置为新活动
    public bool IsNew()
    {
        return mIsNew;
    }

    /// 清除页签新标记
    public void ClearNewMark()
    {
        mIsNew = false;
    }

    public bool IsTimeLimit()
    {
        // Absolute windows always count as limited, and so do open time types the code does not
        // recognize. Relative windows count as limited only when they have a period.
        if (GetOpenTimeType() == UEWelfare.OpenTimeType.Unlimited)
        {
            return false;
        }
        if (GetOpenTimeType() == UEWelfare.OpenTimeType.RelativeToRoleCreate || GetOpenTimeType() == UEWelfare.OpenTimeType.RelativeToServerOpen || GetOpenTimeType() == UEWelfare.OpenTimeType.RelativeToServerMerge)
        {
            if (GetPeriodTime() == 0)
            {
                return false;
            }
        }
        return true;
    }

    public int GetServerNumber(int index)
    {
        // Linear search by award index; the first match wins, and a missing entry gives -1.
        if (mServerData != null && mServerData.idxInfos != null && mServerData.idxInfos.Length > 0)
        {
            for (int a = 0; a < mServerData.idxInfos.Length; a++)
            {
                if (mServerData.idxInfos[a].idx == index)
                {
                    return mServerData.idxInfos[a].number;
                }
            }
        }
        return -1;
    }

    public bool CanCostBindCash()
    {
        // Only VIP, random and open-server activities can use bound cash, and only when param2 is
        // 0.
        if(GetCondition() == UEWelfare.WelfareCondition.COND_VIP ||
            GetCondition() == UEWelfare.WelfareCondition.COND_RAND ||
            GetCondition() == UEWelfare.WelfareCondition.COND_OPEN_SERVER
            )
        {
            return GetParam2() == 0;
        }
        return false;
    }

    public int GetRandomBuyLeftTimes()
    {
        if (mRandomAwardsCosts != null)
        {
            // For example, with prices "10,20,40" and award_value 1, there are 2 purchases left;
            // with award_value 3 there are 0.
            return mRandomAwardsCosts.Count - GetRandomBuyTimes();
        }
        return -1;
    }

    private int GetRandomBuyTimes()
    {
        if(mRandomAwardsCosts != null && mServerData != null)
        {
            // The server's award_value is the number of purchases already made. Without server
            // data this is 0, so the first price is shown.
            return mServerData.award_value;
        }
        return 0;
    }

    private int GetRandomBuyCostThisTime()
    {
        if(mRandomAwardsCosts != null)
        {
            int times = GetRandomBuyTimes();
            // For prices "10,20,40": 0 purchases cost 10, 1 costs 20, and 3 or more give -1.
            if(times >= 0 && times < mRandomAwardsCosts.Count)
            {
                return mRandomAwardsCosts[times];
            }
        }
        return -1;
    }

    public bool IsBuyBackActivity()
    {
        return GetID() == -2;
    }

    public bool IsOpenServerActivity()
    {
        return GetCondition() == UEWelfare.WelfareCondition.COND_OPEN_SERVER;
    }

    public int GetOpenServerActivityMinPlayerLevel()
    {
        return GetParam1();
    }

    public bool IsOpenServerAwardIndex(int awardIdx)
    {
        if (mServerData != null)
        {
            // award_value is 1-based and awardIdx is 0-based, so award_value 2 matches index 1.
            return mServerData.award_value - 1 == awardIdx;
        }
        return false;
    }

    /// <summary>
    /// Server progress for one activity. Its field-by-field Equals decides whether SetServerData
    /// fires the change callback.
    /// </summary>
    public class ServerDataInfo
    {
      public uint tid = 0;
      public byte award_qualification = 0;
      public int award_value; // byCond
      public int award_idx = 0;
      public int award_mask = 0;
      public int last_award_time; //内部天，GM

      public IndexInfo[] idxInfos = null;

        public override bool Equals(object obj)
        {
            ServerDataInfo targetInfo = obj as ServerDataInfo;
            if (targetInfo == null)
            {
                return false;
            }
            if (tid != targetInfo.tid)
            {
                return false;
            }
            if (award_qualification != targetInfo.award_qualification)
            {
                return false;
            }
            if (award_idx != targetInfo.award_idx)
            {
                return false;
            }
            if (award_mask != targetInfo.award_mask)
            {
                return false;
            }
            if (award_value != targetInfo.award_value)
            {
                return false;
            }
            if (last_award_time != targetInfo.last_award_time)
            {
                return false;
            }

            // A null idxInfos array equals only another null array. Otherwise the arrays must
            // match in length and element by element, in order.
            if (idxInfos == null && targetInfo.idxInfos != null)
            {
                return false;
            }
            if (idxInfos != null && targetInfo.idxInfos == null)
            {
                return false;
            }
            if (idxInfos != null && targetInfo.idxInfos != null)
            {
                if (idxInfos.Length != targetInfo.idxInfos.Length)
                {
                    return false;
                }
                for (int i = 0; i < idxInfos.Length;i++)
                {
                    if (!object.Equals(idxInfos[i], targetInfo.idxInfos[i]))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        //idx累计购买类型...某奖励的可领取次数
        public class IndexInfo
        {
            public int idx;
            public int number = 0;

            /// <summary>
            /// Equal when both the award index and its number match.
            /// </summary>
            public override bool Equals(object obj)
            {
                IndexInfo targetInfo = obj as IndexInfo;
                if (targetInfo == null)
                {
                    return false;
                }
                if (idx != targetInfo.idx)
                {
                    return false;
                }
                if (number != targetInfo.number)
                {
                    return false;
                }
                return true;
            }
        }
    }

    /// 推送条件
    private class PushAwardCondition
    {
        /// <summary>
        /// Award index to check, or one of the ActivityAwardPushAwardIndex markers.
        /// </summary>
        public int index;
        /// <summary>
        /// Required award state as an integer, compared with BatchAwardState values. It defaults to
        /// 2 when no state is given.
        /// </summary>
        public int state;

        /// 是否满足推送条件
        public bool MeetAwardState(UEWelfare.BatchAwardState awardState)
        {
            // State 3 accepts either Unfinished or Geted; any other value must equal the award
            // state's numeric value exactly.
            if(state == 3)
            {
                if(awardState == UEWelfare.BatchAwardState.Unfinished || awardState == UEWelfare.BatchAwardState.Geted)
                {
                    return true;
                }
                return false;
            }
            return state == (int)awardState;
        }
    }
}
