/*
 * Shows one page of guild search results to a player without a guild, and lets them page through
 * it, apply to all listed guilds, or open guild creation. Init runs for each page of data: it
 * stores the page numbers and list, sets the empty-list tip, the page label and the paging
 * buttons, decides whether the apply-to-all button is usable, and rebuilds the scroll view. The
 * scroll view's creation callback fills each cell and records it in CellList. Paging clicks only
 * send a list request for the neighbouring page and change no fields here, so the view stays on
 * the old page until Init runs with new data.
 */
using GNET.Common;
using GNET.Rpcdata;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 未加入公会时,搜索公会界面
/// </summary>
public class DlgLeagueJoin : DlgPanel
{
    public DlgScrollView LeaguesScrollView = null;  
    public List<DlgLeagueJoinCell> CellList = new List<DlgLeagueJoinCell>();
    public DlgButton OneKeyJoinBtn = null;  //一键加入
    public DlgButton CreateBtn = null;  //创建工会
    public UILabel TipLabel = null; //没查到工会,提示

    public DlgButton PageDownBtn = null;    //向下翻页
    public DlgButton PageUpBtn = null;  //向上翻页
    public UILabel PageLabel = null;    //页码

    /// <summary>
    /// Zero-based: PageLabel shows Page + 1, so page 0 of 5 reads "1/5".
    /// </summary>
    public uint Page = 0;   //当前页数,从0开始
    public uint PageTotal = 0;  //总页数
    RpcDataVector<LeagueBasicInfo> mLeagues = null; //当前显示关系列表

    public override void OnInit()
    {
        base.OnInit();

        if (OneKeyJoinBtn != null)
        {
            OneKeyJoinBtn.SetOnClickCallback(OneKeyJoinBtnOnClick);
        }

        if (CreateBtn != null)
        {
            CreateBtn.SetOnClickCallback(CreateBtnOnClick);
        }
    }

    /// <summary>
    /// 初始化及数据刷新
    /// </summary>
    /// <param name="leagues"></param>
    public void Init(RpcDataVector<LeagueBasicInfo> leagues, uint page, uint page_total)
    {
        Page = page;
        PageTotal = page_total;

        mLeagues = leagues;

        if (mLeagues.Count == 0 && TipLabel != null)
				{
						TipLabel.gameObject.SetActive(true);
				}
				else if(TipLabel != null)
				{
						TipLabel.gameObject.SetActive(false);
				}
			
				if (PageLabel != null)
        {
            PageLabel.text = string.Format("{0}/{1}",page + 1,page_total);
				}

				if(PageUpBtn != null)
				{

					// Page 0 has no previous page, so the up button is disabled; the click
					// callback is registered again on every Init.
					if (Page == 0)
					{
							PageUpBtn.SetEnable(false);
					}
					else
					{
							PageUpBtn.SetEnable(true);
					}

					PageUpBtn.SetOnClickCallback(OnPageUpClicked);
				}

				if (PageDownBtn != null)
				{
					// The down button is disabled only on the last page, e.g. Page 4 with
					// PageTotal 5 gives 5 == 5. OnPageDownClicked checks the bound again before
					// sending anything.
					if (Page + 1 == PageTotal)
					{
							PageDownBtn.SetEnable(false);
					}
					else
					{
							PageDownBtn.SetEnable(true);
					}

					PageDownBtn.SetOnClickCallback(OnPageDownClicked);
				}

				////////判断一键加入按钮是否可以点击
				bool isOneKeyCanClick = true;
				// The flag stays true only if every listed league has the status bit tested with
				// mask 8 set, which the code treats as already applied, or if the list is empty; a
				// true flag disables the apply-to-all button. Example: statuses 8, 8, 0 — the
				// third clears the flag and the button stays enabled.
				for (int i = 0; i < mLeagues.Count; i++)
				{
					LeagueBasicInfo info = mLeagues[i] as LeagueBasicInfo;

					uint state = info.status;

					if((state & 8u) == 0) //尚未申请
					{
						isOneKeyCanClick = false;
						break;
					}
				}
				if (isOneKeyCanClick)
				{
					OneKeyJoinBtn.SetEnable(false);
				}
				else
				{
					OneKeyJoinBtn.SetEnable(true);
				}
        ////////判断一键加入按钮是否可以点击 end///////////

        CellList.Clear();
        // CellList is cleared just before this, so it holds only cells created for this page; the
        // scroll view calls OnCreateGridCell once per index.
        LeaguesScrollView.Init(mLeagues.Count, OnCreateGridCell);
        LeaguesScrollView.UpdateView(-1);
    }

    /// <summary>
    /// 创建格子回调函数
    /// </summary>
    /// <param name="cell"></param>
    /// <param name="index"></param>
    private void OnCreateGridCell(DlgGridCell cell, int index)
    {
        // Cells that are not DlgLeagueJoinCell are skipped and not recorded. Even indices show
        // Back1 and odd ones show Back2, which alternates the row backgrounds.
        DlgLeagueJoinCell giftcell = cell as DlgLeagueJoinCell;
        if (giftcell != null)
        {
            CellList.Add(giftcell);
            giftcell.Init(mLeagues[index] as LeagueBasicInfo);

            //为格子设置背景
            if (index % 2 == 0)
            {
                if (giftcell.Back1 != null)
                    giftcell.Back1.SetActive(true);

                if (giftcell.Back2 != null)
                    giftcell.Back2.SetActive(false);
            }
            else
            {
                if (giftcell.Back1 != null)
                    giftcell.Back1.SetActive(false);

                if (giftcell.Back2 != null)
                    giftcell.Back2.SetActive(true);
            }
        }
    }

    //一键加入
    private void OneKeyJoinBtnOnClick()
    {
				// Sends one join request with id 0 rather than a listed league's id, then disables
				// this button and asks each recorded cell to hide its own join button. Cells whose
				// camp differs from the host's keep their button, because TryDisableJoinBtn
				// returns early for them.
				if (UEGlobal.GetLeagueMan() != null)
				{
						UEGlobal.GetLeagueMan().RequestJoinLeague(0);
				}

        OneKeyJoinBtn.SetEnable(false);

        for (int i = 0; i < CellList.Count; i ++)
        {
            CellList[i].TryDisableJoinBtn();
        }
    }

    //创建工会
    private void CreateBtnOnClick()
    {
        // Opens the creation dialog and then closes this panel, so creation replaces the search
        // view.
        UEGlobal.GetUIMan().OpenDialog<DlgLeagueCreate>(false);
        Close();
    }

    /// <summary>
    /// 向上翻页按钮点击
    /// </summary>
    public void OnPageUpClicked()
    {
			// The Page > 0 check keeps the int cast from producing -1; e.g. Page 3 requests page
			// 2.
			if (Page > 0)
			{
				if(UEGlobal.GetLeagueMan() != null)
				{
						UEGlobal.GetLeagueMan().RequestGetLeagueList((int)Page - 1);
				}
			}
    }

    /// <summary>
    /// 向下翻页函数按钮点击
    /// </summary>
    public void OnPageDownClicked()
    {
			if ((Page + 1) < PageTotal)
			{
				if (UEGlobal.GetLeagueMan() != null)
				{
						UEGlobal.GetLeagueMan().RequestGetLeagueList((int)Page + 1);
				}
			}
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // References are dropped on destroy, so the panel holds no cell or list data afterwards.
        CellList = null;
        mLeagues = null;
    }
}
