/*
 * Lists the host's skins in a scroll view. On selection it feeds the chosen skin to the demo
 * player and to either the detail panel or the fashion panel. The list is read once in OnInit.
 * UpdateView, Refresh, SelectSkin and OperateCall re-drive selection through the scroll view,
 * whose select callback is OnSelectScrollCell.
 */
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;



public class DlgSkin : DlgPanel
{
    public DlgScrollView _scrollView;

    List<UIDataSkin> mDatas;

    public override void OnInit()
    {
        base.OnInit();

        // mDatas stays null when there is no user skin service, and in that case the scroll view
        // is never initialized.
        mDatas = UEGlobal.GetUserSkin() != null ? UEGlobal.GetUserSkin().GetHostSkins() : null;
        if (_scrollView != null && mDatas != null)
        {
            _scrollView.NotSelectIfIndexSame = true;
            _scrollView.Init(mDatas.Count, OnCreateScrollCell, OnSelectScrollCell);
            _scrollView.UpdateView(GetHostSkinIndex());
        }
    }

    /// <summary>
    /// Index of the skin the host player currently wears; 0 when none matches or data is missing.
    /// </summary>
    int GetHostSkinIndex()
    {
        if (mDatas != null && UEGlobal.GetHostPlayer() != null)
        {
            for (int i = 0; i < mDatas.Count; i++)
            {
                if (mDatas[i] != null && mDatas[i].tid == UEGlobal.GetHostPlayer().SkinID)
                {
                    return i;
                }
            }
        }
        return 0;
    }

    public void UpdateView()
    {
        if (_scrollView != null)
        {
            // The flag set in OnInit is lifted only for this UpdateView call and put back before
            // scrolling to the current cell.
            _scrollView.NotSelectIfIndexSame = false;
            _scrollView.UpdateView(_scrollView.CurSelectlIndex);
            _scrollView.NotSelectIfIndexSame = true;

            _scrollView.SelectAndScrollToCell(_scrollView.CurSelectlIndex);
        }
    }
    void OnCreateScrollCell(DlgGridCell cell, int index)
    {
        DlgSkinCell skinCell = cell as DlgSkinCell;
        if (skinCell != null && mDatas != null && mDatas.Count > index)
        {
            skinCell.Init(mDatas[index]);
        }

    }

    void OnSelectScrollCell(DlgGridCell cell, int index)
    {
        DlgSkinCell cellSkin = cell as DlgSkinCell;
        if (cellSkin == null || cellSkin.BaseConf == null)
        {
            return;
        }

        DlgSkinDemoPlayer demoPlayer = UEGlobal.GetUIMan().GetDialog<DlgSkinDemoPlayer>();
        if (demoPlayer != null)
        {
            demoPlayer.Init(cellSkin.SkinUIData.tid);
        }
        // unlock_type 1 shows the detail panel and hides the fashion panel; any other type does
        // the reverse, showing the fashion panel before giving it the skin id.
        if (cellSkin.BaseConf.unlock_type == 1u)
        {
            DlgSkinFashion fashion = UEGlobal.GetUIMan().GetDialog<DlgSkinFashion>();
            if (fashion != null)
            {
                fashion.Hide();
            }
            DlgSkinDetail detail = UEGlobal.GetUIMan().GetDialog<DlgSkinDetail>();
            if(detail != null)
            {

                detail.Init(cellSkin);
                detail.Show();

            }
            
        }
        else
        {
            DlgSkinDetail detail = UEGlobal.GetUIMan().GetDialog<DlgSkinDetail>();
            if (detail != null)
            {

                detail.Hide();
            }
            DlgSkinFashion fashion = UEGlobal.GetUIMan().GetDialog<DlgSkinFashion>();
            if (fashion != null)
            {
                fashion.Show();
                fashion.Init(cellSkin.SkinUIData.tid);
            }
        }

    }

    /// <summary>
    /// Selects the first entry whose tid equals skinID; an unknown id changes nothing.
    /// </summary>
    public void SelectSkin(uint skinID)
    {
        if (mDatas == null)
            return;

        for (int i = 0; i < mDatas.Count; i++)
        {
            if (mDatas[i] != null && mDatas[i].tid == skinID)
            {
                if (_scrollView != null)
                {
                    _scrollView.SelectAndScrollToCell(i);
                }
                break;
            }
        }
    }

    public override void OperateCall(string str)
    {
        base.OperateCall(str);
        // str must be a decimal unsigned skin id; uint.Parse throws otherwise.
        uint skinID = uint.Parse(str);
        SelectSkin(skinID);
    }
    public void Refresh()
    {
        if (_scrollView != null)
        {
            _scrollView.ReselectCurCell(true);
        }
    }

    public override void OnShow()
    {
        base.OnShow();

        // Opening the panel stops any pending quick action of type UNLOCK_SKIN.
        if (UEGlobal.GetQuickActionMan() != null)
            UEGlobal.GetQuickActionMan().StopCurAction(UEQuickActionMan.ActionType.UNLOCK_SKIN);
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        mDatas = null;
    }
}
