/// <summary>
/// Keeps a per-item-id record of how many daily exchanges are left and how many are allowed in
/// total. Init creates the map and seeds it from the exchange store configs: each store's
/// daily-limit item gets its configured limit as both its rest and its total count. Server data
/// messages set the rest count to limit minus count. They update existing entries in place, add new
/// ones, and then refresh the exchange dialog if it is open. Both getters report -1 and false for
/// an unknown id.
/// </summary>
public class UEDailyExchangeLimitMan
{
    /// <summary>
    /// Keyed by item id. Filled by both Init and the server data handler, in either order.
    /// </summary>
    System.Collections.Generic.Dictionary<uint, limititeminfo> limitItems;
    public UEDailyExchangeLimitMan()
    {
    }
    public bool Init()
    {
        // Counts that came before Init stay; the store's entries only fill in the others.
        if (limitItems == null)
        {
            limitItems = new System.Collections.Generic.Dictionary<uint, limititeminfo>();
        }
        TryGetSomeLimitItemInfoFromExchangeStore();

        return true;
    }
    public bool GetItemRestTimes(uint tid, out int result)
    {
        result = -1;
        limititeminfo info;
        if (limitItems.TryGetValue(tid, out info))
        {
            result = info.restTime;
            return true;
        }
        return false;
    }
    public bool GetItemTotalTimes(uint tid, out int result)
    {
        result = -1;
        limititeminfo info;
        if (limitItems.TryGetValue(tid, out info))
        {
            result = info.totalTime;
            return true;
        }
        return false;
    }

    public void On_GSCmd_Daily_Exchange_Limit_DATA(UEGSS2CExchangeLimitItemInfo cmd)
    {
        if (cmd == null)
        {
            return;
        }
        if (limitItems == null)
        {
            limitItems = new System.Collections.Generic.Dictionary<uint, limititeminfo>();
        }
        if (cmd.items != null && cmd.item_count > 0)
        {
            for (int i = 0; i < cmd.item_count; i++)
            {
                
                // For example, a limit of 5 with a count of 2 gives a rest of 3; a negative result
                // is stored as is.
                int rest = cmd.items[i].limit - cmd.items[i].count;                
                if (limitItems.ContainsKey((uint)cmd.items[i].id))
                {
                    // limititeminfo is a class, so changing info updates the stored entry, and its
                    // totalTime is left untouched.
                    limititeminfo info = limitItems[(uint)cmd.items[i].id];
                    info.restTime = rest;
                }
                else
                {
                    limititeminfo newinfo = new limititeminfo(rest, cmd.items[i].limit);
                    limitItems.Add((uint)cmd.items[i].id, newinfo);
                }
            }
            //刷新兑换界面
            DlgExchange dlg = UEGlobal.GetUIMan().GetDialog<DlgExchange>();
            if (dlg != null)
            {
                dlg.UpdateLimitItem();
            }            
        }
    }
    void TryGetSomeLimitItemInfoFromExchangeStore()
    {
        System.Collections.Generic.List<UIDataExchange> list = UIDataUtil.GetLstExchange();
        if (list != null)
        {
            DATA_TYPE dataType;
            for (int i = 0; i < list.Count; i++)
            {
                EXCHANGE_STORE_CONFIG store = UEGlobal.GetDataMan().GetData((uint)list[i].shop_tid, ID_SPACE.ID_SPACE_CONFIG, out dataType) as EXCHANGE_STORE_CONFIG;
                if (store != null)
                {
                    DAILY_EXCHANGE_LIMIT_ITEM_CONFIG limitItem = UEGlobal.GetDataMan().GetData((uint)store.daily_limit_item_tid, ID_SPACE.ID_SPACE_CONFIG, out dataType) as DAILY_EXCHANGE_LIMIT_ITEM_CONFIG;
                    // Zero item ids are skipped. The ContainsKey check keeps Add from throwing
                    // when two stores share a limit item or the server already sent that id.
                    if (limitItem != null && limitItem.item_tid != 0 && !limitItems.ContainsKey((uint)limitItem.item_tid))
                        limitItems.Add((uint)limitItem.item_tid, new limititeminfo(limitItem.limit_times, limitItem.limit_times));
                }
            }
        }

    }
    class limititeminfo
    {
        public int restTime;
        public int totalTime;

        public limititeminfo(int inputresttime, int inputtotaltime)
        {
            this.restTime = inputresttime;
            this.totalTime = inputtotaltime;
        }
    }
}
