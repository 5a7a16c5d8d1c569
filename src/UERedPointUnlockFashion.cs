/*
 * Puts a yellow dot on the skin menu button and the skin tab when skin_limit is lifted and the
 * user skin data reports an unlockable FASHION item.
 */
using System.Collections.Generic;

public class UERedPointUnlockFashion : UERedPointBase
{
	public override bool CanShow()
	{
		List<UIDataRedPointLevel> _lst = UIDataUtil.GetLstRedPointLevel();
		if (_lst != null && _lst.Count > 0 && UEGlobal.GetHostPlayer() != null && UEGlobal.IsLimited(_lst[0].skin_limit))
		{
			return false;
		}
		if (UEGlobal.GetUserSkin() != null)
		{
			return UEGlobal.GetUserSkin().CanUnlockSkin(UEHostUserSkin.SKINTYPE.FASHION);
		}
		// Missing user skin data hides the dot.
		return false;
	}

	protected override void SetRedPointBtns()
	{
		DlgMainMenu _dlgMainMenu = UEGlobal.GetUIMan().GetDialog<DlgMainMenu>();
		if (_dlgMainMenu != null)
		{
			this.AddBtn(_dlgMainMenu.ButtonSkin);
		}
		DlgSkinMain _dlgSkinMain = UEGlobal.GetUIMan().GetDialog<DlgSkinMain>();
		if (_dlgSkinMain != null)
		{
			// This is the same tab the skin rule marks, so fashion and skin unlocks share this
			// target.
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
