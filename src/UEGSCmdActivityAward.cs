/*
 * Handles activity-award commands from the game server, bound to their command types by
 * RegistGSCmdActivityAward. Every handler casts the command to its concrete type and returns 0,
 * doing nothing when the cast yields null or the needed data or welfare manager is missing. Award
 * info is copied into UEWelfareActivity.ServerDataInfo records for the welfare manager, while
 * buy-back data goes straight to the buy-back activity.
 */
using UnityEngine;
using BelraVex;
using GNET;
using S2CActivityAwardInfo = UEGSS2CActivityAwardInfo;


public class UEGSCmdActivityAward
{

    // 活动领奖通知
    public static int On_GSCmd_ACTIVITY_AWARD_INFO(UEGSCmd gsCmd)
    {
        S2CActivityAwardInfo cmd = gsCmd as S2CActivityAwardInfo;
        if (UEGlobal.GetWelfareMan() != null && cmd != null && cmd.info != null)
        {
            // One record per cmd.info entry, in the same order; an empty array still reaches
            // OnReceiveServerData.
            UEWelfareActivity.ServerDataInfo[] infos = new UEWelfareActivity.ServerDataInfo[cmd.info.Length];
            for (int i = 0; i < cmd.info.Length; i++)
            {
                infos[i] = new UEWelfareActivity.ServerDataInfo();
                UEWelfareActivity.ServerDataInfo info = infos[i];
                info.tid = cmd.info[i].tid;
                info.award_qualification = cmd.info[i].award_qualification;
                info.award_value = cmd.info[i].award_value;
                info.award_idx = cmd.info[i].award_idx;
                info.award_mask = cmd.info[i].award_mask;
                info.last_award_time = cmd.info[i].last_award_time;
                // Attaches per-index numbers from the first number_infos entry whose tid matches
                // and that has indices, then stops; with no match, idxInfos keeps its default.
                if (cmd.number_infos != null && cmd.number_infos.Length > 0)
                {
                    for (int j = 0; j < cmd.number_infos.Length; j++)
                    {
                        UEGSS2CActivityAwardInfo.NumberInfo numberInfo = cmd.number_infos[j];
                        if (numberInfo.tid == info.tid && numberInfo.idx_infos != null && numberInfo.idx_infos.Length > 0)
                        {
                            info.idxInfos = new UEWelfareActivity.ServerDataInfo.IndexInfo[numberInfo.idx_infos.Length];
                            for (int k = 0; k < info.idxInfos.Length; k++)
                            {
                                info.idxInfos[k] = new UEWelfareActivity.ServerDataInfo.IndexInfo();
                                info.idxInfos[k].idx = numberInfo.idx_infos[k].index;
                                info.idxInfos[k].number = numberInfo.idx_infos[k].number;
                            }                               
                            break;
                        }
                    }
                }
            }

            // cmd.all becomes a bool, so any positive value counts as true.
            UEGlobal.GetWelfareMan().OnReceiveServerData(cmd.all > 0, infos, true);
        }
        return 0;
    }

        // 奖励物品或现金(e.g.合服回归返利)
    private static int On_GSCmd_ACCEPT_CHARGE_AWARD_RESULT(UEGSCmd gsCmd)
        {
            // Builds a display item for each awarded tid with its count and notifies the player;
            // tids that CreateItem can't build are skipped.
            UEGSS2CAcceptChargeAwardResult cmd = gsCmd as UEGSS2CAcceptChargeAwardResult;
            if (cmd != null && cmd.objs != null)
            {
                for (int i = 0; i < cmd.objs.Length; i++)
                {
                    UEIvtrItem item = UEIvtrItem.CreateItem(cmd.objs[i].tid, 0, cmd.objs[i].count);
                    if (item != null)
                    {
                        UEGlobal.NotifyGetItem(item, cmd.objs[i].count);
                    }
                }
            }
            return 0;
        }



    /// <summary>
    /// Passes the whole command to the buy-back activity, and skips it when the welfare manager has
    /// none.
    /// </summary>
    private static int On_GSCmd_BUY_BACK_ACTIVITY_INFO(UEGSCmd gsCmd)
    {
        UEGSS2CBuyBackActivityInfo cmd = gsCmd as UEGSS2CBuyBackActivityInfo;
        if (UEGlobal.GetWelfareMan() != null && cmd != null && cmd.infos != null)
        {
            UEWelfareActivityBuyBack buyBack = UEGlobal.GetWelfareMan().GetBuyBackActivity();
            if (buyBack != null)
            {
                buyBack.OnReceiveServerBuyBackActivityData(cmd);
            }

        }
        return 0;
    }


        /// <summary>
        /// A null handler registers nothing.
        /// </summary>
        public static void RegistGSCmdActivityAward(UEGSCmdHandler handler)
        {
            if (handler == null)
            {
                return;
            }

            handler.RegisterCmdHandler(UEGsCmdType.GSC_ACTIVITY_AWARD_INFO, UEGSCmdActivityAward.On_GSCmd_ACTIVITY_AWARD_INFO);
            handler.RegisterCmdHandler(UEGsCmdType.GSCMD_ACCEPT_CHARGE_AWARD_RESULT, UEGSCmdActivityAward.On_GSCmd_ACCEPT_CHARGE_AWARD_RESULT);
            handler.RegisterCmdHandler(UEGsCmdType.GSC_BUY_BACK_ACTIVITY_INFO, UEGSCmdActivityAward.On_GSCmd_BUY_BACK_ACTIVITY_INFO);
        }

    
}
