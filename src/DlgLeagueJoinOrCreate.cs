/*
 * Entry panel for a player without a guild: one button opens guild creation and closes this panel,
 * and the other requests the first page (0) of the guild list while leaving this panel open.
 */
using UnityEngine;

/// <summary>
/// 未加入公会时,预登入界面
/// </summary>
public class DlgLeagueJoinOrCreate : DlgPanel
{
    public DlgButton CreateBtn = null;  //创建按钮
    public DlgButton JoinBtn = null;    //加入按钮

    public override void OnInit()
    {
        base.OnInit();

        CreateBtn.SetOnClickCallback(CreateBtnOnClick);
        JoinBtn.SetOnClickCallback(JoinBtnOnClick);
    }

    private void CreateBtnOnClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgLeagueCreate>(false);
        Close();
    }

    private void JoinBtnOnClick()
    {
        if (UEGlobal.GetLeagueMan() != null)
        {
            UEGlobal.GetLeagueMan().RequestGetLeagueList(0);
        }
    }
}
