/*
 * A time-limited point for the 3v3 arena. It is shown while the arena manager reports the arena
 * time as open, unless the first red-point level row marks the feature as limited. It goes on the
 * buttons the activity manager reports for ARENA_3V3.
 */
using System.Collections.Generic;
using UnityEngine;

public class UERedPointArena3V3 : UERedPointBase
{
    public UERedPointArena3V3()
    {
    }

    public override bool CanShow()
    {
        List<UIDataRedPointLevel> lst = UIDataUtil.GetLstRedPointLevel();
        int nPlayerLevel = UEGlobal.GetHostPlayerLevel();
        if (lst != null && lst.Count > 0 && UEGlobal.IsLimited(lst[0].arena3v3_limit))
        {
            return false;
        }

        UEArenaMan ArenaMan = UEGlobal.GetArenaMan();
        // Without an arena manager the point stays hidden.
        if (ArenaMan != null && ArenaMan.ArenaTimeOpen(false))
        {
            return true;
        }
        return false;
    }

    protected override void SetRedPointBtns()
    {
        UEActivityMan activityMan = UEGlobal.GetActivityMan();
        if (activityMan != null)
        {
            List<DlgButton> lstBtn = activityMan.GetActiveRedPoint(ACTIVITY_TYPE.ARENA_3V3);
            for (int i = 0; i < lstBtn.Count; i++)
            {
                AddBtn(lstBtn[i]);
            }
        }
    }

    public override DlgButton.RedPointType GetRedPointType()
    {
        return DlgButton.RedPointType.TimeLimit;
    }
}
