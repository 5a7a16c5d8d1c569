/*
 * Top-level ranking window with two tabs, each opening one child dialog: tab 0 opens the rank list
 * and tab 1 the server level dialog. Only one child is kept. Switching tabs closes the previous
 * child before opening the next, and closing the window closes the current child.
 */
using UnityEngine;

public class DlgRanksMain : DlgPanel
{
    public DlgTabView TabView;
    private DlgChild mChild = null;
    public override void OnInit()
    {
        base.OnInit();
        if (TabView != null)
        {
            // Labels come from the RANK_TAB1 and RANK_TAB2 string keys in TabCellCreate, and
            // UpdateView(0) starts on the first tab.
            TabView.Init(2, TabCellCreate, TabCellSelect);
            TabView.UpdateView(0);
        }
    }

    int mCurIndex = -1;

    private void TabCellCreate(DlgGridCell cell, int index)
    {
        if (cell != null)
        {
            var label = cell.GetCellComponent<UILabel>(0);
            if (label != null)
            {
                switch (index)
                {
                    case 0:
                        label.text = UEGlobal.GetString("RANK_TAB1");
                        break;
                    case 1:
                        label.text = UEGlobal.GetString("RANK_TAB2");
                        break;
                }

            }
        }
    }

    private void TabCellSelect(DlgGridCell cell, int index)
    {
        if (index == mCurIndex)
        {
            return;
        }
        if (mChild != null)
        {
            mChild.Close();
        }
        switch (index)
        {
            case 0:
                {
                    mChild = UEGlobal.GetUIMan().OpenDialog<DlgRanksList>(false);
                }
                break;
            case 1:
                {
                    mChild = UEGlobal.GetUIMan().OpenDialog<DlgServerLevel>(false);
                    // Opening server level also clears its new-item red point, when the red point
                    // manager exists.
                    if (UEGlobal.GetRedPointMan() != null)
                    {
                        UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.ServerLevel, false);
                    }
                }
                break;
        }
    }


    public override void Close()
    {
        base.Close();
        if (mChild != null)
        {
            mChild.Close();
        }
    }
}
