/*
 * Shows an activity's awards in a grid, one DlgWelfareBatchAwardCellSingle per award, rebuilt each
 * time an activity is set.
 */
using UnityEngine;

// 连续登陆
public class DlgWelfareContiLogin : DlgWelfareSingleOper
{
    public DlgSimpleGridView LoginView;

    #region 生命期函数
    protected override void OnInitActivity()
    {
        base.OnInitActivity();

        if (LoginView != null)
        {
            LoginView.Init(OnInitLoginCell);
        }
    }
    #endregion

    #region GridCell 管理函数
    void OnInitLoginCell(DlgGridCell cell, int index)
    {
        DlgWelfareBatchAwardCellSingle loginCell = cell as DlgWelfareBatchAwardCellSingle;
        // Cells past the end of the award list, or of another type, are left as they are.
        if (loginCell != null && index >= 0 && index < mActivity.GetAwards().Count)
        {
            loginCell.Init(mActivity.GetAwards()[index]);
        }
    }
    #endregion
}
