/*
 * Shows the editable league rights table and sends it to the server. SetData clears pending edits
 * on every right setting and lists only the visible ones, one scroll row each. Edits made in the
 * row cells are sent when the panel closes, as one mask for each caste from 1 to 5. The recover
 * button instead sends the default masks at once.
 */
using System;
using System.Collections.Generic;
using GNET;
using GNET.Rpcdata;
using GNET.Common;

public class DlgLeaguePower : DlgPanel
{
	public DlgScrollView ScrollView;
	public DlgButton RecoverBtn;

	private List<LeagueRight> mRights;

	public override void OnInit()
	{
		base.OnInit();

		if(RecoverBtn != null)
			RecoverBtn.SetOnClickCallback(OnRecoverClick);

		SetData();
	}

	public void SetData()
	{
		mRights = new List<LeagueRight>();
		List<LeagueRight> rightsetting = UELeagueUtils.GetRightSetting();
		if (rightsetting != null)
		{
			for (int i = 0; i < rightsetting.Count; i++)
			{
				// ClearModify runs before the hidden check, so hidden rights lose their pending
				// edits as well.
				rightsetting[i].ClearModify();
				if (rightsetting[i].IsHideInDialog())
					continue;
				mRights.Add(rightsetting[i]);
			}
		}

		if (mRights != null)
		{
			ScrollView.Init(mRights.Count, OnCreateScrollCell);
			ScrollView.UpdateView();
		}
	}

	public void OnCreateScrollCell(DlgGridCell item, int index)
	{
		DlgLeaguePowerCell powerCell = item.GetComponent<DlgLeaguePowerCell>();
		if(powerCell != null)
		{
			powerCell.Init(mRights[index]);
		}
	}

	public override void OnClose()
	{
		base.OnClose();
		// Nothing is sent if no right was modified.
		if (UELeagueUtils.IsRightModified())
		{
			RpcDataVector<LeagueRightsInfo> rights = new RpcDataVector<LeagueRightsInfo>();
			for (int caste = 1; caste <= 5; caste++)
			{
				LeagueRightsInfo tempRight = new LeagueRightsInfo();
				tempRight.caste = (byte)caste;
				// Castes 1 through 5 each get the full mask of their modified rights, so unchanged
				// castes are resent as well.
				tempRight.rights = UELeagueUtils.GetAllRightMask(LeagueRightType.Modified, (LEAGUE_CASTES)caste);
				rights.Add(tempRight);
			}

			if(UEGlobal.GetLeagueMan() != null)
				UEGlobal.GetLeagueMan().RequestPrivilege(rights);
		}
	}

	// buttons

	void OnRecoverClick()
	{
		RpcDataVector<LeagueRightsInfo> rights = new RpcDataVector<LeagueRightsInfo>();
		for (int caste = 1; caste <= 5; caste++)
		{
			LeagueRightsInfo tempRight = new LeagueRightsInfo();
			tempRight.caste = (byte)caste;
			tempRight.rights = UELeagueUtils.GetAllRightMask(LeagueRightType.Default, (LEAGUE_CASTES)caste);
			rights.Add(tempRight);
		}

		if (UEGlobal.GetLeagueMan() != null)
			UEGlobal.GetLeagueMan().RequestPrivilege(rights);
	}
}
