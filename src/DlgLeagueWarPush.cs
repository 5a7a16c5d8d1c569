/*
 * Extends the league activity push dialog for league wars with a list of war map instances. Both
 * Init and opening the list refresh the list from the activity manager. A cell is marked selected
 * when the dialog is ready and the cell's instance ID matches mMapID. Players with the free-war
 * apply right toggle the list from the ready button; everyone else gets the base behaviour.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DlgLeagueWarPush : DlgLeagueActivityPush
{
    public GameObject LstObj;

    public DlgScrollView MapView;

    private List<InstanceInfo> mInstnaceInfos;

    public override void OnInit()
    {
        base.OnInit();
        // Requests the war map list, then starts with the list hidden.
        UEC2SDlv.GetLeagueWarMapList();

        ShowMapList(false);
    }

    public override void Init(bool isReady, int line, int mapID, Vector3 pos)
    {
        base.Init(isReady, line, mapID, pos);
        RefreshMapView();
    }

    protected override void ChooseTarget()
    {
        ShowMapList(true);
    }

    protected override void ShowNotify()
    {
        UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_WAR_NOT_READY"), DlgTipMan.MessageType.ERROR);

    }

    protected override void ReadyBtnOnClick()
    {
        if (HasAuthority())
        {
            ToggleShowMapList();
        }
        else
        {
            base.ReadyBtnOnClick();
        }
    }

    /// <summary>
    /// Flips the list's current active state; does nothing without LstObj.
    /// </summary>
    private void ToggleShowMapList()
    {
        if (LstObj != null)
        {
            ShowMapList(!LstObj.activeSelf);
        }
    }

    public void ShowMapList(bool isShow)
    {
        if (LstObj != null)
        {
            LstObj.SetActive(isShow);
        }

        if (isShow)
            RefreshMapView();
    }

    public void RefreshMapView()
    {
        if (UEGlobal.GetLeagueActivityMan() != null && MapView != null)
        {
            mInstnaceInfos = UEGlobal.GetLeagueActivityMan().GetActivedWarInstanceInfos();

            if (mInstnaceInfos != null)
            {
                if (mInstnaceInfos != null || mInstnaceInfos.Count > 0)
                {
                    // If the cell count already matches the instance count, the cells are only
                    // refreshed. Otherwise the view is rebuilt for the new count; for example, 3
                    // cells and 4 instances rebuilds with 4.
                    if (MapView.GetCellCount() > 0 && MapView.GetCellCount() == mInstnaceInfos.Count)
                    {
                        MapView.UpdateViewOnly();
                    }
                    else
                    {
                        MapView.Init(mInstnaceInfos.Count, OnCreateCell);
                        MapView.UpdateView();
                    }
                }
                else
                {
                    MapView.Init(0, OnCreateCell);
                    MapView.UpdateView();
                }
                
            }
        }
    }

    void OnCreateCell(DlgGridCell cell, int index)
    {
        DlgLeagueWarPushCell _cell = cell as DlgLeagueWarPushCell;
        if (_cell != null)
        {
            bool isThisSelected = false;
            if (!mIsReady)
            {
                isThisSelected = false;
            }
            else
            {
                // Selection counts only when the dialog is ready; the cell then matches when its
                // instance ID equals mMapID.
                isThisSelected = mMapID == mInstnaceInfos[index].InstID;
            }

            _cell.Init(mInstnaceInfos[index],isThisSelected);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        mInstnaceInfos = null;
    }

    protected override bool HasAuthority()
    {
        // Authority is the host's LEAGUE_PR_FREEWAR_APPLY right.
        return UELeagueUtils.DoHostHaveRight(LEAGUE_RIGHTS.LEAGUE_PR_FREEWAR_APPLY);
    }
}
