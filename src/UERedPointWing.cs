/*
 * Drives the yellow dot for wings that can be unlocked or time-activated. It walks every wing in
 * the wing table and stops at the first one the host's wing data accepts for either action. It is
 * registered on the main toggle, the minion button, minion tab cell 2 and wing tab cell 0, and the
 * wing upgrade rule shares that last cell.
 */
using System.Collections.Generic;
using UnityEngine;

public class UERedPointWing : UERedPointBase
{
    public override bool CanShow()
    {
		if (UEGlobal.GetHostPlayer() != null  && UEGlobal.GetHostUser() != null)
		{
			
            List<UIDataRedPointLevel> _lst = UIDataUtil.GetLstRedPointLevel();
            int _curLvl = UEGlobal.GetHostPlayerLevel();
            // This wing_limit gate runs only after both the host player and the host user exist.
            if (_lst != null && _lst.Count > 0 && UEGlobal.IsLimited(_lst[0].wing_limit))
            {
                return false;
            }

            UEHostWing _hostWing = UEGlobal.GetHostUser().HostWing;
            List<UIDataWing> _lstWing = UIDataUtil.GetLstWing();
            for (int i = 0; i < _lstWing.Count; ++i)
			{
				uint _uiwingtid = _lstWing[i].tid;
				// Time activation is checked before unlocking; either one returning true shows the
				// dot.
				if (_hostWing.CanWingBeTimeActive(_uiwingtid))
				{
					return true;
				}
				if( _hostWing.CanWingUnlock(_uiwingtid))
				{
					return true;
				}
			}
        }
		return false;
    }

    protected override void SetRedPointBtns()
    {
        DlgMain _dlgMain = UEGlobal.GetUIMan().GetDialog<DlgMain>();
        if (_dlgMain != null)
        {
            this.AddBtn(_dlgMain._openMainButtons);
        }
		DlgMainMenu _dlgMainMenu = UEGlobal.GetUIMan().GetDialog<DlgMainMenu>();
        if (_dlgMainMenu != null)
        {
            this.AddBtn(_dlgMainMenu._minionButton);
        }
		DlgMinionMain _dlgMinionMain = UEGlobal.GetUIMan().GetDialog<DlgMinionMain>();
		if (_dlgMinionMain != null)
		{
			// Minion tab cell 2 is the same cell that the wing quenching and wing upgrade rules
			// mark.
			this.AddBtn(_dlgMinionMain._gridViewTab.GetCell(2));
		}
		DlgWingMain _dlgWingMain = UEGlobal.GetUIMan().GetDialog<DlgWingMain>();
        if (_dlgWingMain != null)
        {
            this.AddBtn(_dlgWingMain.wing_Tab.GetCell(0));
        }
    }
	/// <summary>
	/// 获取红点类型
	/// </summary>
	/// <returns></returns>
	public override DlgButton.RedPointType GetRedPointType()
	{
		return DlgButton.RedPointType.Yellow;
	}
}
