/*
 * Shows the host guild's member list one page at a time, together with the host's quit, resign,
 * dismiss and undo-dismiss buttons. SetData is the refresh path: it reads the page numbers and
 * members from the host league, sets the page controls, rebuilds the folding scroll view, reopens
 * the last edited member's cell and recalculates the buttons. It then requests accuse data, whose
 * reply comes back through OnAccuseDataRe. OnCasteChanged and OnMemberChanged patch single cells
 * in place, and OnCasteChanged sets mLastOpID and mExpand so that SetData re-expands that member.
 * Paging clicks only send requests.
 */
using GNET;
using GNET.Common;
using GNET.Rpcdata;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 公会面板里的成员列表面板
/// </summary>
public class DlgLeagueMember : DlgPanel
{
    public DlgFoldingScrollView MemberScrollView = null;  
    public DlgButton QuitBtn = null;    //退会
    public DlgButton ResignBtn = null;  //辞职
    public DlgButton DismissBtn = null;  //解散
    public DlgButton RecoverBtn = null;  //解散恢复

    public DlgButton PageDownBtn = null;    //向下翻页
    public DlgButton PageUpBtn = null;  //向上翻页
    public UILabel PageLabel = null;    //页码

    public uint Page = 0;   //当前页数,从0开始
    public uint PageTotal = 0;  //总页数
    RpcDataVector<LeagueMemberInfo> mMembers = null;

    /// <summary>
    /// Stays -1 until OnCasteChanged records a role id; ExpandCell then searches the cells for this
    /// id.
    /// </summary>
    public long mLastOpID = -1;   //记录当前展开操作Cell的角色ID

    //弹劾数据
    public bool mExpand = false;
    /// <summary>
    /// Holds the last accuse reply; OnAccuseDataRe passes it to one cell.
    /// </summary>
    LeagueImpeachApply_Re accuseData = null;

    public override void OnInit()
    {
        base.OnInit();

        if (QuitBtn != null)
        {
            QuitBtn.SetOnClickCallback(QuitBtnOnClick);
        }

        if (ResignBtn != null)
        {
            ResignBtn.SetOnClickCallback(ResignBtnOnClick);
        }

        if (DismissBtn != null)
        {
            DismissBtn.SetOnClickCallback(DismissBtnOnClick);
        }

        if (RecoverBtn != null)
        {
            RecoverBtn.SetOnClickCallback(RecoverBtnOnClick);
        }
    }

    /// <summary>
    /// 刷新成员列表、翻页及按钮
    /// </summary>
    public void SetData()
    {
        UELeague league = UEGlobal.GetHostLeague();
        if (league == null)
        {
            return;
        }

        // Both page values come from the league object rather than from arguments; Page is
        // zero-based, so page 0 of 4 shows "1/4".
        Page = league.MemberPageNow;
        PageTotal = league.MemberPageTotal;

        if (PageLabel != null)
        {
            PageLabel.text = string.Format("{0}/{1}", this.Page + 1, this.PageTotal);
        }

        if (PageUpBtn != null)
        {
            // The up button is disabled on page 0, and the down button only on the last page, e.g.
            // Page 3 with PageTotal 4. The click handlers repeat these bound checks.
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

        // The list is rebuilt only when the guild detail is loaded. Clear runs before Init so no
        // cells from the previous page remain, and expansion waits until after UpdateView because
        // ExpandCell searches the created cells.
        if (league.IsDetialed())
        {
            mMembers = league.GetDetail().GetLeagueMemberList();

            MemberScrollView.Clear();
            MemberScrollView.Init(mMembers.Count, OnCreateMemberCell);
            MemberScrollView.UpdateView(-1);

            if (mExpand)
            {
                ExpandCell(mLastOpID);
            }
        }

        // The buttons are updated even when the list was not rebuilt.
        UpdateBtn();

        //更新弹劾按钮
        UEC2SDlv.GetLeagueAccuseInfo();

    }

    /// <summary>
    /// 更新弹劾按钮
    /// </summary>
    /// <param name="data"></param>
    public void OnAccuseDataRe(LeagueImpeachApply_Re data)
    {
        accuseData = data;

        // Only the first created cell whose member has caste CASTE_PEER receives the data, and the
        // search stops there.
        List<DlgGridCell> cells = MemberScrollView.GetCellList();
        for (int i = 0; i < cells.Count; i++)
        {
            DlgLeagueMemberCell cell = cells[i] as DlgLeagueMemberCell;
            if (cell != null && cell.Member.caste == (byte)LEAGUE_CASTES.CASTE_PEER)
            {
                cell.SetAccuseBtnEnable(accuseData);
                break;
            }
        }
    }

    /// <summary>
    /// 格子刷新回调函数
    /// </summary>
    /// <param name="cell"></param>
    /// <param name="index"></param>
    private void OnCreateMemberCell(DlgGridCell cell,int index)
    {
        DlgLeagueMemberCell memberCell = cell as DlgLeagueMemberCell;
        if (memberCell != null)
        {
            memberCell.Init(mMembers[index] as LeagueMemberInfo);

            //为格子设置背景
            if (index % 2 == 0)
            {
                if(memberCell.Back1 != null)
                    memberCell.Back1.SetActive(true);

                if(memberCell.Back2 != null)
                    memberCell.Back2.SetActive(false);
            }
            else
            {
                if(memberCell.Back1 != null)
                    memberCell.Back1.SetActive(false);

                if(memberCell.Back2 != null)
                    memberCell.Back2.SetActive(true);
            }
        }
    }

    //退会
    private void QuitBtnOnClick()
    {
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, UEGlobal.GetString("LEAGUE_QUIT_SURE"), string.Empty, (DlgMsgBox.MB_BUTTON whichBtn, object info1, object info2, object info3) =>
        {
            // OK sends the withdraw request and closes this panel; any other button does nothing.
            if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
            {
				if(UEGlobal.GetLeagueMan() != null)
				{
						UEGlobal.GetLeagueMan().RequestWithdrawLeague();
				}
				Close();
            }
            return;
        });
    }

    //辞职
    private void ResignBtnOnClick()
    {
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, UEGlobal.GetString("LEAGUE_RESIGH_SURE"), string.Empty, (DlgMsgBox.MB_BUTTON whichBtn, object info1, object info2, object info3) =>
        {
            // OK sends the resign request; the panel stays open either way.
            if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
            {
                UEGlobal.GetLeagueMan().RequestResignLeague();
            }
            return;
        });
    }

    //解散
    private void DismissBtnOnClick()
    {
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, UEGlobal.GetString("LEAGUE_DISSMISS_SURE"), string.Empty, (DlgMsgBox.MB_BUTTON whichBtn, object info1, object info2, object info3) =>
        {
            // The dismiss request is sent only on OK and only when a league manager exists.
            if (whichBtn == DlgMsgBox.MB_BUTTON.OK && UEGlobal.GetLeagueMan() != null)
            {
                UEGlobal.GetLeagueMan().RequestDismissLeague();
            }
            return;
        });
    }

   

    //恢复
    public void RecoverBtnOnClick()
    {
        // The undo-dismiss request is sent immediately, with no confirmation box.
        if (UEGlobal.GetLeagueMan() != null)
        {
            UEGlobal.GetLeagueMan().RequestRecoverLeague();
        }
    }

    /// <summary>
    /// 刷新按钮的显示
    /// </summary>
    public void UpdateBtn()
    {
        UELeague league = UEGlobal.GetHostLeague();
        if (league == null)
        {
            return;
        }

        // The buttons are left as they are until the guild detail is loaded.
        UELeagueDetail detail = league.GetDetail();
        if (detail == null)
        {
            return;
        }
        LEAGUE_CASTES my_caste = detail.GetCaste(UEGlobal.GetHostPlayerID());
        uint status = league.GetLeagueStatus();

        // All four buttons are hidden first, so only the ones chosen below end up visible.
        DismissBtn.Show(false);
        QuitBtn.Show(false);
        ResignBtn.Show(false);
        RecoverBtn.Show(false);

        // The status bit tested with mask 32 marks the dismissing state, which selects the first
        // branch.
        bool isDismissingState = ((status & 32) != 0);

        if (isDismissingState)
        {
            // In the dismissing state the chairman gets only the undo button. Castes at or above
            // CASTE_PREDICATE in enum order get resign, the rest get quit, and either group also
            // gets undo if they hold LEAGUE_PR_UNDO_DISMISS. Example: a member at CASTE_PREDICATE
            // with that right sees resign and undo.
            if (my_caste == LEAGUE_CASTES.CASTE_CHAIRMAN)
            {
                RecoverBtn.Show(true);
            }
            else if (my_caste >= LEAGUE_CASTES.CASTE_PREDICATE)
            {
                ResignBtn.Show(true);

                if (UELeagueUtils.DoHostHaveRight(LEAGUE_RIGHTS.LEAGUE_PR_UNDO_DISMISS))
                {
                    RecoverBtn.Show(true);
                }
            }
            else
            {
                QuitBtn.Show(true);

                if (UELeagueUtils.DoHostHaveRight(LEAGUE_RIGHTS.LEAGUE_PR_UNDO_DISMISS))
                {
                    RecoverBtn.Show(true);
                }
            }
        }
        else
        {
            // Outside the dismissing state exactly one button shows: dismiss for the chairman,
            // resign for castes at or above CASTE_PREDICATE, and quit for everyone else.
            if (my_caste == LEAGUE_CASTES.CASTE_CHAIRMAN)
            {
                DismissBtn.Show(true);
            }
            else if (my_caste >= LEAGUE_CASTES.CASTE_PREDICATE)
            {
                ResignBtn.Show(true);
            }
            else
            {
                QuitBtn.Show(true);
            }
        }
    }

    /// <summary>
    /// 向上翻页按钮点击
    /// </summary>
    public void OnPageUpClicked()
    {
        // The Page > 0 check keeps the unsigned Page - 1 from wrapping; page 2 requests page 1.
        if (Page > 0)
        {
            if (UEGlobal.GetLeagueMan() != null)
            {
                UEGlobal.GetLeagueMan().RequestLeagueMemberList(Page - 1);
            }
        }
    }

    /// <summary>
    /// 向下翻页函数按钮点击
    /// </summary>
    public void OnPageDownClicked()
    {
        // Page 2 with PageTotal 3 gives 3 < 3, which is false, so nothing is requested from the
        // last page.
        if ((Page + 1) < PageTotal)
        {
            if (UEGlobal.GetLeagueMan() != null)
            {
                UEGlobal.GetLeagueMan().RequestLeagueMemberList(Page + 1);
            }
        }
    }

    //任命角色回调
    public void OnCasteChanged(long roleID, byte caste)
    {
        UELeague league = UEGlobal.GetHostLeague();
        if (league == null)
        {
            return;
        }

        UELeagueDetail detail = league.GetDetail();
        if (detail == null)
        {
            return;
        }

        // Finds the cell for roleID among the created cells, updates its caste, label and buttons,
        // and remembers the id for the next SetData. A role with no created cell changes nothing
        // here, but accuse data is still requested.
        List<DlgGridCell> cells = MemberScrollView.GetCellList();
        for (int i = 0; i < cells.Count; i++)
        {
            DlgLeagueMemberCell theCell = cells[i] as DlgLeagueMemberCell;
            if (theCell != null)
            {
                if (theCell.Member.roleid == roleID)
                {
                    theCell.Member.caste = caste;
                    theCell.CasteLabel.text = detail.GetCasteName((LEAGUE_CASTES)caste);
                    theCell.SetBtnEnable();

                    mLastOpID = roleID;
                    mExpand = true;

                    break;
                }
            }
        }

        //更新弹劾按钮
        UEC2SDlv.GetLeagueAccuseInfo();
    }

    //成员属性改变
    public void OnMemberChanged(LeagueMemberInfo info)
    {
        // A member already shown is reinitialised in its own cell. An unknown member is appended
        // to mMembers and the scroll view is rebuilt with the new count. Both paths then request
        // accuse data.
        List<DlgGridCell> cells = MemberScrollView.GetCellList();
        bool found = false;
        for (int i = 0; i < cells.Count; i++)
        {
            DlgLeagueMemberCell theCell = cells[i] as DlgLeagueMemberCell;
            if (theCell != null)
            {
                if (theCell.Member.roleid == info.roleid)
                {
                    theCell.Init(info);
                    found = true;
                    break;
                }
            }
        }
        if (!found)
        {
            mMembers.Add(info);
            MemberScrollView.Init(mMembers.Count, OnCreateMemberCell);
            MemberScrollView.UpdateView(-1);
        }

        //更新弹劾按钮
        UEC2SDlv.GetLeagueAccuseInfo();

    }

    //展开成员Cell操作界面
    private void ExpandCell(long id)
    {
        // foldingCell is the same object viewed as a folding cell. Only a matching cell whose
        // IsFolding is true is selected, and the search stops at the first one.
        List<DlgGridCell> cells = MemberScrollView.GetCellList();
        for (int i = 0; i < cells.Count; i++)
        {
            DlgLeagueMemberCell memberCell = cells[i] as DlgLeagueMemberCell;
            DlgFoldingScrollCell foldingCell = memberCell;
            if (memberCell != null && memberCell.Member.roleid == id && foldingCell.IsFolding)
            {
                MemberScrollView.SelectCell(i, true);
                return;
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Drops the member list reference on destroy.
        this.mMembers = null;
    }
}
