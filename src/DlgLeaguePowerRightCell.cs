/*
 * Binds one checkbox to one right for one caste. A toggle is undone with an error notice when the
 * host's caste is not above the column's caste. It is also undone when checking the box breaks the
 * right's lower or upper caste bound. Otherwise the change is stored as a modified right, which
 * the power panel sends on close.
 */
using System;
using GNET;
using GNET.Rpcdata;

public class DlgLeaguePowerRightCell : DlgGridCell
{
	public DlgCheckBox CheckBox;

	private CasteRight mCasteRight;

	public override void OnInit()
	{
		base.OnInit();

		if (CheckBox != null)
			CheckBox.SetOnCheckCallback(OnChecked);
	}


	void OnChecked(bool isChecked)
	{
		if (UEGlobal.GetHostPlayer() != null && mCasteRight != null)
		{
			LEAGUE_CASTES caste = UEGlobal.GetHostPlayer().LeagueCaste;
			// For example, a host of caste 3 cannot toggle the caste-3 or caste-4 columns.
			if ((int)caste <= (int)mCasteRight.Caste)
			{
				CheckBox.SetChecked(!isChecked, false);
				UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_POWER_CASTE_OP_ILLEGAL"), DlgTipMan.MessageType.ERROR, false);
				return;
			}
			else if (isChecked && mCasteRight.IsLowerThanMin())
			{
				CheckBox.SetChecked(!isChecked, false);
				UEGlobal.ShowNotify(String.Format(UEGlobal.GetString("LEAGUE_POWER_CASTE_LOWER_BOND"), UELeagueUtils.GetCasteName((int)mCasteRight.GetMinCaste())), DlgTipMan.MessageType.ERROR, false);
				return;
			}
			else if (isChecked && mCasteRight.IsHigherThanMax())
			{
				CheckBox.SetChecked(!isChecked, false);
				UEGlobal.ShowNotify(String.Format(UEGlobal.GetString("LEAGUE_POWER_CASTE_UPPER_BOND"), UELeagueUtils.GetCasteName((int)mCasteRight.GetMaxCaste())), DlgTipMan.MessageType.ERROR, false);
				return;
			}

			mCasteRight.SetModifiedRight(isChecked);
		}
	}

	public void SetRight(CasteRight casteRight)
	{
		mCasteRight = casteRight;

		if (CheckBox != null && mCasteRight != null)
		{
			CheckBox.SetChecked(mCasteRight.HasRight(LeagueRightType.Saved), false);
			// Boxes start at the saved state. When CanEdit is true, the box is hidden for castes
			// without the Limit right and enabled otherwise. When it is false, the box is disabled
			// if the right is not IsEditable, otherwise hidden for castes without Limit or shown
			// disabled.
			if (mCasteRight.GetLeagueRight().CanEdit())
			{
				if (!mCasteRight.HasRight(LeagueRightType.Limit))
					CheckBox.Show(false);
				else
					CheckBox.SetEnable(true);
			}
			else
			{
				if (!mCasteRight.GetLeagueRight().IsEditable())
					CheckBox.SetEnable(false);
				else if (!mCasteRight.HasRight(LeagueRightType.Limit))
					CheckBox.Show(false);
				else
					CheckBox.SetEnable(false, false);
			}
		}
	}
}
