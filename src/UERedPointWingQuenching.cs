/*
 * Drives the red dot for wing quenching. It is shown when limit 73 is lifted, the host's wing data
 * exists, at least one quenching is available and the host owns an element wing. It is registered
 * on minion tab cell 2 and wing tab cell 1.
 */
using UnityEngine;

public class UERedPointWingQuenching : UERedPointBase
{
    public override bool CanShow()
    {
        // A fixed limit id is checked before the host player or host user exists.
        if (UEGlobal.IsLimited(73))
        {
            return false;
        }
		if (UEGlobal.GetHostPlayer() != null  && UEGlobal.GetHostUser() != null)
		{
			UEHostWing _hostWing = UEGlobal.GetHostUser().HostWing;
            // All three conditions must hold, and a null wing object short-circuits to no dot.
            if (_hostWing != null && _hostWing.GetCanQuenchingNum() > 0 && _hostWing.DoesHostHaveAnyElementWing())
            {
                return true;
            }
		}
		return false;
    }

    protected override void SetRedPointBtns()
    {
        DlgMinionMain _dlgMinionMain = UEGlobal.GetUIMan().GetDialog<DlgMinionMain>();
        if (_dlgMinionMain != null)
        {
            this.AddBtn(_dlgMinionMain._gridViewTab.GetCell(2));
        }
        DlgWingMain _dlgWingMain = UEGlobal.GetUIMan().GetDialog<DlgWingMain>();
        if (_dlgWingMain != null)
        {
            this.AddBtn(_dlgWingMain.wing_Tab.GetCell(1));
        }
    }

    /// <summary>
    /// 获取红点类型
    /// </summary>
    /// <returns></returns>
    public override DlgButton.RedPointType GetRedPointType()
    {
        // Uses the Red style, unlike the Yellow style of the unlock wing rule.
        return DlgButton.RedPointType.Red;
    }
}
