/*
 * Hosts the four league member tabs and keeps at most one child dialog open: selecting a tab
 * closes the other tabs' dialogs and opens the chosen one. OnPostInit builds the tab labels and
 * allocates mChildDlgs before the tab view is initialized, because OnSelectTab returns early while
 * the array is null. Closing this panel closes every child dialog too.
 */
using GNET;
using GNET.Rpcdata;

public class DlgLeagueMemberMain : DlgPanel
{
	public const int TAB_COUNT = 4;
	public DlgTabView _gridViewTab;
	private DlgPanel[] mChildDlgs;

	public override void OnPostInit()
	{
		base.OnPostInit();

		string[] tabName = new string[TAB_COUNT];
		for (int i = 0; i < tabName.Length; i++)
		{
			// Tab labels come from the keys LEAGUE_MEMBER_TAB1 through LEAGUE_MEMBER_TAB4.
			tabName[i] = UEGlobal.GetString("LEAGUE_MEMBER_TAB" + (i + 1));
		}
		mChildDlgs = new DlgPanel[TAB_COUNT];
		_gridViewTab.Init(tabName, OnSelectTab);
		_gridViewTab.UpdateView(0);
	}

	public void OnSelectTab(DlgGridCell item, int index)
	{
		if (mChildDlgs == null)
			return;

		for(int i = 0; i < TAB_COUNT; i++)
		{
			if(i != index)
			{
				if(mChildDlgs[i] != null)
					mChildDlgs[i].Close();
			}
		}

		if(index == 0)
		{
			// The member tab requests the list again, with argument 0, each time it is chosen,
			// then fills the dialog with its current data.
			if (UEGlobal.GetLeagueMan() != null)
				UEGlobal.GetLeagueMan().RequestLeagueMemberList(0);

			mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgLeagueMember>(false);
			if (mChildDlgs[index] != null)
			{
				DlgLeagueMember child = mChildDlgs[index] as DlgLeagueMember;
				child.SetData();
			}
		}
		else if (index == 1)
		{
			mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgLeagueApplyList>(false);
			if (mChildDlgs[index] != null)
			{
				DlgLeagueApplyList child = mChildDlgs[index] as DlgLeagueApplyList;
				child.SetData();
			}
			// remove red point
			if (UEGlobal.GetRedPointMan() != null && UEGlobal.GetHostLeague() != null)
			{
				// Viewing the apply tab marks applications as seen and hides the LeagueApply red
				// point.
				UEGlobal.GetHostLeague().RedPointLeagueApply = true;
				UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.LeagueApply, false);
			}
		}
		else if (index == 2)
		{
			mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgLeaguePower>(false);
			if (mChildDlgs[index] != null)
			{
				DlgLeaguePower child = mChildDlgs[index] as DlgLeaguePower;
			}
		}
		else if (index == 3)
		{
			mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgLeagueRecord>(false);
			if (mChildDlgs[index] != null)
			{
				DlgLeagueRecord child = mChildDlgs[index] as DlgLeagueRecord;
			}
		}
	}

	public override void Close()
	{
		base.Close();
		// A Close after OnDestroy would find the array null.
		for(int i = 0; i < TAB_COUNT; i++)
		{
			if(mChildDlgs[i] != null)
				mChildDlgs[i].Close();
		}


	}

    protected override void OnDestroy()
    {
        base.OnDestroy();

        mChildDlgs = null;
    }
}
