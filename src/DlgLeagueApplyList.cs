/*
 * Lists pending league applications page by page and manages the league's auto-join setting.
 * SetData reads the host league's current page, page total and apply list, sorts the list newest
 * first, fills the scroll view, and enables the recruiting controls only for members with the
 * recruit right. It also records the server's auto-join switch and minimum level, so
 * SetLeagueAutoJoin sends a change only when the checkbox or slider level differs from them. The
 * change goes out when the box is unchecked, when the slider panel is closed, or when the dialog
 * closes. Tick refreshes the level labels and slider about twice a second.
 */
using System;
using System.Collections.Generic;
using GNET.Rpcdata;
using UnityEngine;
using BelraVex;
using GNET.Common;

public class RpcDataComparer : System.Collections.IComparer
{
	int System.Collections.IComparer.Compare(object i, object j)
	{
		// Sorts by apply_time in descending order, so an apply_time of 200 comes before 100.
		return ((LeagueApplyInfo)i).apply_time > ((LeagueApplyInfo)j).apply_time ? -1 : 1;
	}
}

public class DlgLeagueApplyList : DlgPanel
{
    /// <summary>
    /// Lowest auto-join level; the slider spans MinLevel to MaxLevel.
    /// </summary>
    const int MinLevel = 20;

    public DlgScrollView LeaguesScrollView;

	public UILabel TipLabel;

	RpcDataVector<LeagueApplyInfo> mRpcDataVector;

	/// <summary>
	/// 前后页
	/// </summary>
	public DlgButton PageDownBtn;
	public DlgButton PageUpBtn;

	public UILabel PageLabel;
	public uint Page;
	public uint PageTotal;
   
    public DlgCheckBox AutoJoinInCheckBox;

	public DlgButton AllRefuseBtn;

	public UISlider LevelSlider;
	public UILabel LevelLabel;
	public UILabel LevelTipLabel;
	
	public DlgButton CloseBtn;
	public DlgButton ShowBtn;
	public GameObject SliderRoot;
	public GameObject AutoRoot;
	protected EventDelegate mSliderDelegate;

	/// <summary>
	/// Every assignment refreshes the level labels and slider through UpdateUI.
	/// </summary>
	protected int LevelSet
	{
		get { return NowLevel; }
		set
		{
			NowLevel = value;
			UpdateUI();
		}
	}
	private int NowLevel;
	private int MaxLevel;

    private UECounter mCntFreshInfo = null;
    private int mOriLevelSet = 0;
    private bool mOriIsAutoJoinSwitch = false;

    public override void OnInit()
    {
        base.OnInit();
        this.mCntFreshInfo = new UECounter();
        // Tick compares counter with 500 directly, so the refresh it drives does not wait for this
        // period.
        this.mCntFreshInfo.period = 10000;
        this.mCntFreshInfo.Reset(false);

        LeaguesScrollView.Init(0, OnCreateGridCell, null);
		LeaguesScrollView.UpdateView();
		TipLabel.gameObject.SetActive(false);
		if (AllRefuseBtn != null)
		{
			AllRefuseBtn.SetOnClickCallback(OnAllRefuseBtnClicked);
		}
		if (AutoJoinInCheckBox != null)
		{
			AutoJoinInCheckBox.SetOnCheckCallback(OnAutoJoinChecked);
		}

        LevelSet = MinLevel;
		MaxLevel = UEGlobal.GetPlayerMaxLevelLimit();

		mSliderDelegate = new EventDelegate(SliderValueChange);
		if (SliderRoot != null)
		{
			SliderRoot.SetActive(false);
		}
		if (CloseBtn != null)
		{
			CloseBtn.SetOnClickCallback(OnCloseSliderClicked);
		}
		if (ShowBtn != null)
		{
			ShowBtn.SetOnClickCallback(OnShowSliderClicked);
		}
    }

    public void SetData()
	{
		UELeague league = UEGlobal.GetHostLeague();
		if (league == null)
		{
			return;
		}
		
		UELeagueDetail leagueDetail = league.GetDetail();
		if (leagueDetail == null)
		{
			return;
		}

		// set top
		Page = league.ApplyPageNow;
		PageTotal = league.ApplyPageTotal;
		if (PageLabel != null)
		{
			// Page is zero-based: Page 0 of 3 shows 1/3, and a total of zero still reads 1/1.
			if (PageTotal == 0)
			{
				PageLabel.text = "1/1";
			}
			else
			{
				PageLabel.text = String.Format("{0}/{1}", Page + 1, PageTotal);
			}
		}

		// set btn
		if (PageUpBtn != null)
		{
			if (Page == 0)
			{
				PageUpBtn.SetEnable(false);
			}
			else
			{
				PageUpBtn.SetEnable(true);
			}
			PageUpBtn.SetOnClickCallback(OnPageUpClicked);
		}

		if (PageDownBtn != null)
		{
			// Paging down is disabled on the last page (e.g. Page 2 with PageTotal 3) or when
			// there are no pages.
			if (Page + 1 == PageTotal || PageTotal == 0)
			{
				PageDownBtn.SetEnable(false);
			}
			else
			{
				PageDownBtn.SetEnable(true);
			}
			PageDownBtn.SetOnClickCallback(OnPageDownClicked);
		}

		// sort
		mRpcDataVector = league.GetDetail().GetLeagueApplyList();
		if (mRpcDataVector.Count == 0 && TipLabel != null)
		{
			TipLabel.gameObject.SetActive(true);
		}
		else if (TipLabel != null)
		{
			TipLabel.gameObject.SetActive(false);
		}

		RpcDataComparer rpcDataComparer = new RpcDataComparer();
		mRpcDataVector.Sort(rpcDataComparer);

		LeaguesScrollView.Init(mRpcDataVector.Count, OnCreateGridCell, null);
		LeaguesScrollView.UpdateView();

		// Without the recruit right, the auto-join area is hidden and the slider and refuse-all
		// buttons are disabled.
		if (UELeagueUtils.DoHostHaveRight(LEAGUE_RIGHTS.LEAGUE_PR_RECRUIT))
		{
			this.AutoRoot.SetActive(true);
			this.ShowBtn.SetEnable(true);
			this.AllRefuseBtn.SetEnable(true);
		}
		else
		{
			this.AutoRoot.SetActive(false);
			this.ShowBtn.SetEnable(false);
			this.AllRefuseBtn.SetEnable(false);
		}

		// These server values are the baseline that SetLeagueAutoJoin compares against before
		// sending anything.
		mOriIsAutoJoinSwitch = league.GetDetail().GetLeagueInfo().auto_join_switch > 0 ? true : false;
		mOriLevelSet = (int)league.GetDetail().GetLeagueInfo().auto_join_level_min;
		AutoJoinInCheckBox.SetChecked(mOriIsAutoJoinSwitch, true);
		LevelSet = mOriLevelSet;
		UpdateUI();
	}

	private int SortByApplyTime(LeagueApplyInfo i, LeagueApplyInfo j)
	{
		return i.apply_time > j.apply_time ? -1 : 1;
	}

	void OnCreateGridCell(DlgGridCell cell, int index)
	{
		DlgLeagueApplyListCell rankCell = cell as DlgLeagueApplyListCell;
		if (rankCell != null)
		{
			rankCell.Init(mRpcDataVector[index] as LeagueApplyInfo);
			// Even rows use Back1 and odd rows use Back2, giving alternating backgrounds.
			if (index % 2 == 0)
			{
				if (rankCell.Back1 != null)
				{
					rankCell.Back1.SetActive(true);
				}
				if (rankCell.Back2 != null)
				{
					rankCell.Back2.SetActive(false);
				}
			}
			else
			{
				if (rankCell.Back1 != null)
				{
					rankCell.Back1.SetActive(false);
				}
				if (rankCell.Back2 != null)
				{
					rankCell.Back2.SetActive(true);
				}
			}
		}
	}

	public void OnPageUpClicked()
	{
		if (Page - 1 >= 0)
		{
			if (UEGlobal.GetLeagueMan() != null)
			{
				// Only requests the other page; Page itself is not changed here.
				UEGlobal.GetLeagueMan().RequestLeagueApplyList(Page - 1);
			}
		}
	}

	public void OnPageDownClicked()
	{
		if (Page + 1 <= PageTotal)
		{
			if (UEGlobal.GetLeagueMan() != null)
			{
				UEGlobal.GetLeagueMan().RequestLeagueApplyList(Page + 1);
			}
		}
	}

	public void OnAllRefuseBtnClicked()
	{
		if (UEGlobal.GetLeagueMan() != null)
		{
			UEGlobal.GetLeagueMan().RefuseAllApply();
		}
	}

	public void OnAutoJoinChecked(bool isChecked)
	{
		// Unchecking sends the switch-off at once; checking sends nothing until the slider panel
		// or the dialog closes.
		if(!isChecked && UEGlobal.GetLeagueMan() != null)
		{
            SetLeagueAutoJoin(NowLevel, false);
		}
	}

	private void SliderValueChange()
	{
		// Maps the 0..1 slider onto the level range, e.g. with MaxLevel 80 a value of 0.5 gives
		// round(0.5 * 60) + 20 = 50.
		LevelSet = (int)System.Math.Round(LevelSlider.value * (MaxLevel - MinLevel)) + MinLevel;
	}

	private void UpdateSlider()
	{
		// Skipped while the pointer is over the thumb, so a drag isn't overwritten by the stored
		// level.
		if (UICamera.hoveredObject == null || UICamera.hoveredObject != LevelSlider.thumb.gameObject)
		{
			// Removing the handler before setting value keeps the assignment from calling
			// SliderValueChange, which would set LevelSet and come back here.
			LevelSlider.onChange.Clear();
			// Inverse of SliderValueChange: level 50 with MaxLevel 80 gives (50 - 20) / 60 = 0.5.
			LevelSlider.value = ((float)(LevelSet - MinLevel) / (float)(MaxLevel - MinLevel));
			LevelSlider.onChange.Add(mSliderDelegate);
		}
	}

	protected virtual void UpdateUI()
	{
		if (LevelLabel != null)
		{
			LevelLabel.text = string.Format("Lv.{0}", LevelSet);
		}
		if (LevelTipLabel != null)
		{
			LevelTipLabel.text = string.Format(UEGlobal.GetString("LEAGUE_AUTO_JOIN_LEVEL"), LevelSet);
		}
		UpdateSlider();
	}

	private void OnCloseSliderClicked()
	{
		if (SliderRoot != null)
		{
			SliderRoot.SetActive(false);
		}
		// Closing the slider commits the chosen level only while auto-join is checked.
		if(AutoJoinInCheckBox.IsChecked() && UEGlobal.GetLeagueMan() != null)
		{
            SetLeagueAutoJoin(NowLevel, true);
		}
	}

	private void OnShowSliderClicked()
	{
		if (SliderRoot != null)
		{
			SliderRoot.SetActive(true);
		}
	}

    protected override void Tick()
    {
        base.Tick();
        if (mCntFreshInfo != null)
        {
            int deltaTime = (int)(Time.deltaTime * 1000);

            mCntFreshInfo.IncCounter((uint)deltaTime);
            if (this.mCntFreshInfo.counter > 500)
            {
                UpdateUI();
                mCntFreshInfo.Reset(false);
            }
        }
    }

    public override void OnClose()
    {
        base.OnClose();

		UELeague league = UEGlobal.GetHostLeague();
		if (league == null)
		{
			return;
		}
		
		UELeagueDetail leagueDetail = league.GetDetail();
		if (leagueDetail == null)
		{
			return;
		}

		// Members without the recruit right never send an auto-join change on close.
		if (!UELeagueUtils.DoHostHaveRight(LEAGUE_RIGHTS.LEAGUE_PR_RECRUIT))
		{
			return;
		}

		if (AutoJoinInCheckBox.IsChecked() && UEGlobal.GetLeagueMan() != null)
		{
			SetLeagueAutoJoin(NowLevel, true);
		}
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
		mSliderDelegate = null;
    }

    private void SetLeagueAutoJoin(int setLevel, bool isAutoJoinSwitch)
    {
        // Nothing is sent when both the level and the switch match the values SetData read from
        // the league.
        if(setLevel != mOriLevelSet		||
            isAutoJoinSwitch != mOriIsAutoJoinSwitch)
        {
            UEGlobal.GetLeagueMan().SetLeagueAutoJoin((byte)setLevel, (byte)(isAutoJoinSwitch ? 1 : 0));
        }
    }

}
