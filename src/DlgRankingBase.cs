using System.Collections.Generic;
using UnityEngine;
using GNET.Common;
using GNET.Rpcdata;

/// <summary>
/// A ranking page: asks for one page of a ranking table at a time (the subclass sends the
/// request), keeps the pages that arrived, and fills its scroll view with the current page's rows.
/// </summary>
public class DlgRankingBase : DlgPanel
{
    // One page of a ranking as the server sends it.
    public class PageData
    {
        public int pageid;
        public RpcDataVector<TopItem> items;
    }

    public const int PAGE_CELL_COUNT = 10;

    public DlgGridView ScrollView;
    public DlgButton PrevBtn;
    public DlgButton NextBtn;
    public UILabel PageLabel;

    protected Dictionary<int, PageData> _data = new Dictionary<int, PageData>();
    protected int REQUEST_ID = 0;       // the ranking table
    protected int curIndex = 0;         // the page shown
    private int mPageCount = 1;
    private static DlgRankingBase msAsking;     // the page that asked last

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (PrevBtn != null)
        {
            PrevBtn.SetOnClickCallback(OnPrevClick);
        }
        if (NextBtn != null)
        {
            NextBtn.SetOnClickCallback(OnNextClick);
        }
    }

    // Shows the ranking table requestId from its first page.
    public void Init(int requestId)
    {
        if (!mIsInited)
        {
            Init();
        }
        REQUEST_ID = requestId;
        msAsking = this;
        _data.Clear();
        mPageCount = 1;
        RequestPageData(0);
        RefreshView();
    }

    protected virtual void RequestPageData(int pageIndex)
    {
        curIndex = pageIndex;
    }

    protected virtual void OnCreateScrollCell(DlgGridCell item, int index)
    {
        DlgRankCell cell = item.GetComponent<DlgRankCell>();
        PageData page;
        if (cell != null && _data.TryGetValue(curIndex, out page) && page != null && index < page.items.Count)
        {
            cell.Init(page.items[index], page.pageid * PAGE_CELL_COUNT + index + 1);
        }
    }

    // A page of the table arrived; pageCount is the number of pages the table has.
    public void OnPageData(int tableId, int pageId, int pageCount, RpcDataVector<TopItem> items)
    {
        if (tableId != REQUEST_ID && tableId != REQUEST_ID + 2000)
        {
            return;
        }
        PageData page = new PageData();
        page.pageid = pageId;
        page.items = items != null ? items : new RpcDataVector<TopItem>();
        _data[pageId] = page;
        mPageCount = Mathf.Max(1, pageCount);
        if (pageId == curIndex)
        {
            RefreshView();
        }
    }

    // GetTopTable_Re: a page for the ranking page that asked
    public static int On_Protocol_GetTopTable_Re(GNET.Protocol protocol)
    {
        GNET.GetTopTable_Re p = protocol as GNET.GetTopTable_Re;
        if (p != null && msAsking != null && msAsking.IsShow())
        {
            msAsking.OnPageData(p.table_id, p.page, p.page_count, p.items);
        }
        return 0;
    }

    void RefreshView()
    {
        PageData page;
        int count = _data.TryGetValue(curIndex, out page) && page != null ? page.items.Count : 0;
        if (ScrollView != null)
        {
            ScrollView.Init(count, OnCreateScrollCell, null);
            ScrollView.UpdateView(-1);
        }
        if (PageLabel != null)
        {
            PageLabel.text = (curIndex + 1) + "/" + mPageCount;
        }
    }

    void ShowPage(int pageIndex)
    {
        if (pageIndex < 0 || pageIndex >= mPageCount)
        {
            return;
        }
        if (_data.ContainsKey(pageIndex))
        {
            curIndex = pageIndex;
        }
        else
        {
            RequestPageData(pageIndex);
        }
        RefreshView();
    }

    void OnPrevClick()
    {
        ShowPage(curIndex - 1);
    }

    void OnNextClick()
    {
        ShowPage(curIndex + 1);
    }
}
