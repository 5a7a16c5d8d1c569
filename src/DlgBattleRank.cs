/*
 * Shows the ranking of one battle faction and keeps asking the server for fresh data. SetFaction
 * picks which side to list, and OnShow hides Root until RefreshInfo brings data. RefreshInfo
 * filters the result down to that faction, sorts it by score and binds it to the scroll view,
 * whose CellCreate callback reads rows back out of mInfos by index. While the panel ticks,
 * mCounter sends a new battle-info request each time its period elapses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DlgBattleRank : DlgPanel
{
    public GameObject Root;
    public UILabel NameLabel;
    public UILabel RankLabel;
    public UILabel KillLabel;
    public UILabel ScoreLabel;

    public GameObject MyFactionRoot;
    public GameObject EnemyFactionRoot;

    public DlgScrollView ScrollView;

    private UECounter mCounter;
    private UEBattleMan.BATTLE_FACTION mFaction;
    /// <summary>
    /// Shared by RefreshInfo and CellCreate, so it must be filled and sorted before
    /// ScrollView.Init, because the cell callback indexes straight into it.
    /// </summary>
    private List<UEGSS2CBattleResult.battle_info> mInfos = new List<UEGSS2CBattleResult.battle_info>();

    public override void OnInit()
    {
        base.OnInit();
        mCounter = new UECounter();
        // The period is in milliseconds to match Tick, which turns deltaTime into milliseconds, so
        // a request goes out about every 10 seconds.
        mCounter.period = 10000;
        mCounter.pause = false;
    }

    public void SetFaction(UEBattleMan.BATTLE_FACTION faction)
    {
        mFaction = faction;
    }

    public override void OnShow()
    {
        base.OnShow();
        if (Root != null)
        {
            // Stays hidden until RefreshInfo has a result to show, so an empty list is never
            // visible.
            Root.SetActive(false);
        }
    }

    public void RefreshInfo(UEGSS2CBattleResult result)
    {
        if (Root != null)
        {
            Root.SetActive(true);
        }

        // Becomes true only if the host's roleId is among the selected faction's entries;
        // otherwise selfInfo keeps its default value and is never shown.
        bool bMyFaction = false;
        UEGSS2CBattleResult.battle_info selfInfo = new UEGSS2CBattleResult.battle_info();
        mInfos.Clear();
        for (int i = 0; i < result.info.Length; ++i)
        {
            if ((int)mFaction == result.info[i].battle_faction)
            {
                if (result.info[i].roleId == UEGlobal.GetHostPlayerID())
                {
                    selfInfo = result.info[i];
                    bMyFaction = true;
                }
                mInfos.Add(result.info[i]);
            }
        }
        // Sorts highest score first. List.Sort is not stable, so players with equal scores can
        // come out in any order.
        mInfos.Sort(new Comparison<UEGSS2CBattleResult.battle_info>(Compare));

        if (NameLabel != null)
        {
            if (bMyFaction)
            {
                NameLabel.text = UEGlobal.GetString("BATTLE_MY_FACTION");
            }
            else
            {
                NameLabel.text = UEGlobal.GetString("BATTLE_ENEMY_FACTION");
            }
        }
        if (MyFactionRoot != null)
        {
            MyFactionRoot.SetActive(bMyFaction);
        }
        if (EnemyFactionRoot != null)
        {
            EnemyFactionRoot.SetActive(!bMyFaction);
        }

        // Defaults to 0 when the host is not listed. If the host sits at sorted index 3, the rank
        // label shows 4 and the view scrolls to row 3.
        int selfIndex = 0;
        if (bMyFaction)
        {
            // Searches again after the sort because the position during filtering is not the final
            // rank.
            for (int j = 0; j < mInfos.Count; j++)
            {
                if (mInfos[j].roleId == UEGlobal.GetHostPlayerID())
                {
                    selfIndex = j;
                    break;
                }
            }
        }

        if (ScrollView != null)
        {
            ScrollView.Init(mInfos.Count, CellCreate, null);
            ScrollView.UpdateView(selfIndex);
        }

        if (bMyFaction)
        {
            if (RankLabel != null)
            {
                RankLabel.text = (selfIndex + 1).ToString();
            }
            if (KillLabel != null)
            {
                KillLabel.text = selfInfo.kill_player_num.ToString();
            }
            if (ScoreLabel != null)
            {
                ScoreLabel.text = selfInfo.score.ToString();
            }
        }
    }

    void CellCreate(DlgGridCell cell, int index)
    {
        DlgBattleRankCell rankCell = cell.GetComponent<DlgBattleRankCell>();

        if (rankCell != null)
        {
            rankCell.SetInfo(mInfos[index], index);
        }
    }

    /// <summary>
    /// A higher score sorts earlier: scores 120 and 80 return -1, so the 120 row comes first, and
    /// equal scores return 0.
    /// </summary>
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
        else { return 0; }
    }

    protected override void Tick()
    {
        base.Tick();

        if (mCounter == null)
        {
            return;
        }

        // Converts seconds to whole milliseconds by truncation, so a 0.0167 s frame counts as 16
        // ms.
        uint deltaTime = (uint)(Time.deltaTime * 1000);

        if (mCounter.IncCounter(deltaTime))
        {
            UEC2SCmd.GetBattleInfo();
            // Restarts counting after each request so that requests keep coming once per period.
            mCounter.Reset(false);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mInfos.Clear();
        // Drops the list and counter; Tick returns early once mCounter is null.
        mInfos = null;
        mCounter = null;
    }
}
