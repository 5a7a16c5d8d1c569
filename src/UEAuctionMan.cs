using System.Collections.Generic;
using UnityEngine;
using GNET;
using GNET.Common;
using GNET.Rpcdata;

/// <summary>
/// The auction house: the search filters, sort order and page that the search dialogs set, the
/// host's own listings (on sale, sold, taken off), the number of sale slots and the tax.
/// </summary>
public class UEAuctionMan
{
    public enum AUCTIONCELL_STATE
    {
        SELL,       // on sale
        SOLD,       // sold: the money waits in a mail
        OFF,        // ran out or taken off: the item waits in a mail
    }

    public enum SearchType
    {
        Condition = 0,      // by item types
        Name = 1,           // by item name
    }

    public enum PRIOR_TYPE
    {
        PRICE = 0,
        QUALITY = 1,
        USE_LEVEL = 2,
    }

    public enum SORT_TYPE
    {
        LOW_TO_HIGHT = 0,
        HIGHT_TO_LOW = 1,
    }

    public class SortCondition
    {
        public PRIOR_TYPE PriorType = PRIOR_TYPE.PRICE;
        public SORT_TYPE Price_sort = SORT_TYPE.LOW_TO_HIGHT;
        public SORT_TYPE Quality_sort = SORT_TYPE.HIGHT_TO_LOW;
        public SORT_TYPE Use_level_sort = SORT_TYPE.HIGHT_TO_LOW;
    }

    // One of the host's listings.
    public class AuctionInfo
    {
        public AUCTIONCELL_STATE state;
        public long AuctionId;
        public int MailId;              // the mail that holds a sold or returned item
        public uint ItemId;
        public int Count;
        public uint Price;
        public int EndTime;
        public UEIvtrItem Item;
    }

    public const int DEFAULT_BAR_COUNT = 16;    // sale slots before any is unlocked

    List<AuctionInfo> mAuctionList = new List<AuctionInfo>();
    SortCondition mSortCondition = new SortCondition();

    public int CurMainType { get; set; }
    public int CurSubType { get; set; }
    public int CurLeafType { get; set; }
    public SearchType CurSearchType { get; set; }
    public string CurSearchName { get; set; }
    public int CurPage { get; set; }
    public int TotalPage { get; set; }
    public int HostBarlock { get; set; }
    public bool HaveSoldAuction { get; set; }

    public UEAuctionMan()
    {
        HostBarlock = DEFAULT_BAR_COUNT;
        CurSearchName = string.Empty;
    }

    public List<AuctionInfo> AuctionList
    {
        get { return mAuctionList; }
    }

    public SortCondition CurSortConditon
    {
        get { return mSortCondition; }
    }

    static UEIvtrItem MakeItem(AuctionItemInfo info)
    {
        if (info == null || info.item_id == 0)
        {
            return null;
        }
        byte[] detail = info.item != null && info.item.size() > 0 ? info.item.getBytes() : null;
        return UEIvtrItem.CreateItem(info.item_id, 0, info.count, detail);
    }

    public AuctionInfo GetAuctionInfo(AuctionDetail detail, AUCTIONCELL_STATE state)
    {
        AuctionInfo info = new AuctionInfo();
        info.state = state;
        info.AuctionId = detail.auction_id;
        info.EndTime = detail.end_time;
        if (detail.info != null)
        {
            info.ItemId = detail.info.item_id;
            info.Count = detail.info.count;
            info.Price = detail.info.price;
            info.Item = MakeItem(detail.info);
        }
        return info;
    }

    public AuctionInfo GetAuctionInfo(Mail mail, AUCTIONCELL_STATE state)
    {
        AuctionInfo info = new AuctionInfo();
        info.state = state;
        info.MailId = mail.header != null ? mail.header.id : 0;
        info.EndTime = mail.header != null ? mail.header.send_time : 0;
        if (mail.attach_item != null)
        {
            info.ItemId = mail.attach_item.item_id;
            info.Count = mail.attach_item.count;
            info.Price = state == AUCTIONCELL_STATE.SOLD ? mail.attach_money : mail.attach_item.price;
            info.Item = MakeItem(mail.attach_item);
        }
        return info;
    }

    // Something of the host's was sold and its money waits.
    public void CheckHaveSoldAuciton()
    {
        HaveSoldAuction = false;
        for (int i = 0; i < mAuctionList.Count; i++)
        {
            if (mAuctionList[i].state == AUCTIONCELL_STATE.SOLD)
            {
                HaveSoldAuction = true;
                return;
            }
        }
    }

    // Share of the price the house keeps, by the host's VIP level.
    public float GetTax()
    {
        VIP_CONFIG config = UEDataUtil.GetVipConfig();
        int vip = UEGlobal.GetHostVipLevel();
        if (config == null || vip < 0 || vip >= config.level_conf.Length || config.level_conf[vip] == null)
        {
            return 0;
        }
        return config.level_conf[vip].auction_tax;
    }

    // Asks for the current page with the current filters and order.
    public void AuctionSearch()
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }
        AuctionListWithFilters p = new AuctionListWithFilters();
        p.roleid = UEGlobal.GetHostPlayerID();
        p.search_type = (byte)CurSearchType;
        p.main_type = CurMainType;
        p.sub_type = CurSubType;
        p.leaf_type = CurLeafType;
        p.name = Octets.wrap(CurSearchName != null ? CurSearchName : string.Empty, "UNICODE");
        p.prior_type = (byte)mSortCondition.PriorType;
        p.price_sort = (byte)mSortCondition.Price_sort;
        p.quality_sort = (byte)mSortCondition.Quality_sort;
        p.level_sort = (byte)mSortCondition.Use_level_sort;
        p.begin = Mathf.Max(0, CurPage);
        session.SendNetData(p);
    }
}
