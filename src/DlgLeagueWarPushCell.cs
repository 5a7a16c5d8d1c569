/*
 * A row in the war map list that shows an instance's name and line. Selected rows show the
 * navigate button and other rows show the choose button. Choosing sends the war line and instance
 * ID to the server. Navigating tells the open push dialog to navigate and hide its list.
 */
using UnityEngine;

public class DlgLeagueWarPushCell : DlgScrollCell
{
    public UILabel MapName;
    public UILabel Line;

    public DlgButton ChooseBtn;
    public DlgButton NavigateBtn;

    private InstanceInfo mInfo = null;

    public override void OnInit()
    {
        base.OnInit();

        if (ChooseBtn != null)
        {
            ChooseBtn.SetOnClickCallback(ChooseBtnOnClick);
        }

        if (NavigateBtn != null)
        {
            NavigateBtn.SetOnClickCallback(NavigateBtnOnClick);
        }
    }

    public void Init(InstanceInfo info ,bool isSelected)
    {
        mInfo = info;
        // A null info leaves the labels and buttons as they were.
        if (mInfo == null)
            return;

        if (MapName != null)
        {
            MapName.text = mInfo.Name;
        }

        if (Line != null)
        {
            Line.text = UEPlayerUtil.GetLineDesc(mInfo.leagueWarLine);
        }

        if (isSelected)
        {
            if (ChooseBtn != null)
                ChooseBtn.Show(false);

            if (NavigateBtn != null)
                NavigateBtn.Show(true);
        }
        else
        {
            if (ChooseBtn != null)
                ChooseBtn.Show(true);

            if (NavigateBtn != null)
                NavigateBtn.Show(false);
        }
    }

    void NavigateBtnOnClick()
    {
        DlgLeagueWarPush dlg = UEGlobal.GetUIMan().GetDialog<DlgLeagueWarPush>();
        // Does nothing if the push dialog is not found.
        if (dlg != null)
        {
            dlg.StartNavgate();
            dlg.ShowMapList(false);
        }
    }

    void ChooseBtnOnClick()
    {
        // Needs an info from Init; a cell that was never given one sends nothing.
        if (mInfo != null)
        {
            UEC2SDlv.SetLeagueActivity(UELeagueActivityMan.LeagueActivityType.War, mInfo.leagueWarLine, mInfo.InstID);
        }
    }
}
