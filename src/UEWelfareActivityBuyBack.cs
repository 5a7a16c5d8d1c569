/*
 * Buy-back welfare activity. InitAwards turns each buy-back template into BatchAward tiers: one
 * tier per parsed id in the template's comma-separated award list, each with the template's prices
 * and a level range taken from its level list. Server buy-back info arrives through
 * OnReceiveServerBuyBackActivityData, where it is stored and the info-changed callback fires.
 * Remaining times, total cost and the activity state are then derived from that data and the
 * tiers.
 */
using System;
using System.Collections.Generic;
using UEngine;
using UEngine.Win.UI;

public class UEWelfareActivityBuyBack : UEWelfareActivity
{
    private GNET.UEGSS2CBuyBackActivityInfo mBuyBackServerData;

    public UEWelfareActivityBuyBack()
    {
    }

    /// <summary>
    /// Replaces the base award build. Tiers from all templates go into one array, which replaces
    /// mAwards even when it is empty.
    /// </summary>
    protected override void InitAwards()
    {
        List<UIDataBuyBack> LstBuyBackTempl = UIDataUtil.GetLstBuyBackTempl();
        List<UEWelfare.BatchAward> lstAward = new List<UEWelfare.BatchAward>();
        if (LstBuyBackTempl != null && LstBuyBackTempl.Count > 0)
        {
            for (int i = 0; i < LstBuyBackTempl.Count; i++)
            {
                UIDataBuyBack UIDataBuyBackTmp = LstBuyBackTempl[i];
                if (UIDataBuyBackTmp != null && !string.IsNullOrEmpty(UIDataBuyBackTmp.award_content_id_list))
                {
                    string[] awardIDList = UIDataBuyBackTmp.award_content_id_list.Split(new char[]
                    {
                        ','
                    });
                    // Level entries pair with award positions: entry idx is a tier's minimum level
                    // and entry idx+1 its maximum.
                    string[] levelList = UIDataBuyBackTmp.level_list.Split(new char[]
                    {
                        ','
                    });
                    if (awardIDList != null && awardIDList.Length > 0)
                    {
                        // Ids that fail to parse are dropped, so later ids move down a position
                        // and pair with earlier level entries. Example: "10,x,12" gives ids 10 and
                        // 12 at positions 0 and 1.
                        List<int> lstId = new List<int>();
                        for (int j = 0; j < awardIDList.Length; j++)
                        {
                            int tmpId;
                            if (int.TryParse(awardIDList[j], out tmpId))
                            {
                                lstId.Add(tmpId);
                            }
                        }
                        if (lstId != null && lstId.Count > 0)
                        {
                            for (int idx = 0; idx < lstId.Count; idx++)
                            {
                                int doubleVip = 0;
                                int threshold = 0;
                                string itemID = null;
                                int limitVip = 0;
                                int num = 0;
                                int price = UIDataBuyBackTmp.price;
                                int oriPrice = UIDataBuyBackTmp.ori_price;
                                int weight = 0;
                                int minLevel = 0;
                                // Example: level list "30,40,50" gives tier 0 the range [30,40),
                                // tier 1 [40,50) and tier 2 [50, int max). A present but
                                // unparsable entry sets that bound to 0, because TryParse writes 0
                                // on failure.
                                if (idx >= 0 && idx < levelList.Length && !string.IsNullOrEmpty(levelList[idx]))
                                {
                                    int.TryParse(levelList[idx], out minLevel);
                                }
                                int maxLevel = 2147483647;
                                if (idx + 1 >= 0 && idx + 1 < levelList.Length && !string.IsNullOrEmpty(levelList[idx + 1]))
                                {
                                    int.TryParse(levelList[idx + 1], out maxLevel);
                                }
                                // The tier index counts within its own template, so tiers of
                                // different templates can share an index. Count, threshold, VIP
                                // and weight stay 0, and remaining counts come from server data
                                // instead.
                                UEWelfare.BatchAward item = new UEWelfare.BatchAward(this, idx, doubleVip, threshold, itemID, limitVip, num, price, oriPrice, weight);
                                item.InitAward(lstId[idx]);
                                item.SetBuyBackTempl(UIDataBuyBackTmp);
                                item.SetLevelLimit(minLevel, maxLevel);
                                lstAward.Add(item);
                            }
                        }
                    }
                }
            }
        }
        this.mAwards = lstAward.ToArray();
    }

    /// <summary>
    /// The whole message is stored, replacing any earlier data, before listeners are notified, so
    /// they read the new data.
    /// </summary>
    public void OnReceiveServerBuyBackActivityData(GNET.UEGSS2CBuyBackActivityInfo cmd)
    {
        this.mBuyBackServerData = cmd;
        if (this.mOnInfoChanged != null)
        {
            this.mOnInfoChanged();
        }
    }

    /// <summary>
    /// Searches the server entries linearly by template id. Returns 0 when no data has arrived or
    /// no entry matches.
    /// </summary>
    public int GetLeftTimes(uint buyBackID)
    {
        if (this.mBuyBackServerData != null)
        {
            for (int i = 0; i < this.mBuyBackServerData.infos.Length; i++)
            {
                if (this.mBuyBackServerData.infos[i].tid == buyBackID)
                {
                    return this.mBuyBackServerData.infos[i].times;
                }
            }
        }
        return 0;
    }

    private UEWelfare.BatchAward GetAwardByBuyBackID(uint buyBackID)
    {
        if (this.mAwards != null)
        {
            for (int i = 0; i < this.mAwards.Length; i++)
            {
                if (this.mAwards[i] != null && this.mAwards[i].GetBuyBackID() == buyBackID)
                {
                    return this.mAwards[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Sums price times remaining count over the base class's award list. Example: two tiers priced
    /// 60 and 30 with 2 and 1 left give 150.
    /// </summary>
    public int GetBuyAllCost()
    {
        int result = 0;
        List<UEWelfare.BatchAward> awards = base.GetAwards();
        if (awards != null)
        {
            for (int i = 0; i < awards.Count; i++)
            {
                if (awards[i] != null)
                {
                    result += awards[i].GetPrice() * awards[i].GetNumber();
                }
            }
        }
        return result;
    }

    /// <summary>
    /// This override uses no dates. The activity is Doing while any tier can show and OutofDate
    /// otherwise, for example once every tier's remaining count reaches 0.
    /// </summary>
    public override UEWelfareActivity.ActivityState GetState()
    {
        if (base.HasCanShowAward())
        {
            return UEWelfareActivity.ActivityState.Doing;
        }
        return UEWelfareActivity.ActivityState.OutofDate;
    }
}
