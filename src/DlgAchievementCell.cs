/*
 * Shows one main achievement category as a foldable row. Init stores the category data and a
 * selection callback, then RefreshData fills in the icon, name, progress text and a yellow red
 * point. CreateSubCategories builds a grid of DlgAchievementGridCell rows for the sub-categories
 * on its first call, and reselects the last chosen row on later calls. OnSelectScrollCell records
 * the chosen index and passes the category data and that index to the callback.
 */
using UnityEngine;

public class DlgAchievementCell : DlgFoldingScrollCell
{
	public UILabel					_mainCategoryName;

	public UISprite					_mainCategoryBg;

	public UISprite					_categoryIcon;

	public UILabel					_progressLabel;

	public DlgGridView				_subCategoryGridView;

	public DlgAdventureAchieve.InnerData			_data;

	private System.Action<DlgAdventureAchieve.InnerData, int>		_clickSubCategoryCallBack;
	
	private bool						isSubCategoryReady = false;

	/// <summary>
	/// Index of the last sub-category picked in the grid. The value -1 means none has been picked
	/// yet, which makes CreateSubCategories build the grid instead of reselecting a row.
	/// </summary>
	private int curIndex = -1;

	public void Init(int index, DlgAdventureAchieve.InnerData data, System.Action<DlgAdventureAchieve.InnerData, int> clickSubCategoryCallBack)
	{
		//init
		_data = data;
		_clickSubCategoryCallBack = clickSubCategoryCallBack;

		Index = index;
		RefreshData();
	}
	
	private void RefreshData()
	{
		if (_data == null || _data._mainCategoryData == null)
		{
			return;
		}

		if (_categoryIcon != null)
		{
			UEUITools.SetSpriteName(_categoryIcon, _data._mainCategoryData.typeIcon, UEUITools.SpriteSetType.None);
		}
		
		if (_mainCategoryName != null)
		{
			_mainCategoryName.text = _data._mainCategoryData.name;
		}
		
		// A category with zero or one sub-category cannot fold open, and CreateSubCategories
		// builds an empty grid for it.
		if (_data._mainCategoryData.subCategoryList.Count <= 1)
		{
			_enableFolding = false;
		}

		if (_progressLabel != null)
		{
			// Category id 0 gets blank progress text instead of a finished/max count.
			if (_data._mainCategoryData.id == 0)
			{
				_progressLabel.text = string.Empty;
			}
			else
			{
				_progressLabel.text = UIUtility.GetProgressText(
					_data.categoryFinishedAchievementCount,
					_data.categoryAchievementMaxCount);
			}
		}
		
		// The red point turns on if any achievement in any sub-category has a claimable award; one
		// claimable id among twelve is enough. If there is no task manager, it stays off.
		bool canGetAward = false;
		UEHostTask taskMan = UEGlobal.GetHostTaskMan ();
		if (taskMan != null)
		{
			for (int i = 0; i < _data._mainCategoryData.subCategoryList.Count; ++i)
			{
				DlgAdventureAchieve.SubCategory achievementList = _data._mainCategoryData.subCategoryList[i];
				for (int j = 0; j < achievementList.achievementList.Count; ++j)
				{
					int achId = achievementList.achievementList[j];
					if (taskMan.CanGetTaskAward(achId))
					{
						canGetAward = true;
					}
				}
			}
		}
		ShowRedPoint(canGetAward, DlgButton.RedPointType.Yellow);
	}
	
	private void OnCreateScrollCell(DlgGridCell cell, int index)
	{
		DlgAchievementGridCell achieveCell = ((Component)cell).GetComponent<DlgAchievementGridCell>();
		
		if (achieveCell != null && _data != null && _data._mainCategoryData != null && _data._mainCategoryData.subCategoryList != null && index < _data._mainCategoryData.subCategoryList.Count)
		{
			achieveCell.Init(index, _data._mainCategoryData.subCategoryList[index]);
		}
	}

	public void CreateSubCategories()
	{
		if (_data == null || _data._mainCategoryData == null || _data._mainCategoryData.subCategoryList == null)
		{
			return;
		}

		if (curIndex < 0)
		{
			int count = _data._mainCategoryData.subCategoryList.Count;
			// A single sub-category counts as none, which matches the folding rule in RefreshData,
			// so one entry yields no grid rows.
			if (count <= 1) count = 0;
			if (_subCategoryGridView != null)
			{
				_subCategoryGridView.Init(count, OnCreateScrollCell, OnSelectScrollCell);
				_subCategoryGridView.UpdateView(0);
			}
		}
		else
		{
			// A selection already exists, so the grid is kept and the stored row is selected
			// again.
			if (_subCategoryGridView != null)
			{
				_subCategoryGridView.SelectCell(curIndex, true);
			}
		}
	}

	private void OnSelectScrollCell(DlgGridCell cell, int index)
	{
		// The index is stored before the null check, so a later CreateSubCategories reselects this
		// row even when no callback is set.
		curIndex = index;
		if (_clickSubCategoryCallBack == null || _data == null)
		{
			return;
		}
		_clickSubCategoryCallBack(_data, index);
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		_clickSubCategoryCallBack = null;
	}
}
