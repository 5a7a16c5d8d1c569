/*
 * Drives the yellow dot for the gold star rank of adventures. It is shown when the hard_id task of
 * any adventure row has a claimable award. It is marked on the main toggle, the adventure menu
 * button, the adventure tab and the gold rank tab, and it mirrors the normal-rank rule, which
 * reads simple_id instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class UERedPointUpgradeAdventrueGold : UERedPointBase
{
    public override bool CanShow()
    {
        List<UIDataAdventure> _lst = UIDataUtil.GetLstAdventure();
        UEHostTask _HostTaskMan = UEGlobal.GetHostTaskMan();
        if (_HostTaskMan != null)
        {
	        // Rows are tried in table order and the loop ends at the first claimable award; an
	        // empty list or a missing task manager hides the dot.
	        for (int i = 0; i < _lst.Count; ++i)
	        {
	            // hard_id is cast to uint to match the task id type that CanGetTaskAward takes.
	            bool _bHas = _HostTaskMan.CanGetTaskAward((uint)_lst[i].hard_id);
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
        	// Only the Gold rank tab of the level dialog is marked; the Normal tab belongs to the
        	// sibling rule.
        	this.AddBtn(_dlgAdventureLevel.GetTab(DlgAdventureLevel.AdventureStarRank.Gold));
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
