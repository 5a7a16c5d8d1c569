/*
 * Shows the account's roles three per page in a grid, tracks which role is selected, and sends
 * enter, delete and undo-delete requests for it. The role list is loaded once in OnInit.
 * SelectRole picks the starting role and page, and every page change rebuilds the grid through
 * ResetRoleList. The grid callbacks map a cell index to a list index with (page - 1) × 3 + cell.
 * Tick shows or hides the enter, delete and restore buttons from the selected role's status.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using UE = UnityEngine;
using UnityEngine.SceneManagement;

using BelraVex;
using Color = UnityEngine.Color;

public class DlgSelectRole : DlgPanel
{
    public GameObject _tip;
    public DlgButton _enterGame;
    public DlgButton _deleteRole;
    public DlgButton BtnRestoreRole;

    public UILabel _roleDesc;
    public UISprite _roleName;

    public DlgGridView _gridView;

    public GameObject PageNode;
    public DlgButton PrePageBtn;
    public DlgButton NextPageBtn;
    public UILabel PageLabel;

    /// <summary>
    /// Role list from the login state; every list index computed below points into it.
    /// </summary>
    private List<GNET.Rpcdata.NetRoleInfo> mCharInfoMap;

	/// <summary>
	/// Set once enter has been sent, so Tick stops showing the enter button again.
	/// </summary>
	private bool sentEnterGame;
    /// <summary>
    /// Current page, counted from 1. It stays 0 until SelectRole or a page button sets it.
    /// </summary>
    private int mCurPageNum;
    private int mMaxPageNum;
    /// <summary>
    /// Cells per page; the page math below also uses 3 as the minimum number of slots.
    /// </summary>
    private int mShowRoleNum = 3;

    public override void OnInit()
    {
        base.OnInit();

        if (null != _enterGame)
        {
            _enterGame.SetOnClickCallback(this.EnterGameBtnOnClick);
        }

        if (_deleteRole != null)
        {
            _deleteRole.SetOnClickCallback(this.DeleteRoleBtnOnClick);
        }

        if (BtnRestoreRole != null)
        {
            BtnRestoreRole.SetOnClickCallback(this.RestoreRoleOnClick);
        }

        if (PrePageBtn != null)
        {
            PrePageBtn.SetOnClickCallback(PrePageOnClick);
        }

        if (NextPageBtn != null)
        {
            NextPageBtn.SetOnClickCallback(NextPageOnClick);
        }

        mCharInfoMap = UELogin.Get().GetRoleInfos();

        // The tip appears only for an account with no roles.
        if (_tip != null)
            _tip.SetActive(mCharInfoMap.Count == 0);

        // At least three slots are counted so that empty slots fill the first page: 7 roles give
        // ceil(7/3) = 3 pages, and 2 roles give 1 page.
        int roleNum = Mathf.Max(mCharInfoMap.Count, 3);
        mMaxPageNum = roleNum % mShowRoleNum == 0 ? roleNum / mShowRoleNum: roleNum / mShowRoleNum + 1;

        if (PageNode != null)
        {
            // Paging controls appear only when there is more than one page.
            PageNode.SetActive(mMaxPageNum > 1);
        }
    }

    void  PrePageOnClick()
    {
        if (mCurPageNum > 1)
        {
            mCurPageNum--;
            ResetRoleList(0);
        }
    }

    void NextPageOnClick()
    {
        if (mCurPageNum < mMaxPageNum)
        {
            mCurPageNum++;
            ResetRoleList(0);
        }
    }

    private void DeleteRoleBtnOnClick()
    {
        // The cell index is checked against the whole list and then turned into a list index: page
        // 2, cell 1 gives (2-1)×3+1 = 4.
        if (_gridView != null && _gridView.CurSelectlIndex >= 0 && _gridView.CurSelectlIndex < mCharInfoMap.Count)
        {
            int index = (mCurPageNum - 1) * mShowRoleNum + _gridView.CurSelectlIndex;
            GNET.Rpcdata.NetRoleInfo tDelRole = mCharInfoMap[ index];
            if (tDelRole == null)
                return;

            UELogMan.LogMsg("DelRole status: " + tDelRole.spread_status.ToString(), LoggerFile.LF_DEFAULT);
            // The role id and spread_status travel as info1 and info2 to DeleteRoleCallBack.
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, UEGlobal.GetString("ROLE_DELETE_SURE"), null, DeleteRoleCallBack, tDelRole.id, (int)tDelRole.spread_status, null);
        }
    }

    private void DeleteRoleCallBack(DlgMsgBox.MB_BUTTON whickBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (whickBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            Int64 uroidDelRole = (Int64)info1;
            int status = (int)info2;
            // Bit 1 of status is checked before bit 2, so a role with both bits gets the leader
            // warning. Either bit asks for a second confirmation through DeleteRoleCallBack2; with
            // neither bit set, the delete is sent at once.
            if ((status & 1) != 0)
            {
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, UEGlobal.GetString("ROLE_DELETE_SPREAD_LEADER"), null, DeleteRoleCallBack2, uroidDelRole);
            }
            else if ((status & 2) != 0)
            {
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, UEGlobal.GetString("ROLE_DELETE_SPREAD_FOLLOWER"), null, DeleteRoleCallBack2, uroidDelRole);
            }
            else
            {
                UEC2SDlv.DeleteRole(uroidDelRole);
            }
        }
    }

    private void DeleteRoleCallBack2(DlgMsgBox.MB_BUTTON whickBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (whickBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            Int64 uroidDelRole = (Int64)info1;
            UEC2SDlv.DeleteRole(uroidDelRole);
        }
    }

    private void EnterGameBtnOnClick()
    {
        // The selection must lie inside the list; otherwise an error notice is shown and nothing
        // is sent.
        if (mCharInfoMap == null
            || mCharInfoMap.Count <= _gridView.CurSelectlIndex || _gridView.CurSelectlIndex < 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ROLE_NONE"), DlgTipMan.MessageType.ERROR);
            return;
        }
        int index = (mCurPageNum - 1) * mShowRoleNum + _gridView.CurSelectlIndex;
        UEGameRun run = UEGlobal.GetGameRun();
        if (run != null)
        {
            if (_enterGame != null)
            {
                // Enter is hidden at once, and sentEnterGame keeps Tick from showing it again.
                _enterGame.Hide();
            }

            run.SelRoleInfo = mCharInfoMap[index];

            if (UEGlobal.IsUseChannelSDK())
                SDKMan.GetInstance().LoginRoleInfo(RoleInfoSendType.LOGIN, run.SelRoleInfo.id, UEDataUtil.UnmarshalString(run.SelRoleInfo.name), run.SelRoleInfo.level, run.SelRoleInfo.league_id, "", "");

            // The chosen role id is saved as a string in PlayerPrefs under the key selectedRoleId.
            UE.PlayerPrefs.SetString("selectedRoleId", run.SelRoleInfo.id.ToString());

            UEC2SDlv.SelectRole( run.SelRoleInfo.id, UEPlatform.Platform.DefaultLine, 0 );
			sentEnterGame = true;
        }
    }

    protected override void Tick()
    {
        base.Tick();

        bool canSelect = false;
        bool isDeleting = false;
		// Buttons follow the selected cell: enter and delete show only for a normal role, and
		// restore only for a role being deleted. An empty or missing cell hides all three.
		DlgSelectRoleCell selectCell = _gridView != null ? _gridView.GetSelectedCell() as DlgSelectRoleCell : null;
        if (null != selectCell && null != selectCell.RoleInfo)
        {
            canSelect = UELogin.RoleStatus.IsStatusNormal(selectCell.RoleInfo.status);
            isDeleting = UELogin.RoleStatus.IsStatusDeleting(selectCell.RoleInfo.status);
        }

        if (_enterGame != null && _enterGame.IsShow() != canSelect && !this.sentEnterGame)
        {
            _enterGame.Show(canSelect);
        }

        if (_deleteRole != null && _deleteRole.IsShow() != canSelect)
        {
            _deleteRole.Show(canSelect);
        }

        if (BtnRestoreRole != null && BtnRestoreRole.IsShow() != isDeleting)
        {
            BtnRestoreRole.Show(isDeleting);
        }
    }

    /// <summary>
    /// Picks the starting role: the given id if that role is normal, otherwise the first normal
    /// role, otherwise the first role being deleted. A roleId of 0 or less stands for the first
    /// role's id. With no match, selectIndex stays -1, which lands on page 1 with grid index -1.
    /// </summary>
    public void SelectRole(Int64 roleId)
    {
        int selectIndex = -1;
        if (roleId <= 0 && mCharInfoMap != null && mCharInfoMap.Count > 0 && mCharInfoMap[0] != null)
        {
            roleId = mCharInfoMap[0].id;
        }

        if (roleId > 0 && mCharInfoMap != null)
        {
            for (int i = 0; i < mCharInfoMap.Count; i++)
            {
                if (mCharInfoMap[i].id == roleId && UELogin.RoleStatus.IsStatusNormal(mCharInfoMap[i].status))
                {
                    selectIndex = i;
                    break;
                }
            }

            if (selectIndex < 0)
            {
                for (int i = 0; i < mCharInfoMap.Count; i++)
                {
                    if (UELogin.RoleStatus.IsStatusNormal(mCharInfoMap[i].status))
                    {
                        selectIndex = i;
                        break;
                    }
                }
            }

            if (selectIndex < 0)
            {
                for (int i = 0; i < mCharInfoMap.Count; i++)
                {
                    if (UELogin.RoleStatus.IsStatusDeleting(mCharInfoMap[i].status))
                    {
                        selectIndex = i;
                        break;
                    }
                }
            }
        }

        // For example, selectIndex 7 gives page 7/3+1 = 3 and grid index 7%3 = 1.
        int gridIndex = 0;
        if (selectIndex < mShowRoleNum)
        {
            mCurPageNum = 1;
            gridIndex = selectIndex;
        }
        else
        {
            mCurPageNum = selectIndex / mShowRoleNum + 1;
            gridIndex = selectIndex % mShowRoleNum;
        }
        ResetRoleList(gridIndex);
    }

    public void OnCreateScrollItem(DlgGridCell item, int index)
    {
        DlgSelectRoleCell cell = item as DlgSelectRoleCell;
        if (cell != null)
        {
            // Cells past the end of the list get null and show as empty slots.
            int rindex = (mCurPageNum - 1) * mShowRoleNum + index;
            if (rindex < mCharInfoMap.Count)
            {
                cell.Init(mCharInfoMap[rindex]);
            }
            else
            {
                cell.Init(null);
            }
        }
    }

    public void OnSelectScrollItem(DlgGridCell item, int index)
    {
        DlgSelectRoleCell cell = item as DlgSelectRoleCell;
        if (cell != null)
        {
            if (_roleName != null)
            {
                UEUITools.SetSpriteName(_roleName, cell.GetProfNameSprite(true));
            }

            if (cell.RoleInfo != null)
            {
                DemoPlayerInfo demoInfo = new DemoPlayerInfo();
                demoInfo.pid = cell.RoleInfo.id;
                demoInfo.gender = cell.RoleInfo.gender;
                demoInfo.profession = cell.RoleInfo.prof;
                demoInfo.skinId = cell.RoleInfo.skin_id;
                // A missing weapon gives weapon id 0.
                demoInfo.weaponId = (uint)(cell.RoleInfo.weapon != null ? cell.RoleInfo.weapon.id : 0);
                demoInfo.effectLvl = cell.RoleInfo.effect_level;
                // The demo player is keyed by the list index, not the grid index.
                int rindex = (mCurPageNum - 1) * mShowRoleNum + index;
                UELogin.Get().OnSelectDemoPlayer(rindex, demoInfo);
            }
        }
    }


    private void ResetRoleList(int selectIndex)
    {
        if (PageLabel != null)
        {
            PageLabel.text = mCurPageNum + "/" + mMaxPageNum;
        }
        int startIndex = (mCurPageNum - 1) * mShowRoleNum;
        int showNum = 0;
        // With three or more roles, a page shows up to three of the remaining roles; with 5 roles,
        // page 2 starts at index 3 and shows 2 cells. With fewer than three roles, page 1 shows 3
        // cells and pads the gap with empty ones.
        if (mCharInfoMap.Count >= 3)
        {
            showNum = mCharInfoMap.Count - startIndex > mShowRoleNum ? mShowRoleNum : mCharInfoMap.Count - startIndex;
        }
        else
        {
            showNum = 3 - startIndex > mShowRoleNum ? mShowRoleNum : 3 - startIndex;
        }
        _gridView.NotSelectIfIndexSame = true;
        _gridView.Init(showNum, this.OnCreateScrollItem, this.OnSelectScrollItem);
        _gridView.UpdateView(selectIndex);
    }

    protected override void BackButtonOnClick()
    {
        base.BackButtonOnClick();

        // Back resets the SDK state before returning to login.
        SDKMan.GetInstance().Reset();
        UEGlobal.BackToLogin();
    }

    public void RestoreRoleOnClick()
    {
        if (null == _gridView)
        {
            return;
        }

        DlgSelectRoleCell cell = _gridView.GetSelectedCell() as DlgSelectRoleCell;
        if (null == cell || null == cell.RoleInfo)
        {
            return;
        }

        // The role id is passed as info1 and read back in UndoRestoreRoleCallBack.
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, UEGlobal.GetString("ROLE_UNDO_DELETE_SURE"), null, this.UndoRestoreRoleCallBack, cell.RoleInfo.id);
    }

    private void UndoRestoreRoleCallBack(DlgMsgBox.MB_BUTTON whickBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (whickBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            Int64 roldid = (Int64)info1;
            UEC2SDlv.UndoDeleteRole(roldid);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mCharInfoMap = null;
    }
}
