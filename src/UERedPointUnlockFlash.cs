/*
 * Drives the yellow dot for flash effects. After the flash_limit check, it is shown while the host
 * player's MaxActiveEffectLvl is below MaxEffectLvl, and it is registered on the main toggle, the
 * skin menu button and the flash tab.
 */
using System.Collections.Generic;

public class UERedPointUnlockFlash : UERedPointBase
{
	public override bool CanShow()
	{
		List<UIDataRedPointLevel> _lst = UIDataUtil.GetLstRedPointLevel();
		if (_lst != null && _lst.Count > 0 && UEGlobal.GetHostPlayer() != null && UEGlobal.IsLimited(_lst[0].flash_limit))
		{
			return false;
		}
		UEHostPlayer hostplayer = UEGlobal.GetHostPlayer();
		// The host player is checked again here because the limit check is skipped when it is
		// null.
		if (hostplayer == null)
		{
			return false;
		}
		// For example, active level 3 with a maximum of 5 shows the dot; once the active level
		// reaches 5 or more, the dot hides.
		if (hostplayer.MaxActiveEffectLvl >= hostplayer.MaxEffectLvl)
		{
			return false;
		}
		return true;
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
			this.AddBtn(_dlgSkinMain.GetFlashTab());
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
