/*
 * Drives the yellow dot for the normal star rank of adventures. It is shown when the simple_id
 * task of any adventure row has a claimable award, and it is marked on the main toggle, the
 * adventure menu button, the adventure tab and the Normal rank tab of the level dialog.
 */
using UnityEngine;
using System.Collections.Generic;

public class UERedPointUpgradeAdventrueNormal : UERedPointBase
{
    public override bool CanShow()
    {
        List<UIDataAdventure> _lst = UIDataUtil.GetLstAdventure();
        UEHostTask _HostTaskMan = UEGlobal.GetHostTaskMan();
        if (_HostTaskMan != null)
        {
            // Rows are tried in table order and the loop stops at the first claimable award; an
            // empty list or a missing task manager hides the dot.
            for (int i = 0; i < _lst.Count; ++i)
            {
                // simple_id is cast to uint to match the task id type that CanGetTaskAward takes.
                bool _bHas = _HostTaskMan.CanGetTaskAward((uint)_lst[i].simple_id);
                if (_bHas)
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
            this.AddBtn(_dlgMainMenu._adventureButton);
        }
        DlgAdventureMain _dlgAdventureMain = UEGlobal.GetUIMan().GetDialog<DlgAdventureMain>();
        if (_dlgAdventureMain != null)
        {
            this.AddBtn(_dlgAdventureMain.GetTab(DlgAdventureMain.TabType.ADVENTURE));
        }
        DlgAdventureLevel _dlgAdventureLevel = UEGlobal.GetUIMan().GetDialog<DlgAdventureLevel>();
        if (_dlgAdventureLevel != null)
        {
        	// Only the Normal rank tab is marked here; the Gold tab is handled by the gold-rank
        	// rule.
        	this.AddBtn(_dlgAdventureLevel.GetTab(DlgAdventureLevel.AdventureStarRank.Normal));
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
