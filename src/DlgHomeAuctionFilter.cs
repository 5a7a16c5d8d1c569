/*
 * Drives a paged home-auction browser: a left list of home worlds, each marked open or locked, and
 * a right list of the houses in the chosen world, eight per page. OnInit reads the world ids from
 * the client config, builds their display names and calls ReFreshPage, which recomputes the open
 * flags, rebuilds the left list and sends the house-list and world-open countdown queries. When
 * SetHomeAllHouseData stores a reply it sets isneedrefresh, and Tick then selects the current left
 * cell again, so OnSelectHomeTypeCell filters homeInfoList into resultList, sorts it by house id
 * and slices the current page into displayList. Tick also re-reads the HOUSECASH_ITEM_ID item
 * count each second and polls house data again 30 seconds after each stored reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GNET;
/// <summary>
/// The three House_Info lists are a pipeline owned by this dialog. homeInfoList is the full server
/// list and is patched in place by UpdateHouseInfo. resultList is the filtered, sorted subset for
/// the selected left cell. displayList is the current page slice that the cell callbacks read by
/// index. All three hold the same House_Info objects, so an in-place patch shows up in every list.
/// </summary>
public class DlgHomeAuctionFilter : DlgPanel
{
    /// <summary>
    /// Timer period in milliseconds for the item count label; Tick feeds both counters with
    /// Time.deltaTime scaled to milliseconds.
    /// </summary>
    private const int FRESH_PERIOD = 1000;

	
    /// <summary>
    /// Houses per page; e.g. 17 matches give pages of 8, 8 and 1.
    /// </summary>
    private const int CellPerPage = 8;

    // 家园领取令物品ID
    private const uint HOUSECASH_ITEM_ID = 2523;

    // 竞拍数据刷新频率
    const int DATA_FRESH_PERIOD = 30000;

    // 帮助信息按钮
    public DlgButton help_Btn;
    
    // 领取令数量Label
    public UILabel homeCash_Label;

    // 领取令领取按钮
    public DlgButton homeCash_Button;
    
    // 家园领取令Sprite
    public UISprite homeCash_Sprite;

    // 刷新家园领取令数量计数器
    UECounter fresh_counter = null;

    // 家园列表
    public DlgFoldingScrollView homeList;

    // 家园列表的上锁节点，家园没有开启时显示的节点
    public UnityEngine.GameObject LockNode = null;

    // 进入世界图按钮
    public DlgButton world_Btn;

    // 家园类型选择Scroll
    public DlgScrollView homeTypeList;

    // 家园世界的起始下标
    int worldTypeListStartIndex = 0;
    // 家园世界的数量
    int worldTypeListCount = 0;

    // 家园类型的起始下标
    int homeTypeListStartIndex = 0;
    // 家园类型的数量
    int homeTypeListCount = 0;

    // 家园世界列表
    int[] homeworld_ids = null;

    // 家园类型的列表
    int[] home_types = null;

    // 家园家园字符串的数组
    string[] homeTypeStr = null;
    // 类型是否开启
    bool[] homeworld_isOpen;

    // 当前选中的家园
    int selected_hometype_index = 0;

    // 是否需要刷新
    bool isneedrefresh = false;

    // 开放的世界列表
    List<int> homeWorldOpenList = new List<int>();


    // 家园信息列表
    List<UEGSS2CHomeGetAllHouseInfoRe.House_Info> homeInfoList = new List<UEGSS2CHomeGetAllHouseInfoRe.House_Info>();
    // 结果列表
    List<UEGSS2CHomeGetAllHouseInfoRe.House_Info> resultList = new List<UEGSS2CHomeGetAllHouseInfoRe.House_Info>();
    // 显示的列表
    List<UEGSS2CHomeGetAllHouseInfoRe.House_Info> displayList = new List<UEGSS2CHomeGetAllHouseInfoRe.House_Info>();

    // 最大列表页数
    int maxPage = 1;

    // 当前列表页数
    int curPage = 1;
    // 上一页按钮
    public DlgButton prePage_Btn;

    // 下一页按钮
    public DlgButton nextPage_Btn;

    // 上一页和下一页的显示
    public UILabel pageInfo_Label;

    // 数据刷新计数器
    UECounter refreshCounter = null;

    // 开放世界倒数
    public UILabel worldOpen_Label;

    /// <summary>
    /// The countdown widgets start hidden in OnInit, and ShowWorldOpenCountDown shows them only for
    /// the locked world that the countdown reply points at.
    /// </summary>
    public UILabel worldOpenStatic_Label;
    /// <summary>
    /// Filled with now divided by limit in ReFreshWorldOpenCountDown.
    /// </summary>
    public UIProgressBar worldOpen_Bar;

    /// <summary>
    /// World id taken from the last countdown reply's index field; ShowWorldOpenCountDown compares
    /// it with homeworld_ids entries, so 0 matches no world unless a configured id is 0.
    /// </summary>
    int worldOpenIndex = 0;


    /// <summary>
    /// Sets up the timers and callbacks, then builds the left-list labels from the configured world
    /// ids. The final ReFreshPage both fills the left list and sends the first data requests, so it
    /// has to come after homeworld_ids, homeworld_isOpen and homeTypeStr exist.
    /// </summary>
    public override void OnInit()
    {
        base.OnPostInit();

        // 刷新计数器
        fresh_counter = new UECounter();
        // The item count timer runs from the start; Tick resets it each time it fires, so it
        // repeats.
        fresh_counter.period = FRESH_PERIOD;
        fresh_counter.Reset(false);
        fresh_counter.pause = false;

        // 设置家园领取令按钮回调函数
        if (homeCash_Button != null)
        {
            homeCash_Button.SetOnClickCallback(OnHomeCashButtionClick);
        }

        // 设置家园领取令图标
        DATA_TYPE data_type;
        // Loads the item's essence record to take its icon; if the lookup yields null, the sprite
        // is left as it is.
        DATA_ESSENCE item_ess = (DATA_ESSENCE)UEGlobal.GetDataMan().GetData(HOUSECASH_ITEM_ID, ID_SPACE.ID_SPACE_ESSENCE, out data_type);
        if (item_ess != null && homeCash_Sprite != null)
        {
            UEUITools.SetSpriteName(homeCash_Sprite, UIUtility.GetIconName(item_ess.item_prop.icon_path), UEUITools.SpriteSetType.None);            
        }

        // 刷新家园领取令
        UpdateHomeCashInfo();


        // Starts from empty lists, so no earlier data is shown until SetHomeAllHouseData stores a
        // reply.
        homeInfoList.Clear();
        resultList.Clear();
        displayList.Clear();
        
        homeTypeListCount = 0;
        worldTypeListCount = 0;
        homeworld_ids = null;
        home_types = null;

        // The config's homeLandInstanceIds are the world ids; with no config the dialog keeps zero
        // worlds and an empty homeTypeStr.
        UEClientSpecialConf conf = UEGlobal.GetClientSpecialConf();
        if (conf != null)
        {
            homeworld_ids = conf.homeLandInstanceIds;
        }

        if (homeworld_ids != null)
        {
            worldTypeListCount = homeworld_ids.Length;
            // One open flag per world id, index-aligned with homeworld_ids; ReFreshPage fills it.
            homeworld_isOpen = new bool[homeworld_ids.Length];
        }

        homeTypeListCount = 0;
        
        if ((worldTypeListCount + homeTypeListCount) >= 0)
        {
            // homeTypeStr holds one label per left-list cell, worlds first; its length sets the
            // left list's cell count in ReFreshPage.
            homeTypeStr = new string[worldTypeListCount + homeTypeListCount];    
        }
        
        if (homeworld_ids != null)
        {
            for (int i = 0; i < homeworld_ids.Length; i++)
            {
                // A world with no InstanceInfo keeps a null label in its slot.
                InstanceInfo instanceInfo = UEGlobal.GetInstanceInfo(homeworld_ids[i]);
                if (instanceInfo != null)
                {
                    homeTypeStr[i + worldTypeListStartIndex] = instanceInfo.Name;
                }
            }
        }
        
        if (home_types != null)
        {
            for (int i = 0; i < home_types.Length; i++)
            {
                // Type labels come from the string table under HOME_LANDMARK_TYPE_ plus the type
                // value, e.g. type 3 reads HOME_LANDMARK_TYPE_3.
                string instanceString = UEGlobal.GetString("HOME_LANDMARK_TYPE_" + home_types[i]);
                homeTypeStr[i + homeTypeListStartIndex] = instanceString;
            }
        }

        // 重设列表
        if (homeList != null)
        {
            // Initialises the house list with zero cells so it starts empty.
            homeList.gameObject.SetActive(true);
            homeList.Init(0, null, null);
            homeList.UpdateView(-1); 
        }

        // 需要刷选
        isneedrefresh = true;

        // 数据刷新计数器初始化
        refreshCounter = new UECounter();
        // Polling timer. When it fires, Tick sends new requests and pauses it, and
        // SetHomeAllHouseData unpauses it on a stored reply. Requests are therefore spaced 30
        // seconds after each reply rather than on a fixed rhythm.
        refreshCounter.pause = false;
        refreshCounter.period = DATA_FRESH_PERIOD;
        refreshCounter.Reset(false);

        // 当前选中的家园
        selected_hometype_index = 0;

        // 设置按钮响应事件
        if (world_Btn != null)
        {
            world_Btn.SetOnClickCallback(OnWorldBtnClick);
        }

        // 前一页按钮响应事件
        if (prePage_Btn != null)
        {
            prePage_Btn.SetOnClickCallback(OnPreBtnClick);
        }

        // 后一页按钮响应事件
        if (nextPage_Btn != null)
        {
            nextPage_Btn.SetOnClickCallback(OnNextBtnClick);
        }

        // The countdown widgets start hidden; in this class only ShowWorldOpenCountDown turns them
        // on.
        if (worldOpen_Label != null)
        {
            worldOpen_Label.gameObject.SetActive(false);
        }

        if (worldOpenStatic_Label != null)
        {
            worldOpenStatic_Label.gameObject.SetActive(false);
        }

        if (worldOpen_Bar != null)
        {
            worldOpen_Bar.gameObject.SetActive(false);
        }

        // 帮助按钮响应事件
        if (help_Btn != null)
        {
            help_Btn.SetOnClickCallback(OnHelpBtnClickCallBack);
        }

        // 清除拍卖界面的缓存
        UEHomeLandMan homeMan = UEGlobal.GetHomelandMan();
        // Clears the land manager's cached bid-house info before the first request goes out.
        if (homeMan != null)
        {
            homeMan.ClearOnBidHouseInfo();
        }
        // 数据刷新
        ReFreshPage();
    }

    /// <summary>
    /// 刷新竞拍界面
    /// </summary>
    public void ReFreshPage()
    {
        // The order matters here. Open flags are rebuilt before homeTypeList.Init so the created
        // cells show the current lock state, and the server requests go out last.
        UEHomeLandMan landMan = UEGlobal.GetHomelandMan();

        homeWorldOpenList.Clear();

        if (landMan != null)
            homeWorldOpenList.AddRange(landMan.GetOpenHomeWorldList());

        // 设置是否开放
        if (homeworld_ids != null && homeworld_isOpen != null)
        {
            for (int i = 0; i < homeworld_ids.Length; i++)
            {
                // A world counts as open exactly when the land manager lists its id; with no land
                // manager every flag becomes false.
                if (homeWorldOpenList.Contains(homeworld_ids[i]))
                {
                    homeworld_isOpen[i] = true;
                }
                else
                {
                    homeworld_isOpen[i] = false;
                }
            }
        }

        // 刷新左侧世界和家园类型
        if (homeTypeList != null && homeTypeStr != null)
        {
            // Re-initialises the left list with one cell per label; each cell is drawn by
            // OnCreateHomeTypeCell and selected through OnSelectHomeTypeCell.
            homeTypeList.Init(homeTypeStr.Length, OnCreateHomeTypeCell, OnSelectHomeTypeCell);
            homeTypeList.UpdateView(-1);
        }

        AskRreshAllHouseInfo();
    }
    /// <summary>
    /// 向服务器查询竞拍信息
    /// </summary>
    public void AskRreshAllHouseInfo()
    {
        // Sends both the world-open countdown query and the all-house query; nothing here waits
        // for the answers.
        UEC2SDlv.QueryOpenWorldCountDown();

        UEC2SCmd.GetAllHouseInfo();
    }
    /// <summary>
    /// 设置家园数据
    /// </summary>
    /// <param name="cmd"></param>
    public void SetHomeAllHouseData(UEGSS2CHomeGetAllHouseInfoRe cmd)
    {
        // A null, missing or empty reply is dropped and the previous homeInfoList stays. It also
        // leaves refreshCounter as it is, paused after a Tick poll, so Tick sends no further poll
        // until a non-empty reply is stored.
        if (cmd == null)
        {
            return;
        }

        if (cmd.infos == null)
        {
            return;
        }

        if (cmd.infos.Length == 0)
        {
            return;
        }

        if (homeInfoList == null)
        {
            homeInfoList = new List<UEGSS2CHomeGetAllHouseInfoRe.House_Info>();
        }

        // Replaces the whole list instead of merging, so houses missing from the reply disappear.
        homeInfoList.Clear();
        homeInfoList.AddRange(cmd.infos);
        
        // Raising isneedrefresh makes Tick select the current left cell again and rebuild the
        // filtered page from the new data.
        isneedrefresh = true;

        // Unpausing the timer schedules the next poll DATA_FRESH_PERIOD after this reply.
        if (refreshCounter != null)
        {
            refreshCounter.pause = false;
        }
    }

    /// <summary>
    /// 更新当前竞拍房屋数据
    /// </summary>
    public void UpdateHouseInfo(UEGSS2CHomeAcutionRe cmd)
    {
        // Applies a single-house auction update. The first entry with the same house id and world
        // id is patched in place, and then the one visible cell showing that house is redrawn.
        // resultList and displayList are not rebuilt, so the sort order and paging stay as they
        // are.
        if (cmd == null || homeInfoList == null)
        {
            return;
        }

        if (cmd.info == null)
        {
            return;
        }

        for (int i = 0; i < homeInfoList.Count; i++)
        {
            // In this reply the world id comes from cmd.world_id rather than cmd.info, the state
            // field is statu, and owner_id feeds role_id.
            if (homeInfoList[i] != null && homeInfoList[i].house_id == cmd.info.house_id 
                && homeInfoList[i].world_id == cmd.world_id)
            {
                homeInfoList[i].house_state = cmd.info.statu;
                homeInfoList[i].owner_name = cmd.info.owner_name;
                homeInfoList[i].price = cmd.info.price;
                homeInfoList[i].role_id = cmd.info.owner_id;
                homeInfoList[i].auction_over_time = cmd.info.auction_over_time;
                break;
            }
        }

        if (homeList != null)
        {
            List<DlgGridCell> cellList = homeList.GetCellList();
            if (cellList != null)
            {
                for (int i = 0; i < cellList.Count; i++)
                {
                    // Only the cells that currently exist are searched, so a house on another page
                    // is not redrawn now.
                    if (cellList[i] != null)
                    {
                        DlgHomeAuctionFilterCell homeAuctionFilterCell = cellList[i] as DlgHomeAuctionFilterCell;
                        if (homeAuctionFilterCell != null)
                        {
                            UEGSS2CHomeGetAllHouseInfoRe.House_Info houseInfo = homeAuctionFilterCell.GetCellHouseInfo();
                            if (houseInfo != null)
                            {
                                if (houseInfo.house_id == cmd.info.house_id && houseInfo.world_id == cmd.world_id)
                                {
                                    homeAuctionFilterCell.ReFreshPage();
                                    // Returns after the first matching cell.
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 刷新家园信息
    /// </summary>
    /// <param name="cmd"></param>
    public void UpdateHouseInfo(UEGSS2CHomeGetHouseInfoRE cmd)
    {
        // Same in-place patch and single-cell redraw as the auction overload, but this reply
        // carries the world id inside cmd.info and names the state house_state.
        if (cmd == null || homeInfoList == null)
        {
            return;
        }

        if (cmd.info == null)
        {
            return;
        }
        // 本地数据
        for (int i = 0; i < homeInfoList.Count; i++)
        {
            if (homeInfoList[i] != null && homeInfoList[i].house_id == cmd.info.house_id
                && homeInfoList[i].world_id == cmd.info.world_id)
            {
                homeInfoList[i].house_state = cmd.info.house_state;
                homeInfoList[i].owner_name = cmd.info.owner_name;
                homeInfoList[i].role_id = cmd.info.role_id;
                homeInfoList[i].price = cmd.info.price;
                homeInfoList[i].auction_over_time = cmd.info.auction_over_time;
                break;
            }
        }

        if (homeList != null)
        {
            List<DlgGridCell> cellList = homeList.GetCellList();
            if (cellList != null)
            {
                for (int i = 0; i < cellList.Count; i++)
                {
                    if (cellList[i] != null)
                    {
                        DlgHomeAuctionFilterCell homeAuctionFilterCell = cellList[i] as DlgHomeAuctionFilterCell;
                        if (homeAuctionFilterCell != null)
                        {
                            UEGSS2CHomeGetAllHouseInfoRe.House_Info houseInfo = homeAuctionFilterCell.GetCellHouseInfo();
                            if (houseInfo != null)
                            {
                                if (houseInfo.house_id == cmd.info.house_id && houseInfo.world_id == cmd.info.world_id)
                                {
                                    homeAuctionFilterCell.ReFreshPage();
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// 创建家园类型单元格
    /// </summary>
    /// <param name="cell"></param>
    /// <param name="index"></param>
    private void OnCreateHomeTypeCell(DlgGridCell cell, int index)
    {
        // Draws one left-list cell; world cells get their lock flag, and type cells are always
        // shown as open.
        if (homeTypeStr == null)
        {
            return;
        }

        DlgHomeAuctionTypeCell homeTypecell = cell as DlgHomeAuctionTypeCell;
        if (homeTypecell == null)
        {
            return;
        }

        if (homeworld_isOpen == null)
        {
            return;
        }

        if (index < homeTypeStr.Length)
        {
            // The world branch reads homeworld_isOpen with the raw list index, which matches the
            // world's position because worldTypeListStartIndex is 0; e.g. index 2 shows
            // homeTypeStr[2] with homeworld_isOpen[2].
            if (index >= worldTypeListStartIndex && index <= worldTypeListStartIndex + worldTypeListCount - 1)
            {
                homeTypecell.SetHomeType(homeTypeStr[index], homeworld_isOpen[index]);
            }
            else if (index >= homeTypeListStartIndex && index <= homeTypeListStartIndex + homeTypeListCount - 1)
            {
                homeTypecell.SetHomeType(homeTypeStr[index], true);
            }
        }
    }

    /// <summary>
    /// Rebuilds the right-hand house page for left cell index. It filters homeInfoList into
    /// resultList, sorts by house id and slices page curPage into displayList. It then refreshes
    /// the cells, the paging buttons and the page label.
    /// </summary>
    private void OnSelectHomeTypeCell(DlgGridCell cell, int index)
    {
        // Selecting the same cell again is ignored unless new data is pending. isneedrefresh is
        // cleared straight away, so when Tick's SelectCell reaches this callback, one rebuild
        // happens per stored reply rather than one per frame.
        if (selected_hometype_index == index && !isneedrefresh)
        {
            return;
        }

        // 保存选中的家园下标
        selected_hometype_index = index;
        isneedrefresh = false;
        if (homeworld_isOpen == null)
        {
            return;
        }
        if (homeList == null || LockNode == null)
        {
            return;
        }
        
        // With no data the house list is emptied, while the paging buttons and the label keep
        // their previous state.
        if (homeInfoList == null || resultList == null)
        {
            homeList.Init(0, null, null);
            homeList.UpdateView(-1); 
            return;
        }

        if (homeInfoList.Count == 0)
        {
            homeList.Init(0, null, null);
            homeList.UpdateView(-1); 
            return;
        }

        // 清空选择结果列表
        resultList.Clear();

        // 选中世界选择按钮
        if (index >= worldTypeListStartIndex && index <= worldTypeListStartIndex + worldTypeListCount - 1)
        {
            // A locked world hides the house list behind LockNode, disables paging, shows 0/0 and
            // lets ShowWorldOpenCountDown decide about the countdown; nothing below runs.
            if (index < homeworld_isOpen.Length && homeworld_isOpen[index] == false)
            {
                selected_hometype_index = index;

                homeList.gameObject.SetActive(false);
                LockNode.gameObject.SetActive(true);

                if (prePage_Btn != null)
                {
                    prePage_Btn.SetEnable(false);
                }
                
                if (nextPage_Btn != null)
                {
                    nextPage_Btn.SetEnable(false);
                }

                if (pageInfo_Label != null)
                {
                    pageInfo_Label.text = "0" + "/" + "0";
                }
                
                ShowWorldOpenCountDown();

                return;
            }
            if (prePage_Btn != null)
            {
                prePage_Btn.SetEnable(true);
            }
            
            if (nextPage_Btn != null)
            {
                nextPage_Btn.SetEnable(true);
            }

            // For an open world the list is shown and every house whose world_id equals this
            // world's configured id is collected.
            homeList.gameObject.SetActive(true);
            LockNode.gameObject.SetActive(false);
            for (int i = 0; i < homeInfoList.Count; i++)
            {
                if (homeInfoList[i] != null && homeInfoList[i].world_id == homeworld_ids[index - worldTypeListStartIndex])
                {
                    resultList.Add(homeInfoList[i]);
                }
            }
        }
        else if (index >= homeTypeListStartIndex && index <= homeTypeListStartIndex + homeTypeListCount - 1)
        {
            homeList.gameObject.SetActive(true);
            LockNode.gameObject.SetActive(false);
            // A type cell matches houses of that house_type, but only in worlds that the land
            // manager reported open at the last ReFreshPage.
            for (int i = 0; i < homeInfoList.Count; i++)
            {
                // 这里需要判断世界找回是否开启
                if (homeInfoList[i] != null && homeInfoList[i].house_type == home_types[index - homeTypeListStartIndex] && homeWorldOpenList.Contains(homeInfoList[i].world_id))
                {
                    resultList.Add(homeInfoList[i]);
                }
            }
        }

        // 上一页和下一页按钮设置不可用状态
        if (resultList.Count == 0)
        {
            if (prePage_Btn != null)
            {
                prePage_Btn.SetEnable(false);
            }
                    
            if (nextPage_Btn != null)
            {
                nextPage_Btn.SetEnable(false);
            }

            if (pageInfo_Label != null)
            {
                pageInfo_Label.text = "0" + "/" + "0";
            }
        }
        
        // 对结果进行排序下
        SortResultList();
        // The cells are read before the new page is built, so their count can be compared with
        // displayList below.
        List<DlgGridCell> list = homeList.GetCellList();

        if (selected_hometype_index != index)
        {
            selected_hometype_index = index;

            maxPage = resultList.Count % CellPerPage == 0 ? resultList.Count / CellPerPage : (resultList.Count / CellPerPage) + 1;
            
            curPage = 1;

            displayList.Clear();

            if (maxPage == 1)
            {
                displayList.AddRange(resultList);
            }

            else
            {
                if (resultList != null)
                {
                    for (int i = 0; i < CellPerPage; i++)
                    {
                        if (i < resultList.Count)
                        {
                            displayList.Add(resultList[i]);
                        }
                    }
                }
            }
        }

        else
        {
            // Pages round up. 17 results give 17 % 8 = 1, so 17 / 8 + 1 = 3 pages; 16 give exactly
            // 2; 0 give 0.
            maxPage = resultList.Count % CellPerPage == 0 ? resultList.Count / CellPerPage : (resultList.Count / CellPerPage) + 1;

            displayList.Clear();

            // curPage is kept across data refreshes, and start is the first result index of that
            // page; e.g. page 3 starts at 8 * 2 = 16.
            int start = CellPerPage * (curPage - 1);

            // On the last page the slice runs to the end of resultList; e.g. 17 results on page 3
            // show only index 16.
            if (curPage == maxPage)
            {
                if (start >= 0)
                {
                    for (int i = start; i < resultList.Count; i++)
                    {
                        displayList.Add(resultList[i]);
                    }
                }
            }

            else if (curPage < maxPage)
            {
                // On an earlier page a full block of eight is taken, at indexes start to start +
                // 7.
                if (start >= 0)
                {
                    for (int i = start; i < start + CellPerPage; i++)
                    {
                        displayList.Add(resultList[i]);
                    }
                }
            }

            else
            {
                // When the list has shrunk below curPage, paging falls back to page 1. E.g. page 3
                // of what is now 2 pages shows the first eight results, or all of them when there
                // is at most one page.
                curPage = 1;

                if (maxPage <= 1)
                {
                    displayList.AddRange(resultList);
                }

                else
                {
                    for (int i = 0; i < CellPerPage; i++)
                    {
                        displayList.Add(resultList[i]);
                    }
                }
            }

        }

        // 刷新右边家园列表
        if (list == null || displayList.Count != list.Count)
        {
            // A changed cell count needs Init, so the view creates exactly displayList.Count cells
            // through OnCreateHomeAuctionFilterCell; UpdateView(0) then redraws from the top.
            homeList.Init(displayList.Count, OnCreateHomeAuctionFilterCell, OnSelectHomeAuctionFilterCell);
            homeList.UpdateView(0);
        }

        else
        {
            if (list.Count == displayList.Count && list != null)
            {
                // With an unchanged count the existing cells are rewritten in place. The selected
                // one also runs SetHomeProperty again, so whatever it shows follows the new data.
                DlgGridCell cur_cell = homeList.GetSelectedCell();
                DlgHomeAuctionFilterCell fliter_cell = cur_cell as DlgHomeAuctionFilterCell;
                for (int i = 0; i < list.Count; i++)
                {
                    OnCreateHomeAuctionFilterCell(list[i], i);

                    if (fliter_cell != null && fliter_cell == list[i])
                    {
                        fliter_cell.SetHomeProperty();
                    }
                }
            }
        }

        // Prev is off on page 1 and Next is off on the last page; the label then shows
        // curPage/maxPage, e.g. 2/3.
        if (curPage == 1)
        {
            if (prePage_Btn != null)
            {
                prePage_Btn.SetEnable(false);
            }
        }
        else
        {
            if (prePage_Btn != null)
            {
                prePage_Btn.SetEnable(true);
            }
        }

        if (curPage == maxPage)
        {
            if (nextPage_Btn != null)
            {
                nextPage_Btn.SetEnable(false);
            }
        }
        else
        {
            if (nextPage_Btn != null)
            {
                nextPage_Btn.SetEnable(true);
            }
        }

        if (pageInfo_Label != null)
        {
            pageInfo_Label.text = curPage.ToString() + "/" + maxPage.ToString();
        }
    }

    /// <summary>
    /// 创建各家园的数据单元格
    /// </summary>
    /// <param name="cell"></param>
    /// <param name="index"></param>
    private void OnCreateHomeAuctionFilterCell(DlgGridCell cell, int index)
    {
        // Binds cell index to displayList[index], so the view's cell indexes must follow the
        // current page slice; out-of-range or null entries leave the cell as it is.
        DlgHomeAuctionFilterCell homeAuctionFilterCell = cell as DlgHomeAuctionFilterCell;
        if (homeAuctionFilterCell == null || displayList == null)
        {
            return;
        }

        if (index >= 0 && index < displayList.Count && displayList[index] != null)
        {
            homeAuctionFilterCell.SetCellInfo(displayList[index]);   
        }
    }

    /// <summary>
    /// 选择各家园的数据单元格
    /// </summary>
    /// <param name="cell"></param>
    /// <param name="index"></param>
    private void OnSelectHomeAuctionFilterCell(DlgGridCell cell, int index)
    {
        // A click on a house cell only asks that cell to run SetHomeProperty.
        DlgHomeAuctionFilterCell homeAuctionFilterCell = cell as DlgHomeAuctionFilterCell;
        if (homeAuctionFilterCell != null)
        {
            homeAuctionFilterCell.SetHomeProperty();      
        }    
    }

    protected override void Tick()
    {
        base.Tick();

        if (fresh_counter != null)
        {
            // Frame time in whole milliseconds, e.g. 0.0166 s becomes 16; the fraction is dropped
            // each frame.
            int dela_time = (int)(UnityEngine.Time.deltaTime * 1000);
            bool is_finish = fresh_counter.IncCounter((uint)dela_time);
            if (is_finish)
            {
                // Each time the one-second timer fires, the item count is read again and the timer
                // restarts.
                UpdateHomeCashInfo();
                fresh_counter.Reset(false);
            }
        }

        if (refreshCounter != null)
        {
            int dela_time = (int)(UnityEngine.Time.deltaTime * 1000);
            bool is_finish = refreshCounter.IncCounter((uint)dela_time);
            if (is_finish)
            {
                // The poll fires once, and then the timer stays paused until SetHomeAllHouseData
                // stores the next non-empty reply.
                AskRreshAllHouseInfo();
                refreshCounter.Reset(false);
                refreshCounter.pause = true;
            }
        }

        // While the dialog is shown and new data is pending, the current left cell is selected
        // again each frame until OnSelectHomeTypeCell clears isneedrefresh.
        if(mShowState == UIShowState.Show && isneedrefresh == true && homeTypeList != null && homeTypeStr != null)
        {
            homeTypeList.SelectCell(selected_hometype_index);
        }
    }

    /// <summary>
    /// 对结果列表进行排序
    /// </summary>
    private void SortResultList()
    {
        // Selection sort ascending by house_id. Each pass finds the smallest id in the unsorted
        // tail and swaps it to position i; e.g. ids 5, 2, 9 become 2, 5, 9 after the first pass.
        // Entries are read without a null check, and the filters in OnSelectHomeTypeCell add only
        // non-null ones.
        if (resultList == null)
        {
            return;
        }

        int min_index = 0;
        int min_id = int.MaxValue;

        UEGSS2CHomeGetAllHouseInfoRe.House_Info tmp;

        for (int i = 0; i < resultList.Count; i++)
        {
            min_index = 0;
            min_id = int.MaxValue;
            for (int j = i; j < resultList.Count; j++)
            {
                if (resultList[j].house_id < min_id)
                {
                    min_index = j;
                    min_id = resultList[j].house_id;
                }
            }

            tmp = resultList[i];
            resultList[i] = resultList[min_index];
            resultList[min_index] = tmp;
        }
    }
    
    /// <summary>
    /// 上一页点击回调
    /// </summary>
    private void OnPreBtnClick()
    {
        // With a single page both paging buttons are disabled and the page does not move.
        int start = 0;

        if (maxPage == 1)
        {
            if (prePage_Btn != null)
            {
                prePage_Btn.SetEnable(false); 
            }

            if (nextPage_Btn != null)
            {
                nextPage_Btn.SetEnable(false);
            }

            return;
        }

        // Going from page 2 to page 1 starts at index 0 and disables Prev; page 1 itself cannot go
        // back.
        if (curPage == 2)
        {
            curPage--;
            if (prePage_Btn != null)
            {
                prePage_Btn.SetEnable(false);
            }

            start = 0;
        }

        else
        {
            if (curPage == 1)
            {
                return;
            }
            
            curPage--;
            // E.g. leaving page 4 for page 3 gives start = 8 * 2 = 16.
            start = CellPerPage* (curPage - 1);
        }

        // Stepping back from the last page enables Next again, e.g. going from page 3 to page 2 of
        // 3.
        if (curPage == maxPage - 1)
        {
            if (nextPage_Btn != null)
            {
                nextPage_Btn.SetEnable(true);
            }
        }

        displayList.Clear();
        // Copies up to eight results from start; the bound check keeps a short final slice from
        // reading past resultList.
        for (int i = start; i < start + CellPerPage; i++)
        {
            if (i < resultList.Count)
            {
                displayList.Add(resultList[i]);
            }
        }
        if (homeList != null)
        {
            List<DlgGridCell> list = homeList.GetCellList();
            // Same reuse rule as OnSelectHomeTypeCell: reinitialise on a changed cell count,
            // otherwise rewrite each cell; here UpdateView(0) runs once per rewritten cell.
            if (list == null || displayList.Count != list.Count)
            {
                homeList.Init(displayList.Count, OnCreateHomeAuctionFilterCell, OnSelectHomeAuctionFilterCell);
                homeList.UpdateView(0);
            }

            else
            {
                if (list.Count == displayList.Count && list != null)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        OnCreateHomeAuctionFilterCell(list[i], i);
                        homeList.UpdateView(0);
                    }
                }
            }
            if (pageInfo_Label != null)
            {
                pageInfo_Label.text = curPage.ToString() + "/" + maxPage.ToString();
            }
        }
    }

    /// <summary>
    /// 下一页点击回掉
    /// </summary>
    private void OnNextBtnClick()
    {
        int start = 0;

        // With a single page both paging buttons are disabled and the page does not move.
        if (maxPage == 1)
        {
            if (prePage_Btn != null)
            {
                prePage_Btn.SetEnable(false);
            }

            if (nextPage_Btn != null)
            {
                nextPage_Btn.SetEnable(false);
            }

            return;
        }

        // Moving onto the last page disables Next; e.g. going from page 2 to page 3 of 3 gives
        // start = 16.
        if (curPage == maxPage - 1)
        {
            

            curPage++;
            if (nextPage_Btn != null)
            {
                nextPage_Btn.SetEnable(false);
            }
            
            start = CellPerPage* (curPage - 1);
        }

        else
        {
            // On the last page nothing changes; otherwise the page advances by one.
            if (curPage == maxPage)
            {
                return;
            }
            curPage++;
            start = CellPerPage* (curPage - 1);
        }

        // Leaving page 1 for page 2 enables Prev again.
        if (curPage == 2)
        {
            if (prePage_Btn != null)
            {
                prePage_Btn.SetEnable(true);
            }
        }

        displayList.Clear();
        // The loop bound is the smaller of start + 8 and the result count; e.g. start 16 with 17
        // results copies only index 16.
        for (int i = start; i < (start + CellPerPage > resultList.Count ? resultList.Count : start + CellPerPage); i++)
        {
            if (i < resultList.Count)
            {
                displayList.Add(resultList[i]);
            }
        }

        if (homeList != null)
        {
            List<DlgGridCell> list = homeList.GetCellList();
            if (list == null || displayList.Count != list.Count)
            {
                homeList.Init(displayList.Count, OnCreateHomeAuctionFilterCell, OnSelectHomeAuctionFilterCell);
                homeList.UpdateView(0);
            }

            else
            {
                if (list.Count == displayList.Count && list != null)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        OnCreateHomeAuctionFilterCell(list[i], i);
                        homeList.UpdateView(0);
                    }
                }
            }
            if (pageInfo_Label != null)
            {
                pageInfo_Label.text = curPage.ToString() + "/" + maxPage.ToString();
            }
        }
    }

    /// <summary>
    /// 打开世界图
    /// </summary>
    private void OnWorldBtnClick()
    {
        // Picks the world to show on the map: for a world cell its configured id, or for a type
        // cell the world of the selected house cell.
        if (homeworld_ids == null)
        {
            return;
        }

        int worldId = 0;
        // 选中世界选择按钮
        if (selected_hometype_index >= worldTypeListStartIndex && selected_hometype_index <= worldTypeListStartIndex + worldTypeListCount - 1)
        {
            if (selected_hometype_index < homeworld_ids.Length)
            {
                // Indexes homeworld_ids with the left-list index directly, which lines up because
                // worlds start at index 0.
                worldId = homeworld_ids[selected_hometype_index];
            }
        }
        else if (selected_hometype_index >= homeTypeListStartIndex && selected_hometype_index <= homeTypeListStartIndex + homeTypeListCount - 1)
        {
            if (homeList != null)
            {
                DlgGridCell selectedCell = homeList.GetSelectedCell();
                DlgHomeAuctionFilterCell homeAuctionFilterCell = selectedCell as DlgHomeAuctionFilterCell;
                if (homeAuctionFilterCell != null)
                {
                    UEGSS2CHomeGetAllHouseInfoRe.House_Info info = homeAuctionFilterCell.GetCellHouseInfo();
                    if (info != null)
                    {
                        worldId = info.world_id;
                    }
                }
            }

        }
        
        // Unless worldId is one of the configured worlds the map is not opened. This also drops
        // the default 0 when no house was selected, unless 0 is itself configured.
        if (!homeworld_ids.Contains(worldId))
        {
            return;
        }

        // Opens the map dialog, switches it to the world map and asks it to show the chosen home
        // world; nothing happens if the dialog or its world button is missing.
        DlgMap dlgMap = UIManager.Instance.OpenDialog<DlgMap>(false);
        if (dlgMap != null)
        {
            if (dlgMap._worldBtn != null)
            {
                dlgMap.ClickWorldMap();
            
                dlgMap.ShowHomeInWorldMap(worldId);
            }
        }

    }

    /// <summary>
    /// 刷新家园领取令数量显示
    /// </summary>
    private void UpdateHomeCashInfo()
    {
        // Shows the host package's count of the HOUSECASH_ITEM_ID item as a plain number.
        int num = (int)UEGlobal.GetHostPackSet().GetItemNum(HOUSECASH_ITEM_ID, true);

        if (homeCash_Label != null)
        {
            homeCash_Label.text = "" + num;   
        }
    }

    /// <summary>
    /// 家园领取令选择按钮回调函数
    /// </summary>
    private void OnHomeCashButtionClick()
    {
        // The item button only hands over to the link operation for HomeWelfare.
        UEGlobal.GetLinkOperateMan().LinkOperate(UELinkOperateMan.LinkID.HomeWelfare);
    }
    
    /// <summary>
    /// 刷新开放世界倒数显示
    /// </summary>
    /// <param name="cmd"></param>
    public void ReFreshWorldOpenCountDown(HomeWorldOpenCountDown_Re cmd)
    {
        // Shows progress toward opening a world; e.g. now 3 and limit 10 give the label 3/10 and
        // the bar 0.3. A zero limit is skipped before the division, so the widgets keep their
        // previous values.
        if(cmd == null)
        {
            return;
        }

        if(cmd.limit == 0)
        {
            return;
        }

        if (worldOpen_Label != null)
        {
            worldOpen_Label.text = cmd.now.ToString() + "/" + cmd.limit.ToString();
        }

        if (worldOpen_Bar != null)
        {
            worldOpen_Bar.value = ((float)cmd.now) / (float)cmd.limit;
        }

        // cmd.index is kept as the world id that ShowWorldOpenCountDown matches; this method does
        // not change widget visibility.
        worldOpenIndex = cmd.index;
    }

    /// <summary>
    /// 判断开放世界时间显示的条件
    /// </summary>
    public void ShowWorldOpenCountDown()
    {
        // Called from the locked-world branch of OnSelectHomeTypeCell.
        if (homeworld_isOpen == null)
        {
            return;
        }
        if (homeworld_ids == null)
        {
            return;
        }

        // 世界未开启
        if (selected_hometype_index < homeworld_ids.Length && homeworld_ids[selected_hometype_index] == worldOpenIndex)
        {
            // The widgets show only when the selected world is the one the countdown reply named
            // and it is still closed. A matching but open world leaves them as they were, and any
            // other selection hides them.
            if (homeworld_isOpen[selected_hometype_index] == false)
            {
                if (worldOpen_Label != null)
                {
                    worldOpen_Label.gameObject.SetActive(true);
                }
                if (worldOpen_Bar != null)
                {
                    worldOpen_Bar.gameObject.SetActive(true);
                }
                if (worldOpenStatic_Label != null)
                {
                    worldOpenStatic_Label.gameObject.SetActive(true);
                }
            }
        }

        else
        {
            if (worldOpen_Label != null)
            {
                worldOpen_Label.gameObject.SetActive(false);
            }

            if (worldOpen_Bar != null)
            {
                worldOpen_Bar.gameObject.SetActive(false);
            }

            if (worldOpenStatic_Label != null)
            {
                worldOpenStatic_Label.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 帮助按钮响应
    /// </summary>
    private void OnHelpBtnClickCallBack()
    {
        UIManager.Instance.OpenDialog<DlgHomeAuctionFilterhelp>(false);
    }
    
    /// <summary>
    /// 根据世界id选择世界
    /// </summary>
    /// <param name="worldId"></param>
    public void SelectHomeWorld(int worldId)
    {
        // Selects the left cell of the given world id, and an unknown id selects nothing. The loop
        // does not stop at a match, so with a repeated id each match is selected in turn and the
        // last one wins.
        if (homeworld_ids == null)
        {
            return;
        }

        if (homeTypeList == null)
        {
            return;
        }

        for (int i = 0; i < homeworld_ids.Length; i++)
        {
            if (homeworld_ids[i] == worldId)
            {
                homeTypeList.SelectCell(worldTypeListStartIndex + i);
            }
        }
    }
}
