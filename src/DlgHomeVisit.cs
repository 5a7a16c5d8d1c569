/*
 * Lists homes that can be visited, a page at a time, grouped by indoor type and ordered by house
 * id within each group. OnInit wires the page buttons, shows the current world's name and creates
 * one empty group per indoor type id from the client config. InitVisitList takes the house list
 * and a page size, works out the page count and the size of the last page, and calls SortData to
 * flatten the groups into resultdata. ReFresh then sizes the scroll view for the current page, and
 * the cell callback offsets its index by startIndex into resultdata. The page buttons move
 * curPageIndex, update the graying and call ReFresh.
 */
using System.Collections.Generic;
using UnityEngine;
using GNET;
using GNET.Common;
using GNET.Rpcdata;
/// <summary>
/// 家园拜访界面
/// </summary>
public class DlgHomeVisit : DlgPanel
{
    /// <summary>
    /// scrollview列表
    /// </summary>
    public DlgScrollView scrollview1;
    /// <summary>
    ///当前服务器名称
    /// </summary>
    public UILabel worldName_Label;
     /// <summary>
    /// 页数信息
    /// </summary>
    public UILabel pageinfo_Label;
    /// <summary>
    /// 下一页
    /// </summary>
    public DlgButton nextPage_Btn;
    /// <summary>
    /// 上一页
    /// </summary>
    public DlgButton prePage_Btn;

    /// <summary>
    /// Suffix "/N" appended to the current page number in pageinfo_Label.
    /// </summary>
    private string totalpage_Str;
    private RpcDataVector<HouseItem> housedata;
    private int cell_Per_Page;
    /// <summary>
    /// Number of houses on the final page; between 1 and cell_Per_Page once a non-empty list is
    /// loaded.
    /// </summary>
    private int LastPageCellNum;
    /// <summary>
    /// 总页数
    /// </summary>
    int pageTotalNum = 1;

    /// <summary>
    /// Keys are indoor type ids from the client config, filled once in OnInit; houses whose type is
    /// not a key are left out of resultdata.
    /// </summary>
    private Dictionary<int, List<HouseItem>> sortedHouseData = new Dictionary<int, List<HouseItem>>();
    /// <summary>
    /// Flat, grouped and sorted copy of housedata that the scroll cells index into.
    /// </summary>
    private List<HouseItem> resultdata = new List<HouseItem>();
	/// <summary>
	/// 当前页数
	/// </summary>
	int curPageIndex = 1;
	/// <summary>
	/// 当前单页起始索引
	/// </summary>
	int startIndex = -1;
	/// <summary>
	/// 当前单页截止索引
	/// </summary>
	int splitIndex = -1;
    public override void OnInit()
    {
        base.OnInit();
        if (scrollview1 != null)
        {
            scrollview1.Init(0, null, null);
            scrollview1.UpdateView(-1);
        }
        if (nextPage_Btn != null)
        {
            nextPage_Btn.SetOnClickCallback(OnNextPageBtnClickCallBack);
        }
        if (prePage_Btn != null)
        {
            prePage_Btn.SetOnClickCallback(OnPrePageBtnClickCallBack);
        }
        if (worldName_Label != null)
        {
            UEWorld world = UEGlobal.GetCurWorld();
            if (world != null)
            {
                InstanceInfo instInfo = world.InstInfo;
                if (instInfo != null)
                {
                    worldName_Label.text = instInfo.Name;
                }
            }
        }

        UEClientSpecialConf clientConf = UEGlobal.GetClientSpecialConf();
        if (clientConf == null)
        {
            return;
        }

        int[] typeId = clientConf.indoorTypeTids;
		if (typeId == null)
		{
		    return;
		}

		for (int i = typeId.Length - 1; i >= 0; i--)
		{
		    // Dictionary.Add throws if the config repeats a type id. Types are inserted from the
		    // last array entry to the first.
		    sortedHouseData.Add(typeId[i], new List<HouseItem>());
		}
    }

	public void InitVisitList(int cellperpage, GNET.Common.RpcDataVector<HouseItem> data)
	{
        // A null list or a non-positive page size clears the list and hides the page label, but
        // leaves the page buttons as they were.
        if (data == null || (cellperpage <= 0))
        {
            //清空拜访列表
            if (this.pageinfo_Label != null)
            {
                this.pageinfo_Label.gameObject.SetActive(false);
            }
            if (scrollview1 != null)
            {
                scrollview1.Init(0, null, null);
                scrollview1.UpdateView(-1);
            }

            return;
        }
		cell_Per_Page = cellperpage;
		housedata = data;
		if (housedata.Count <= cell_Per_Page)
		{
			pageTotalNum = 1;
			LastPageCellNum = housedata.Count;
		}
		else
		{
			// Example: 25 houses at 10 per page gives 25/10 + 1 = 3 pages with 5 on the last. 20
			// houses gives 3, then remainder 0 corrects it to 2 pages with 10 on the last.
			pageTotalNum = housedata.Count / cell_Per_Page + 1;
			LastPageCellNum = housedata.Count % cell_Per_Page;
			if (LastPageCellNum == 0)
			{
				pageTotalNum--;
				LastPageCellNum = cell_Per_Page;
			}
		}
		curPageIndex = 1;
		totalpage_Str = "/" + pageTotalNum.ToString();
		if (housedata.Count == 0)
		{
			if (this.pageinfo_Label != null)
			{
				this.pageinfo_Label.gameObject.SetActive(false);
			}
			if (this.prePage_Btn != null)
			{
				this.prePage_Btn.gameObject.SetActive(false);
			}
			if (this.nextPage_Btn != null)
			{
				this.nextPage_Btn.gameObject.SetActive(false);
			}
			if (scrollview1 != null)
			{
				scrollview1.Init(0, null, null);
				scrollview1.UpdateView(-1);
			}
			return;
		}
		if (pageTotalNum == 1)
		{
			if (this.prePage_Btn != null)
			{
				this.prePage_Btn.gameObject.SetActive(false);
			}
			if (this.nextPage_Btn != null)
			{
				this.nextPage_Btn.gameObject.SetActive(false);
			}
		}
		else
		{
			if (this.prePage_Btn != null)
			{
				this.prePage_Btn.gameObject.SetActive(true);
			}
			if (this.nextPage_Btn != null)
			{
				this.nextPage_Btn.gameObject.SetActive(true);
			}
		}
		if (this.pageinfo_Label != null)
		{
			this.pageinfo_Label.gameObject.SetActive(true);
			this.pageinfo_Label.text = curPageIndex + totalpage_Str;
		}

        SortData();

		ReFresh();
	}

	//下一页按钮监听
	private void OnNextPageBtnClickCallBack()
	{
		// Grays the previous button when leaving page 1 and the next button when arriving at the
		// last page. Example with 3 pages: 1→2 enables previous, 2→3 grays next.
		if (pageTotalNum > 1 && curPageIndex < pageTotalNum)
		{
			if (curPageIndex == 1)
			{
				this.prePage_Btn.SetGray(false);
			}
			if (curPageIndex == pageTotalNum - 1)
			{
				this.nextPage_Btn.SetGray(true);
			}
			this.curPageIndex++;
			if (this.pageinfo_Label != null)
			{
				this.pageinfo_Label.text = curPageIndex + totalpage_Str;
			}
			this.ReFresh();
		}

	}
	//上一页按钮监听
	private void OnPrePageBtnClickCallBack()
	{
		// Mirror of the next-page logic: arriving at page 1 grays previous, and leaving the last
		// page enables next.
		if (pageTotalNum > 1 && curPageIndex > 1)
		{
			if (curPageIndex == 2)
			{
				this.prePage_Btn.SetGray(true);
			}
			if (curPageIndex == pageTotalNum)
			{
				this.nextPage_Btn.SetGray(false);
			}
			this.curPageIndex--;
			if (this.pageinfo_Label != null)
			{
				this.pageinfo_Label.text = curPageIndex + totalpage_Str;
			}
			this.ReFresh();
		}
	}
	//刷新界面
	private void ReFresh()
	{
		int pagesize = 0;//当前页传递给scrollview的数据数量
		if (curPageIndex == pageTotalNum)
		{
			// Example: page 3 of 3 with 10 per page gives startIndex 20 and LastPageCellNum rows.
			// Earlier pages get a full cell_Per_Page rows.
			startIndex = (curPageIndex - 1) * cell_Per_Page;
			if (LastPageCellNum == 1)
			{
				pagesize = 1;
			}
			else
			{
				pagesize = LastPageCellNum;
			}
		}
		else
		{
			startIndex = (curPageIndex - 1) * cell_Per_Page;
			if (cell_Per_Page == 1)
			{
				pagesize = 1;
			}
			else
			{
				pagesize = cell_Per_Page;
			}
		}
		if (scrollview1 != null)
		{
			scrollview1.Init(pagesize, OnHomeVisitCellCreateCallBack1, null);
			scrollview1.UpdateView(-1);
		}
	}
    /// <summary>
    /// 创建拜访列表的cell
    /// </summary>
    void OnHomeVisitCellCreateCallBack1(DlgGridCell cell, int index)
    {
        DlgHomeVisitCell homeVisitCell = cell as DlgHomeVisitCell;
        if (startIndex >= 0 && resultdata != null)
        {
            // Maps a row of the current page to its absolute position in resultdata; the bounds
            // check skips rows past its end, which can happen when some houses were left out by
            // SortData.
            int displayIndex = startIndex + index;
            if (displayIndex < resultdata.Count && displayIndex >=0 && homeVisitCell != null && resultdata[displayIndex] != null)
            {
                homeVisitCell.SetCellInfo(resultdata[displayIndex]);
            }
        }
    }
    void SortData()
    {
        if (housedata == null)
        {
            return;
        }

        if (sortedHouseData != null)
        {
            // Groups are emptied, not removed, so the type keys created in OnInit survive repeated
            // loads.
            var enumerator = sortedHouseData.GetEnumerator();
            while (enumerator.MoveNext())
            {
                enumerator.Current.Value.Clear();
            }
        }
        
        for (int i = 0; i < housedata.Count; i++)
        {
            if (housedata[i] != null)
            {
                HouseItem item = housedata[i] as HouseItem;
                List<HouseItem> v;
                // Only houses whose indoor_tid is a configured type are kept.
                if (item != null && sortedHouseData.TryGetValue(item.indoor_tid, out v))
                {
                    v.Add(item);
                }
            }
        }

        resultdata.Clear();

        if (sortedHouseData != null)
        {
            var enumerator = sortedHouseData.GetEnumerator();
            while (enumerator.MoveNext())
            {
                SortDataByHouseId(enumerator.Current.Value);
                // Groups are appended in the dictionary's enumeration order, each already sorted
                // by house id.
                resultdata.AddRange(enumerator.Current.Value);
            }
        }
    }

    void SortDataByHouseId(List<HouseItem> inputList)
    {
        //没数据
        if (inputList == null)
        {
            return;
        }

        //一条数据
        if (inputList.Count <= 1)
        {
            return;
        }

        // Ascending by house_id. Lists with zero or one entry return early above.
        inputList.Sort((x, y) => x.house_id.CompareTo(y.house_id));
    }
}
