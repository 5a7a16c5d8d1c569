/*
 * Drives the dot for wings that can be upgraded or broken through. After the host player, host
 * user and wing_limit checks, every wing tid in the wing table is passed to CanWingUpgradeOrBreak,
 * and the first success shows the dot. It marks minion tab cell 2 and wing tab cell 0, and it has
 * no GetRedPointType override.
 */
using System.Collections.Generic;
using UnityEngine;

public class UERedPointWingUpgrade : UERedPointBase
{
    public override bool CanShow()
    {
		if (UEGlobal.GetHostPlayer() != null  && UEGlobal.GetHostUser() != null)
		{
            List<UIDataRedPointLevel> _lst = UIDataUtil.GetLstRedPointLevel();
            int _curLvl = UEGlobal.GetHostPlayerLevel();
            if (_lst != null && _lst.Count > 0 && UEGlobal.IsLimited(_lst[0].wing_limit))
            {
                return false;
            }
			UEHostWing _hostWing = UEGlobal.GetHostUser().HostWing;
            List<UIDataWing> _lstWing = UIDataUtil.GetLstWing();
            for (int i = 0; i < _lstWing.Count; ++i)
			{
				uint _uiwingtid = _lstWing[i].tid;
				// Only the wing table is scanned, so a wing that is not in it never raises this
				// dot.
				if(_hostWing.CanWingUpgradeOrBreak(_uiwingtid))
				{
					return true;
				}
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
        	// Wing tab cell 0 is shared with the unlock wing rule, so upgrade and unlock both mark
        	// the same tab.
        	this.AddBtn(_dlgWingMain.wing_Tab.GetCell(0));
        }
    }
}
