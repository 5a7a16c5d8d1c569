/*
 * Renders one right as a name plus a row of checkboxes, where check cell index i stands for caste
 * i+1, so cell 0 edits caste 1.
 */
using GNET.Common;
using GNET.Rpcdata;

public class DlgLeaguePowerCell : DlgGridCell
{
	public DlgSimpleGridView CheckView;
	public UILabel NameLabel;

	private LeagueRight mRight;

	public void Init(LeagueRight right)
	{
		mRight = right;

		if (NameLabel != null)
			NameLabel.text = mRight.GetRightName();

		if(CheckView != null)
		{
			CheckView.Init(OnInitGridCell);
			CheckView.UpdateView();
		}
	}

	void OnInitGridCell(DlgGridCell cell, int index)
	{
		DlgLeaguePowerRightCell rightCell = cell as DlgLeaguePowerRightCell;
		if (rightCell != null)
		{
			rightCell.SetRight(mRight.GetCasteRight((LEAGUE_CASTES)(index + 1)));
		}
	}
}
