/*
 * Drives the yellow dot for unlockable SKIN-type items. It is hidden while skin_limit applies;
 * otherwise the user skin data's CanUnlockSkin decides, and the dot is marked on the main toggle,
 * the skin menu button and the skin tab.
 */
using System.Collections.Generic;

public class UERedPointUnlockSkin : UERedPointBase
{
	public override bool CanShow()
	{
		List<UIDataRedPointLevel> _lst = UIDataUtil.GetLstRedPointLevel();
		// The limit check is bypassed when the level table is null or empty or no host player
		// exists, which leaves the decision to the skin data.
		if (_lst != null && _lst.Count > 0 && UEGlobal.GetHostPlayer() != null && UEGlobal.IsLimited(_lst[0].skin_limit))
		{
			return false;
		}
		if (UEGlobal.GetUserSkin() != null)
		{
			return UEGlobal.GetUserSkin().CanUnlockSkin(UEHostUserSkin.SKINTYPE.SKIN);
		}
		// Missing user skin data hides the dot.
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
            this.AddBtn(_dlgMainMenu.ButtonSkin);
        }
        DlgSkinMain _dlgSkinMain = UEGlobal.GetUIMan().GetDialog<DlgSkinMain>();
        if (_dlgSkinMain != null)
        {
            this.AddBtn(_dlgSkinMain.GetSkinTab());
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
