/*
 * A yellow point for camp battle PVE rewards. It is shown when any entry in the manager's PVE
 * award state map is CAN_GET, unless the first red-point level row marks camp as limited. It goes
 * on the buttons the activity manager reports for CAMP_BATTLE.
 */
using System.Collections.Generic;
using UnityEngine;

public class UERedPointCampBattle : UERedPointBase
{
    /// <summary>
    /// Cached on the first CanShow; it is fetched again only while it is still null.
    /// </summary>
    UECampBattleMan mCampBattleMan;

    public UERedPointCampBattle()
    {
    }

    public override bool CanShow()
    {
        List<UIDataRedPointLevel> lst = UIDataUtil.GetLstRedPointLevel();
        int nPlayerLevel = UEGlobal.GetHostPlayerLevel();
        if (lst != null && lst.Count > 0 && UEGlobal.IsLimited(lst[0].camp_limit))
        {
            return false;
        }

        if (mCampBattleMan == null)
        {
            mCampBattleMan = UEGlobal.GetCampBattleMan();
        }

        if (mCampBattleMan != null && mCampBattleMan.Pve_Award_State != null)
        {
            // One entry in the CAN_GET state is enough; the first one found ends the scan.
            foreach (KeyValuePair<int, UECampBattleMan.CAMP_PVE_AWARD_STATE> pair in mCampBattleMan.Pve_Award_State)
            {
                if (pair.Value == UECampBattleMan.CAMP_PVE_AWARD_STATE.CAN_GET)
                {
                    return true;
                }
            }
        }
        return false;
    }

    protected override void SetRedPointBtns()
    {
        UEActivityMan activityMan = UEGlobal.GetActivityMan();
        if (activityMan != null)
        {
            List<DlgButton> lstBtn = activityMan.GetActiveRedPoint(ACTIVITY_TYPE.CAMP_BATTLE);
            for (int i = 0; i < lstBtn.Count; i++)
            {
                AddBtn(lstBtn[i]);
            }
        }
    }

    public override DlgButton.RedPointType GetRedPointType()
    {
        return DlgButton.RedPointType.Yellow;
    }
}
