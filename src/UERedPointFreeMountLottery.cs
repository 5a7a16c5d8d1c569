/*
 * A yellow point for a free mount lottery draw. It shows when the player has reached the
 * configured mount equip unlock level, the mount seal manager returns a first equippable mount ID
 * of at least zero, and the lottery manager allows a free mount draw. It goes on the main and
 * minion buttons, the minion dialog's second tab, and the mount page's mount and crest tabs.
 */
using UnityEngine;

public class UERedPointFreeMountLottery : UERedPointBase
{
    public UERedPointFreeMountLottery()
    {
    }

    public override bool CanShow()
    {
        SPECIAL_ID_CONFIG ConfigSpecialID = UEDataUtil.GetSpecialIDConfig();
        // Example: an unlock level of 40 and a player at 39 hides the point; a missing config or
        // manager hides it too.
        if (ConfigSpecialID != null 
            && ConfigSpecialID.mount_equip_unlock_level <= UEGlobal.GetHostPlayerLevel() 
            && UEGlobal.GetMountSealMan() != null 
            && UEGlobal.GetMountSealMan().GetFirstCanEquipMountId() >= 0 
            && UEGlobal.GetLottery() != null)
        {
            return UEGlobal.GetLottery().CanFreeLotteryMount();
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
            AddBtn(dlg._minionButton);
        }

        DlgMinionMain pro = UEGlobal.GetUIMan().GetDialog<DlgMinionMain>();
        if (pro != null)
        {
            // The tab index 1 is fixed here rather than taken from an enum.
            AddBtn(pro._gridViewTab.GetCell(1));
        }

        DlgMountSecondPage mount = UEGlobal.GetUIMan().GetDialog<DlgMountSecondPage>();
        if (mount != null)
        {
            // The point goes on both the mount tab and the mount crest tab of the same tab view.
            AddBtn(mount._tabView.GetCell((int)DlgMountSecondPage.TabType.MOUNT));
            AddBtn(mount._tabView.GetCell((int)DlgMountSecondPage.TabType.MOUNTCREST));
        }
    }

    public override DlgButton.RedPointType GetRedPointType()
    {
        return DlgButton.RedPointType.Yellow;
    }
}
