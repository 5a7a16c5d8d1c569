/*
 * Lists the league welfare awards from the skill league manager in a grid and counts down the time
 * left in the current day.
 */
using UnityEngine;

public class DlgLeagueWelfare : DlgPanel
{
    public DlgGridView AwardGridVeiw;
    public UILabel LeftTimeLabel;

    private UESkillLeagueMan.LeagueWelfare[] mWelfares;
    public override void OnInit()
    {
        base.OnInit();

        Refresh();
    }

    public void Refresh()
    {
        if (AwardGridVeiw != null && UEGlobal.GetSkillLeagueMan() != null)
        {
            mWelfares = UEGlobal.GetSkillLeagueMan().GetLeagueWelfares();
            // The grid size follows the welfare array, and each created cell gets the entry at its
            // index.
            AwardGridVeiw.Init(mWelfares.Length, OnCreateAwardCell);
            AwardGridVeiw.UpdateView();
        }
    }

    private void OnCreateAwardCell(DlgGridCell cell, int index)
    {
        DlgLeagueWelfareCell _cell = cell as DlgLeagueWelfareCell;
        if (_cell != null)
        {
            _cell.Init(mWelfares[index]);
        }
    }

    protected override void Tick()
    {
        base.Tick();
        if (LeftTimeLabel != null)
        {
            // Seconds left today are the day length minus the seconds passed. Example: a day of
            // 86400 seconds with 86000 passed leaves 400. At 0 or below the label is cleared.
            int secondleft = UETimeUtil.GetOneDayTotalSeconds() - UETimeUtil.GetTodayPassSeconds(true) ;
            if (secondleft > 0)
            {
                LeftTimeLabel.text = UIUtility.TimeToString(secondleft);
            }
            else
            {
                LeftTimeLabel.text = string.Empty;
            }
        }
    }

    protected override void BackButtonOnClick()
    {
        base.BackButtonOnClick();
    }

}
