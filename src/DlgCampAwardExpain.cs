/*
 * Explains camp-battle rewards for the host player's camp. At init it caches the camp manager and
 * the host's camp, then previews the first award of each of five lists in its own cell: winning
 * camp, losing camp, role rank, winning league and losing league. Exp awards are turned into an
 * amount for the host's level through GetExpByLv. The buttons open DlgCampAwardDesc, or
 * DlgCampAwardInfo filled with a full rank table that is fetched again with the cached camp.
 */
using System.Collections.Generic;
using UnityEngine;

public class DlgCampAwardExpain : DlgPanel
{
    public DlgAwardCell WinCampAward;
    public DlgAwardCell FailCampAward;
    public DlgAwardCell RoleAward;
    public DlgAwardCell WinLeagueAward;
    public DlgAwardCell FailLeagueAward;
    public DlgButton CampDescBtn;
    public DlgButton RoleAwardBtn;
    public DlgButton LeagueWinAwardBtn;
    public DlgButton LeagueFailAwardBtn;

    private UECampBattleMan mCampBattleMan;
    private UECampBattleMan.CAMP_ENUM mCamp;

    public override void OnInit()
    {
        base.OnInit();
        mCampBattleMan = UEGlobal.GetCampBattleMan();

        // Without the manager, no award cells are filled and no button callbacks are registered,
        // so the buttons do nothing.
        if (mCampBattleMan == null)
        {
            return;
        }

        mCamp = UECampBattleMan.GetHostPlayerCamp();
        List<UECampBattleMan.CampAward> awards = mCampBattleMan.GetWinCampReward(mCamp);
        if (WinCampAward != null && awards != null && awards.Count > 0)
        {
            // An exp award's amount depends on the host's level, so it is computed here and passed
            // with item id 0; other awards pass their own count and item id.
            if (awards[0].AType == AwardType.Exp)
            {
                WinCampAward.InitAward(AwardType.Exp, mCampBattleMan.GetExpByLv(awards[0], UEGlobal.GetHostPlayerLevel()), 0);
            }
            else
            {
                WinCampAward.InitAward(awards[0].AType, awards[0].ItemNum, awards[0].ItemId);
            }
        }
        awards = mCampBattleMan.GetFailCampReward(mCamp);
        if (FailCampAward != null && awards != null && awards.Count > 0)
        {
            if (awards[0].AType == AwardType.Exp)
            {
                FailCampAward.InitAward(AwardType.Exp, mCampBattleMan.GetExpByLv(awards[0], UEGlobal.GetHostPlayerLevel()), 0);
            }
            else
            {
                FailCampAward.InitAward(awards[0].AType, awards[0].ItemNum, awards[0].ItemId);
            }
        }

        List<UECampBattleMan.RankAward> rankAward = mCampBattleMan.GetRoleRankAward(mCamp);
        // Needs both a non-empty tier list and a non-empty Awards list in the first tier, because
        // it reads rankAward[0].Awards[0].
        if (rankAward != null && RoleAward != null && rankAward.Count > 0 && rankAward[0].Awards.Count > 0)
        {
            // Only the first award of the first tier is previewed; the full table is opened with
            // RoleAwardBtn.
            awards = rankAward[0].Awards;
            if (awards[0].AType == AwardType.Exp)
            {
                RoleAward.InitAward(AwardType.Exp, mCampBattleMan.GetExpByLv(awards[0], UEGlobal.GetHostPlayerLevel()), 0);
            }
            else
            {
                RoleAward.InitAward(awards[0].AType, awards[0].ItemNum, awards[0].ItemId);
            }
        }

        rankAward = mCampBattleMan.GetWinLeagueRankAward(mCamp);
        // Same checks as the role preview, applied to the winning league's rank tiers.
        if (rankAward != null && WinLeagueAward != null && rankAward.Count > 0 && rankAward[0].Awards.Count > 0)
        {
            awards = rankAward[0].Awards;
            if (awards[0].AType == AwardType.Exp)
            {
                WinLeagueAward.InitAward(AwardType.Exp, mCampBattleMan.GetExpByLv(awards[0], UEGlobal.GetHostPlayerLevel()), 0);
            }
            else
            {
                WinLeagueAward.InitAward(awards[0].AType, awards[0].ItemNum, awards[0].ItemId);
            }
        }

        rankAward = mCampBattleMan.GetFailLeagueRankAward(mCamp);
        // Same checks again, for the losing league's rank tiers.
        if (rankAward != null && FailLeagueAward != null && rankAward.Count > 0 && rankAward[0].Awards.Count > 0)
        {
            awards = rankAward[0].Awards;
            if (awards[0].AType == AwardType.Exp)
            {
                FailLeagueAward.InitAward(AwardType.Exp, mCampBattleMan.GetExpByLv(awards[0], UEGlobal.GetHostPlayerLevel()), 0);
            }
            else
            {
                FailLeagueAward.InitAward(awards[0].AType, awards[0].ItemNum, awards[0].ItemId);
            }
        }

        if (CampDescBtn != null)
        {
            CampDescBtn.SetOnClickCallback(OnClickCampDescBtn);
        }

        if (RoleAwardBtn != null)
        {
            RoleAwardBtn.SetOnClickCallback(OnClickRoleAwardBtn);
        }

        if (LeagueWinAwardBtn != null)
        {
            LeagueWinAwardBtn.SetOnClickCallback(OnClickLeagueWinAwardBtn);
        }

        if (LeagueFailAwardBtn != null)
        {
            LeagueFailAwardBtn.SetOnClickCallback(OnClickLeagueFailAwardBtn);
        }
    }

    /// <summary>
    /// The description panel needs no data, so it is just opened.
    /// </summary>
    void OnClickCampDescBtn()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgCampAwardDesc>(false);
    }

    void OnClickRoleAwardBtn()
    {
        DlgCampAwardInfo dlgCampAwardInfo = UEGlobal.GetUIMan().OpenDialog<DlgCampAwardInfo>(false);
        // The dialog is opened first; if the manager or the list is missing, it stays open with no
        // rows and no title.
        if (dlgCampAwardInfo != null && mCampBattleMan != null)
        {
            List<UECampBattleMan.RankAward> roleRankAwards = mCampBattleMan.GetRoleRankAward(mCamp);
            if (roleRankAwards != null)
            {
                dlgCampAwardInfo.SetInfo(roleRankAwards);
                dlgCampAwardInfo.SetName(UEGlobal.GetString("CAMP_ROLE_RANK"));
            }
        }
    }

    void OnClickLeagueWinAwardBtn()
    {
        DlgCampAwardInfo dlgCampAwardInfo = UEGlobal.GetUIMan().OpenDialog<DlgCampAwardInfo>(false);
        if (dlgCampAwardInfo != null && mCampBattleMan != null)
        {
            // Same pattern as the role table, with the winning league's tiers and title.
            List<UECampBattleMan.RankAward> winLeagueRanks = mCampBattleMan.GetWinLeagueRankAward(mCamp);
            if (winLeagueRanks != null)
            {
                dlgCampAwardInfo.SetInfo(winLeagueRanks);
                dlgCampAwardInfo.SetName(UEGlobal.GetString("CAMP_WIN_LEAGUE_RANK"));
            }
        }
    }

    void OnClickLeagueFailAwardBtn()
    {
        DlgCampAwardInfo dlgCampAwardInfo = UEGlobal.GetUIMan().OpenDialog<DlgCampAwardInfo>(false);
        if (dlgCampAwardInfo != null && mCampBattleMan != null)
        {
            // Same pattern, with the losing league's tiers and title.
            List<UECampBattleMan.RankAward> failLeagueRanks = mCampBattleMan.GetFailLeagueRankAward(mCamp);
            if (failLeagueRanks != null)
            {
                dlgCampAwardInfo.SetInfo(failLeagueRanks);
                dlgCampAwardInfo.SetName(UEGlobal.GetString("CAMP_FAIL_LEAGUE_RANK"));
            }
        }
    }
}
