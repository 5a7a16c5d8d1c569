/*
 * Handles the camp battle replies: vote totals for the two camps, the host's camp info with PVE
 * reward states and scores, the result of joining a camp, and the ranking list. Camp info first
 * writes reward states into UECampBattleMan, then fills DlgTheCamp if it is open. Joining sets the
 * host's camp and swaps the join dialog for the camp dialog. All four replies are registered for
 * the game phase only, through RegisterPrtclMarry, which RegisterPrtHandler calls.
 */
using System;
using UnityEngine;
using UEngine;
using GNET;
using GNET.Rpcdata;
using GNET.Errcode;

public class UEPrtclCampBattle
{
    //获取阵营战投票情况回复
    private static int On_Protocol_GetAllCampInfoRe(GNET.Protocol protocol)
    {
        GNET.GetAllCampInfo_Re protocolRe = protocol as GNET.GetAllCampInfo_Re;
        DlgJoinTheCamp tmp = UEGlobal.GetUIMan().GetDialog<DlgJoinTheCamp>();
        // Needs at least two entries; the first two are passed as the two camps and any further
        // entries are ignored.
        if (tmp != null && protocolRe.camp_boom_infos.Count >= 2)
        {
            CampBoomInfo Camp1 = protocolRe.camp_boom_infos[0] as CampBoomInfo;
            CampBoomInfo Camp2 = protocolRe.camp_boom_infos[1] as CampBoomInfo;
            tmp.ShowContent();
            tmp.SetBoomInfo(Camp1, Camp2);
        }
        return 0;
    }

    //获取阵营战信息回复
    private static int On_Protocol_GetCampInfoRe(GNET.Protocol protocol)
    {
        GNET.GetCampInfo_Re protocolRe = protocol as GNET.GetCampInfo_Re;

        UECampBattleMan campBattleMan = UEGlobal.GetCampBattleMan();
        if (campBattleMan != null)
        {
            // Each award level gets a state. Levels below reward_level that also have a state
            // entry become CAN_GET, or GETTEN when that entry's reward_state is 1; all others stay
            // NOT_REACH. With 4 levels, reward_level 2 and states [1, 0], the result is GETTEN,
            // CAN_GET, NOT_REACH, NOT_REACH.
            for (int i = 0; i < campBattleMan.GetPVEAwardLvCount(); i++)
            {
                UECampBattleMan.CAMP_PVE_AWARD_STATE awardState = UECampBattleMan.CAMP_PVE_AWARD_STATE.NOT_REACH;
                if (i < protocolRe.Camp_rewards.reward_level && i < protocolRe.Camp_rewards.rewards_state.Count)
                {
                    awardState = UECampBattleMan.CAMP_PVE_AWARD_STATE.CAN_GET;
                    CampRewardState campRewardState = protocolRe.Camp_rewards.rewards_state[i] as CampRewardState;
                    if (campRewardState.reward_state == 1)
                    {
                        awardState = UECampBattleMan.CAMP_PVE_AWARD_STATE.GETTEN;
                    }
                }
                // Without a state array the states are computed but not stored.
                if (campBattleMan.Pve_Award_State != null)
                {
                    campBattleMan.Pve_Award_State[i] = awardState;
                }
            }
        }

        DlgTheCamp tmp = UEGlobal.GetUIMan().GetDialog<DlgTheCamp>();
        if (tmp != null)
        {
            tmp.ShowContent();
            // Scores are shown only when both camps are present; the award-state and time calls
            // below run either way.
            if (protocolRe.camp_scores != null)
            {
                if (protocolRe.camp_scores.Count >= 2)
                {
                    CampScore score0 = protocolRe.camp_scores[0] as CampScore;
                    CampScore score1 = protocolRe.camp_scores[1] as CampScore;
                    tmp.SetCampScore(score0.camp_score, score1.camp_score);
                    tmp.SetWood(score0.wood_score, score1.wood_score);
                    tmp.SetMineral(score0.mine_score, score1.mine_score);
                    tmp.SetFruit(score0.fruit_score, score1.fruit_score);
                }
            }
            tmp.SetPVEAwardState(protocolRe.Camp_rewards);
            tmp.SetGetCampInfoTime(protocolRe.end_week);
        }

        return 0;
    }

    //选阵营回复
    private static int On_Protocol_JoinCampRe(GNET.Protocol protocol)
    {
        GNET.JoinCamp_Re protocolRe = protocol as GNET.JoinCamp_Re;
        if (protocolRe.retcode != 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetNetErrorMsg((NET_ERROR)protocolRe.retcode), DlgTipMan.MessageType.ERROR);
            return 0;
        }
        // The joined camp is taken from the camp_id of the first score entry.
        CampScore score = protocolRe.camp_scores[0] as CampScore;

        UECampBattleMan.CAMP_ENUM camp = (UECampBattleMan.CAMP_ENUM)score.camp_id;
        UECampBattleMan.SetHostCamp(UEGlobal.GetHostPlayer(), camp);

        // Closing and then opening in this order replaces the join dialog with the camp dialog.
        UEGlobal.GetUIMan().CloseDialog<DlgJoinTheCamp>();
        UEGlobal.GetUIMan().OpenDialog<DlgTheCamp>();
        return 0;
    }

    //获取阵营战排行榜
    private static int On_Protocol_GetCampRoleRankRe(GNET.Protocol protocol)
    {
        GNET.GetCampRoleRank_Re protocolRe = protocol as GNET.GetCampRoleRank_Re;
        DlgCampResult dlg = UEGlobal.GetUIMan().GetDialog<DlgCampResult>();
        if (dlg != null)
        {
            // The whole reply is handed to the dialog, which reads the ranking from it.
            dlg.SetInfo(protocolRe);
        }
        return 0;
    }

    /// <summary>
    /// 注册处理包处理回调
    /// </summary>
    /// <param name="handler"></param>
    public static void RegisterPrtclMarry(GNET.ProtocolHandler handler)
    {
        if (handler == null)
        {
            return;
        }

        // 在新增处理函数后需注册，否则无法收到协议
        //获取阵营战投票情况回复
        handler.RegisterHandler((int)UEngine.PtlTypes.PTGETALLCAMPINFO_RE, new HandlerStub(On_Protocol_GetAllCampInfoRe, PrtclState.GAME));
        //获取阵营战信息回复
        handler.RegisterHandler((int)UEngine.PtlTypes.PTGETCAMPINFO_RE, new HandlerStub(On_Protocol_GetCampInfoRe, PrtclState.GAME));
        //选阵营回复
        handler.RegisterHandler((int)UEngine.PtlTypes.PTJOINCAMP_RE, new HandlerStub(On_Protocol_JoinCampRe, PrtclState.GAME));
        //获取阵营战排行榜
        handler.RegisterHandler((int)UEngine.PtlTypes.PTGETCAMPROLERANK_RE, new HandlerStub(On_Protocol_GetCampRoleRankRe, PrtclState.GAME));
    }
}
