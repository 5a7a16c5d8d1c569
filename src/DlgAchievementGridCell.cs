/*
 * Shows one achievement sub-category as a grid cell with its name, icon and finished/max count.
 * Its yellow red point is refreshed from the task manager on a timer driven by Tick.
 */
using UnityEngine;

public class DlgAchievementGridCell : DlgGridCell
{
	public UILabel					_subCategoryName;

	public UISprite					_subCategoryBg;

	public UISprite					_subCategoryIcon;

	public UILabel					_finishedState;

	public DlgAdventureAchieve.SubCategory _data;

	private UECounter				mCntFreshInfo;

	public void Init(int index, DlgAdventureAchieve.SubCategory subCategory)
	{
		// Each Init creates a new counter, so the refresh timer restarts from zero.
		mCntFreshInfo = new UECounter ();
		mCntFreshInfo.period = 1000;
		mCntFreshInfo.Reset (false);
		Index = index;
		_data = subCategory;
		if (_subCategoryName != null)
		{
			_subCategoryName.text = _data.name;
		}
		if (_subCategoryIcon != null)
		{
			UEUITools.SetSpriteName(_subCategoryIcon, subCategory.typeIcon, UEUITools.SpriteSetType.None);
		}
		if (_finishedState != null)
		{
			// Written as finished over max, so 3 and 10 give "3/10".
			_finishedState.text = subCategory.curFinishedCount.ToString() + "/" + subCategory.maxCount.ToString();
		}
	}

	protected override void Tick()
	{
		base.Tick ();
		if (mCntFreshInfo != null)
		{
			int timeDet = (int)(Time.deltaTime * 1000);
			mCntFreshInfo.IncCounter((uint)timeDet);
			// Frame milliseconds accumulate until the total passes 500, for example 32 frames of
			// 16 ms make 512. Then the red point is recomputed and the count restarts.
			if (mCntFreshInfo.counter > 500)
			{
				Refresh();
				mCntFreshInfo.Reset(false);
			}
		}
	}

	public void Refresh()
	{
		bool canGetAward = false;
		UEHostTask taskMan = UEGlobal.GetHostTaskMan ();
		if (taskMan != null)
		{
			for (int j = 0; j < _data.achievementList.Count; ++j)
			{
				int achId = _data.achievementList[j];
				if (taskMan.CanGetTaskAward(achId))
				{
					canGetAward = true;
				}
			}
		}
		ShowRedPoint(canGetAward, DlgButton.RedPointType.Yellow);
	}
}
