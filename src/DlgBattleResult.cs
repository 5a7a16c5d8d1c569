/*
 * Shows the end-of-battle screen. It finds the host's faction in the result, shows the win or lose
 * root, splits the players into the host's side and the rest, and lists the host's side sorted by
 * score and then rank. The countdown text comes from outside through SetCounterInfo. The leave
 * button leaves the instance and ends the local dungeon.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DlgBattleResult : DlgPanel
{
    public GameObject WinRoot;
    public GameObject LoseRoot;

    public DlgScrollView MemberView;

    public UILabel CountDownLabel;
    public DlgButton LeaveBtn;

    private List<UEGSS2CBattleResult.battle_info> mMemberInfos = new List<UEGSS2CBattleResult.battle_info>();
    private List<UEGSS2CBattleResult.battle_info> mEnemyInfos = new List<UEGSS2CBattleResult.battle_info>();

    public void Init(UEGSS2CBattleResult result)
    {
        // Stays 0 if the host's roleId is not in the result, so players with faction 0 are then
        // treated as the host's side.
        byte selfFaction = 0;

        for (int i = 0; i < result.info.Length; ++i)
        {
            if (result.info[i].roleId == UEGlobal.GetHostPlayerID())
            {
                selfFaction = result.info[i].battle_faction;
                break;
            }
        }

        if (WinRoot != null)
        {
            // WinRoot and LoseRoot are set to opposite states, so exactly one of them shows.
            WinRoot.SetActive(selfFaction == (byte)result.win_faction);
        }
        if (LoseRoot != null)
        {
            LoseRoot.SetActive(selfFaction != (byte)result.win_faction);
        }

        if (LeaveBtn != null)
        {
            LeaveBtn.SetOnClickCallback(LeaveBtnOnClick);
        }

        // Clearing both lists first keeps a repeated Init from piling up duplicate rows.
        mMemberInfos.Clear();
        mEnemyInfos.Clear();
        for (int i = 0; i < result.info.Length; ++i)
        {
            if (selfFaction == result.info[i].battle_faction)
            {
                mMemberInfos.Add(result.info[i]);
            }
            else
            {
                mEnemyInfos.Add(result.info[i]);
            }
        }
        // Sorts by score descending, then by rank ascending on ties. Two players on 90 points with
        // ranks 2 and 5 are listed rank 2 first.
        mMemberInfos.Sort(new Comparison<UEGSS2CBattleResult.battle_info>(Compare));

        if (MemberView != null)
        {
            MemberView.Init(mMemberInfos.Count, MemberCellCreate, null);
            MemberView.UpdateView(-1);
        }

        if (CountDownLabel != null)
        {
            // Starts empty until SetCounterInfo supplies text.
            CountDownLabel.text = string.Empty;
        }
    }

    int Compare(UEGSS2CBattleResult.battle_info info1, UEGSS2CBattleResult.battle_info info2)
    {
        if (info1.score > info2.score)
        {
            return -1;
        }
        else if (info1.score < info2.score)
        {
            return 1;
        }
        else if (info1.score == info2.score)
        {
            if (info1.rank > info2.rank)
            {
                return 1;
            }
            else if (info1.rank < info2.rank)
            {
                return -1;
            }
        }
        return 0;
    }

    void MemberCellCreate(DlgGridCell cell, int index)
    {
        DlgBattleResultCell resultCell = cell.GetComponent<DlgBattleResultCell>();

        if (resultCell != null)
        {
            resultCell.Init(mMemberInfos[index], index);
        }
    }

    public void SetCounterInfo(string strInfo)
    {
        if (CountDownLabel != null)
        {
            CountDownLabel.text = strInfo;
        }
    }


    /// <summary>
    /// Clears the host's target, sends the leave command, then ends the local dungeon, in that
    /// order.
    /// </summary>
    void LeaveBtnOnClick()
    {
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (player != null)
        {
            player.UNSelectTarget();
        }

        UEC2SCmd.CmdLeaveInstance();

        UEDungeon curDungEon = UEGlobal.GetDungeon();
        if (curDungEon != null)
        {
            curDungEon.EndDungeon();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mMemberInfos.Clear();
        mMemberInfos = null;
        mEnemyInfos.Clear();
        mEnemyInfos = null;
    }
}
