/*
 * A yellow point shown when the lottery manager allows a free lucky draw, unless the first
 * red-point level row marks lottery tips as limited. It goes on the main button and the main menu
 * lottery button.
 */
using System.Collections.Generic;
using UnityEngine;

public class UERedPointFreeLottery : UERedPointBase
{
    public UERedPointFreeLottery()
    {
    }

    public override bool CanShow()
    {
        List<UIDataRedPointLevel> lst = UIDataUtil.GetLstRedPointLevel();
        // The limit is applied only when a host player exists and the list has at least one row.
        if (lst != null && lst.Count > 0 && UEGlobal.GetHostPlayer() != null && UEGlobal.IsLimited(lst[0].lottery_tip_limit))
        {
            return false;
        }
        // Without a lottery manager the point stays hidden.
        if (UEGlobal.GetLottery() != null)
        {
            return UEGlobal.GetLottery().CanFreeLuckyLottery();
        }
        return false;
    }

    protected override void SetRedPointBtns()
    {
        DlgMain dlgMain = UEGlobal.GetUIMan().GetDialog<DlgMain>();
        if (dlgMain != null)
        {
            AddBtn(dlgMain._openMainButtons);
        }
        DlgMainMenu dlg = UEGlobal.GetUIMan().GetDialog<DlgMainMenu>();
        if (dlg != null)
        {
            AddBtn(dlg.ButtonLottery);
        }
    }

    public override DlgButton.RedPointType GetRedPointType()
    {
        return DlgButton.RedPointType.Yellow;
    }
}
