/*
 * Grid cell for one activity entry that shows its value, rank and name, and switches between the
 * self and other looks by comparing the entry's ID with the activity's self ID.
 */
using System;
using UnityEngine;
using BelraVex;

public class DlgLeagueActivityCellBase : DlgGridCell
{
	public UILabel Name;
	
	public UILabel Value;
	
	public UILabel Rank;

	public GameObject SelfObj;

	public GameObject OtherObj;

	UELeagueActivityBase.ActivityInfoBase mInfo;

	public void Init(UELeagueActivityBase.ActivityInfoBase info)
	{
		this.mInfo = info;

		// A null entry is still stored but leaves every label as it was.
		if (mInfo == null)
		{
			return;
		}

		if (Value != null)
		{
			Value.text = mInfo.GetValue().ToString();
		}

		if (Rank != null)
		{
			// Rank is one-based, so Index 0 shows 1.
			Rank.text = (Index + 1).ToString();
		}

		if (mInfo.GetActivity() != null)
		{
			if (SelfObj != null && OtherObj != null)
			{// set ui
				if (mInfo.GetID() == mInfo.GetActivity().GetSelfID())
				{
					SelfObj.SetActive(true);
					OtherObj.SetActive(false);
				}
				else
				{
					SelfObj.SetActive(false);
					OtherObj.SetActive(true);
				}
			}

		}
	}

	protected override void Tick()
	{
		base.Tick();

		// Name is reassigned on every tick rather than once in Init.
		if (Name != null && mInfo != null)
		{
			Name.text = mInfo.GetName();
		}
	}
}
