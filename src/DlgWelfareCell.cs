/*
 * A scroll-list entry for one welfare activity: it shows the activity's name, titles, icons and
 * red point, and keeps the matching detail panel open while selected. Init stores the activity and
 * registers OnActivityInfoChanged on it, and OnDestroy clears that callback. Selecting the entry
 * opens the award panel if the player has qualification, otherwise the buy panel, and closes the
 * other one. Deselecting closes both. HandleWelfareRedPoint and OpenRefPanel are static so other
 * panels can reuse them.
 */
using UnityEngine;

public class DlgWelfareCell : DlgScrollCell
{
    public UILabel Name;
    public UILabel Title1;
    public UILabel Title2;
    public UISprite Icon;
    public UISprite Icon2;
    UEWelfareActivity mActivity;

    public void Init(UEWelfareActivity activity)
    {
        // A null activity leaves the cell untouched, including any previous activity and its
        // callback.
        if (activity == null) return;
        mActivity = activity;
        mActivity.SetOnInfoChangeCallback(OnActivityInfoChanged);

        if (Name != null) 
        {
            Name.text = mActivity.GetName();
        }
        if (Title1 != null) 
        {
            Title1.text = mActivity.GetTitle1();
        }
        if (Title2 != null)
        {
            Title2.text = mActivity.GetTitle2();
        }
        if (Icon != null)
        {
            UEUITools.SetSpriteName(Icon, mActivity.GetIcon(), UEUITools.SpriteSetType.None);
            // An icon is hidden when the activity gives no sprite name for it.
            Icon.gameObject.SetActive(!string.IsNullOrEmpty(mActivity.GetIcon()));
        }
        if (Icon2 != null)
        {
            UEUITools.SetSpriteName(Icon2, mActivity.GetIcon2(), UEUITools.SpriteSetType.None);
            Icon2.gameObject.SetActive(!string.IsNullOrEmpty(mActivity.GetIcon2()));
        }

        HandleRedPoint();
    }

    void OnActivityInfoChanged()
    {
        // Changes are ignored for unselected or hidden cells. For the selected cell the panel
        // choice is redone, so gaining qualification swaps the buy panel for the award panel.
        if (Selected && IsShowInHierarchy())
        {
            OpenRefPanel();
            HandleRedPoint();
        }
    }

    void HandleRedPoint()
    {
        HandleWelfareRedPoint(mActivity, this);
    }

    /// <summary>
    /// Buy-back activities show red when an award can be shown. Open-server activities show red
    /// only if, in addition, the player level reaches the minimum and the state is not OutofDate.
    /// Other activities that are not sign-in show New first, else Yellow for an ungotten award,
    /// else clear Yellow and show TimeLimit when time-limited. A null activity clears the red
    /// point; for sign-in activities it is left unchanged.
    /// </summary>
    static public void HandleWelfareRedPoint(UEWelfareActivity mActivity, DlgButton btn)
    {
        if (mActivity == null || btn == null)
        {
            if (btn != null)
            {
                btn.ShowRedPoint(false, DlgButton.RedPointType.Red);
            }
			return;
		}
		if (mActivity.IsBuyBackActivity()) {
			btn.ShowRedPoint(mActivity.HasCanShowAward(), DlgButton.RedPointType.Red);
        }
		else if (mActivity.IsOpenServerActivity()) 
		{
            bool isLevelOk = UEGlobal.GetPlayerLevel() >= mActivity.GetOpenServerActivityMinPlayerLevel();
            btn.ShowRedPoint(mActivity.HasCanShowAward()
                && isLevelOk
                && mActivity.GetState() != UEWelfareActivity.ActivityState.OutofDate
                , DlgButton.RedPointType.Red);
		}
		else {
			if (mActivity.GetCondition () != UEWelfare.WelfareCondition.COND_SIGN_IN
			    || mActivity.GetCondition () != UEWelfare.WelfareCondition.COND_SIGN_IN) {
                if (mActivity.IsNew())
                {
                    btn.ShowRedPoint(true, DlgButton.RedPointType.New);
                }
				else if (mActivity.HasUngetedAward ()) {
					btn.ShowRedPoint (true, DlgButton.RedPointType.Yellow);
				} else {
                    btn.ShowRedPoint(false, DlgButton.RedPointType.Yellow);
					btn.ShowRedPoint (mActivity.IsTimeLimit (), DlgButton.RedPointType.TimeLimit);
				}
			}
		}
	}

    public override void OnSelected(bool isSelected)
    {
        base.OnSelected(isSelected);
        if (mActivity == null)
        {
            return;
        }

        if (isSelected) 
        {
            OpenRefPanel();

            // 新活动标志的处理
            if (mActivity.IsNew())
            {
                // Clears the global welfare New mark as well as the activity's own mark once the
                // new activity has been viewed.
                UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.Welfare, false);
                mActivity.ClearNewMark();
            }
        }
        else
        {
            CloseAllRefPanel();
        }
    }

    void OpenRefPanel()
    {
        DlgWelfareBase panel = null;
        if (mActivity.HasQualification()) {
			// If both names refer to the same panel, closing it here would close the panel about
			// to be reused, so the close is skipped.
			if (mActivity.GetRefBuyPanelName () != mActivity.GetRefAwardPanelName ()) 
			{
                UEGlobal.GetUIMan().CloseDialog(mActivity.GetRefBuyPanelName(), false);
			}
            panel = OpenRefPanel(mActivity.GetRefAwardPanelName());
		} 
		else 
		{
			UEGlobal.GetUIMan().CloseDialog(mActivity.GetRefAwardPanelName (), false);
			panel = OpenRefPanel (mActivity.GetRefBuyPanelName ());
		}
        if (panel != null)
        {
            panel.InitActivity(mActivity);
        }
    }

    /// <summary>
    /// Reuses the dialog if it is already showing, otherwise opens it. It returns null with a
    /// logged error for an empty name or a failed open, and returns null without logging when the
    /// panel is not a DlgWelfareBase.
    /// </summary>
    static public DlgWelfareBase OpenRefPanel(string panelName)
    {
        DlgWelfareBase result = null;
        if (!string.IsNullOrEmpty(panelName))
        {
            DlgPanel panel = UEGlobal.GetUIMan().GetDialog(panelName);
            if (!(panel != null && panel.IsShow()))
            {
                panel = UEGlobal.GetUIMan().OpenDialog(panelName, false);
            }
            if (panel != null)
            {
                result = panel as DlgWelfareBase;
            }
            else
            {
                BelraVex.UELogMan.LogError("panel == null : " + panelName, BelraVex.LoggerFile.LF_DEFAULT);
            }
        }
        else
        {
            BelraVex.UELogMan.LogError("OpenRefPanel Error: string.IsNullOrEmpty(panelName)", BelraVex.LoggerFile.LF_DEFAULT);
        }
        return result;
    }

    private void CloseRefPanel(string panelName)
    {
        if (!string.IsNullOrEmpty(panelName))
        {
            UEGlobal.GetUIMan().CloseDialog(panelName, false);
        }
    }

    public void CloseAllRefPanel()
    {
        if (mActivity != null)
        {
            CloseRefPanel(mActivity.GetRefAwardPanelName());
            CloseRefPanel(mActivity.GetRefBuyPanelName());
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (mActivity != null)
        {
            // Unregisters the callback so the activity no longer calls into this destroyed cell.
            mActivity.SetOnInfoChangeCallback(null);
        }
    }
}
