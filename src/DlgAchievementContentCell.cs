/*
 * Displays one achievement row. Init stores the detail data and a claim callback, then RefreshData
 * writes the name, description, progress and both award cells, and picks one of three layouts from
 * the cell state. Only the GET_AWARD layout wires the claim button, and its click passes the
 * achievement id to the callback. SetCellFinished switches an existing row to the finished layout
 * without reloading data.
 */
using UnityEngine;

public class DlgAchievementContentCell : DlgScrollCell
{        
	public UILabel 			_achievementName;

	public UILabel 			_achievementDes;

	public UILabel 			_progressLabel;

	public DlgAwardCell		award1;

	public DlgAwardCell		award2;

	public DlgButton		_getAwardBtn;

	public DlgButton		_moreInfoBtn;

	public GameObject		_finishedBtn;

	public GameObject		_getAwardBg;

	public GameObject		_normalFrame;

	public GameObject		_getAwardFrame;

	public GameObject		_finishedFrame;

	private DlgAdventureAchieve.AchievementDetailParam _data;

	private System.Action<uint>				_getAwardBtnCallBack;

	public void Init(int index, DlgAdventureAchieve.AchievementDetailParam data, System.Action<uint> getAwardBtnCallBack)
	{
		Index = index;
		//init data
		_data = data;
		_getAwardBtnCallBack = getAwardBtnCallBack;
		RefreshData();
	}
	
	private void RefreshData()
	{
		if (_data == null)
		{
			return;
		}

		// Clears the progress text and hides both awards first, so nothing from an earlier Init
		// lingers on this row.
		ResetUI();

		_achievementName.text = _data._name;
		_achievementDes.text = _data._des;
		// With a max score of 0, no progress is written and the label stays empty from ResetUI.
		if (_data._maxScore > 0)
		{
			_progressLabel.text = UIUtility.GetProgressText(_data._curScore, _data._maxScore);
		}

		award1.InitAward(_data._awardType1, _data._awardCount1, (uint)_data._awardID1);
		award2.InitAward(_data._awardType2 , _data._awardCount2, (uint)_data._awardID2);

		// Each branch sets all four frame objects and all three buttons, so exactly one of the
		// normal, claimable or finished frames is active. A state outside these three leaves the
		// previous layout in place.
		switch (_data._needGetAward)
		{
		case DlgAdventureAchieve.AchievementCellState.NORMAL:
			_normalFrame.SetActive(true);
			_getAwardFrame.SetActive(false);
			_finishedFrame.SetActive(false);
			_getAwardBg.SetActive(false);

			_getAwardBtn.Hide();

			// The more-info button appears only for tasks that have a help operation, and clicking
			// it runs that operation for this achievement id.
			if (UETaskUtil.IsTaskHaveHelpOperation(_data._achievementID))
			{
				_moreInfoBtn.Show();
				_moreInfoBtn.SetOnClickCallback(NeedMoreInfo);
			}
			else
			{
				_moreInfoBtn.Hide();
			}

			_finishedBtn.SetActive(false);
			break;
		case DlgAdventureAchieve.AchievementCellState.GET_AWARD:
			_normalFrame.SetActive(false);
			_getAwardFrame.SetActive(true);
			_finishedFrame.SetActive(false);
			_getAwardBg.SetActive(true);
			
			_getAwardBtn.Show();
			_moreInfoBtn.Hide();

			_finishedBtn.SetActive(false);
			_getAwardBtn.SetOnClickCallback(GetAward);
			break;
		case DlgAdventureAchieve.AchievementCellState.FINISHED:
			_normalFrame.SetActive(false);
			_getAwardFrame.SetActive(false);
			_finishedFrame.SetActive(true);
			_getAwardBg.SetActive(false);

			_getAwardBtn.Hide();
			_moreInfoBtn.Hide();
			_finishedBtn.SetActive(true);
			break;
		}
	}

	private void ResetUI()
	{
		_progressLabel.text = string.Empty;
		
		award1.Hide();
		award2.Hide();
	}

	private void NeedMoreInfo()
	{
		UETaskUtil.HandleTaskHelpOperation(_data._achievementID, false);
	}

	private void GetAward()
	{
		if (_getAwardBtnCallBack != null)
		{
			_getAwardBtnCallBack(_data._achievementID);
		}
	}

	/// <summary>
	/// Sets the same visibility as the FINISHED branch of RefreshData but leaves _data unchanged,
	/// so a later RefreshData redraws from the old state.
	/// </summary>
	public void SetCellFinished()
	{
		_getAwardBtn.Hide();
		_moreInfoBtn.Hide();
		_finishedBtn.SetActive(true);
		_normalFrame.SetActive(false);
		_getAwardFrame.SetActive(false);
		_finishedFrame.SetActive(true);
		_getAwardBg.SetActive(false);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		_getAwardBtnCallBack = null;
	}
}
