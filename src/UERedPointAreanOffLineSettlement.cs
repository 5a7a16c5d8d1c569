/*
 * A time-limited point for the offline arena activity. It is shown only within a fixed window of
 * server time, and never when the first red-point level row marks the feature as limited. It goes
 * on the buttons the activity manager reports for that activity.
 */
using System.Collections.Generic;
using UnityEngine;

public class UERedPointAreanOffLineSettlement : UERedPointBase
{
    public UERedPointAreanOffLineSettlement()
    {
    }

    public override bool CanShow()
    {
        List<UIDataRedPointLevel> lst = UIDataUtil.GetLstRedPointLevel();
        int nPlayerLevel = UEGlobal.GetHostPlayerLevel();
        if (lst != null && lst.Count > 0 && UEGlobal.IsLimited(lst[0].arena_offLine_limit))
        {
            return false;
        }
        
        System.DateTime dateTime = UETimeUtil.GetServDateTime();  //现在服务器时间
        // Both ends are inclusive: 20:50 and 20:59 show, while 20:49 and 21:00 do not.
        if (dateTime.Hour == 20 && dateTime.Minute >= 50 && dateTime.Minute <= 59)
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
            List<DlgButton> lstBtn = activityMan.GetActiveRedPoint(ACTIVITY_TYPE.ARENA_OFFLINE);
            // Each button reported for the offline arena passes through AddBtn, which drops any
            // not shown in the hierarchy.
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
