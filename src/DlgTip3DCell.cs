/*
 * Represents one floating tip owned by DlgTip3DMan. Init fills in text and colours, sizes the
 * background to the text, toggles named children and plays a tween group. Init also stores the
 * times that StartToChange later gives UIChangeAlpha to fade the tip out after it has stayed. When
 * the fade ends, OnChangeStoped hides the cell, hands it back to the manager's pool, and hides the
 * manager once no tips remain.
 */
using UnityEngine;

public class DlgTip3DCell : DlgChild
{
    public UILabel TextLabel;
    public UISprite BackGround;

    /// <summary>
    /// Padding added to the printed text width when sizing the background.
    /// </summary>
    public int Space = 50;

    private float mStayTime;
    private float mAlphaChangeTime;

    private int mTweenGroupID;

    public void Init(string msg, Color msgColor, int bgWidth, Color bgColor,int tweenGroupID, string[] showObjNames, string[] hideObjNames,
        float stayTime, float alhpaChangeTime)
    {
        TextLabel.text = msg;
        TextLabel.color = msgColor;
        // Has to be stored before InitBackground runs, because that method filters the width
        // tweens by this group.
        mTweenGroupID = tweenGroupID;

        mStayTime = stayTime;
        mAlphaChangeTime = alhpaChangeTime;

        InitBackground(bgWidth, bgColor);
        InitObj(showObjNames, hideObjNames);
        UEUITools.PlayTween(gameObject, tweenGroupID, true);
    }

    void InitBackground(int bgWidth, Color bgColor)
    {
        if (BackGround != null)
        {
            BackGround.gameObject.SetActive(true);

            // The background is the rounded printed width plus Space, and bgWidth replaces it only
            // when bgWidth is positive and not smaller. With text 120 wide and Space 50 the width
            // is 170; a bgWidth of 200 gives 200, while a bgWidth of 150 stays at 170.
            int width = Mathf.RoundToInt(TextLabel.printedSize.x) + Space;
            if (bgWidth <= 0 || width > bgWidth)
            {
                BackGround.width = width;
            }
            else
            {
                BackGround.width = bgWidth;
            }

            BackGround.color = bgColor;

            // Width tweens in this tip's group are retargeted so that they animate to the final
            // background width.
            TweenWidth[] tws = UEMonoTools.GetComponentsInChildren<TweenWidth>(gameObject, true, true);
            if (tws != null && tws.Length > 0)
            {
                for (int i = 0; i < tws.Length; i++)
                {
                    if (tws[i] != null && tws[i].tweenGroup == mTweenGroupID)
                    {
                        tws[i].to = BackGround.width;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Show names are applied first and hide names second, so a name that appears in both lists
    /// ends up hidden.
    /// </summary>
    void InitObj(string[] showObjNames, string[] hideObjNames)
    {
        if (showObjNames != null)
        {
            for (int i = 0; i < showObjNames.Length; i++)
            {
                if (string.IsNullOrEmpty(showObjNames[i]))
                    continue;
                Transform t = UEMonoTools.GetComponentInChildrenByName<Transform>(gameObject, showObjNames[i]);
                if (t != null)
                {
                    t.gameObject.SetActive(true);
                }
            }
        }

        if (hideObjNames != null)
        {
            for (int i = 0; i < hideObjNames.Length; i++)
            {
                if (string.IsNullOrEmpty(hideObjNames[i]))
                    continue;
                Transform t = UEMonoTools.GetComponentInChildrenByName<Transform>(gameObject, hideObjNames[i]);
                if (t != null)
                {
                    t.gameObject.SetActive(false);
                }
            }
        }
    }
    
    public void StartToChange()
    {
        // The component stays on the pooled object between uses, so it is reset and fully
        // reconfigured on every start.
        UIChangeAlpha change = UEMonoTools.GetOrAddComponent<UIChangeAlpha>(gameObject);
        change.Reset();
        change.target = gameObject.transform;
        change.totalTime = mAlphaChangeTime;
        change.delay = mStayTime;
        change.changeDirection = UIChangeBase.ChangeDirection.Reverse;

        change.eventReceiver = gameObject;
        // The finish callback is looked up by name on eventReceiver, so renaming OnChangeStoped
        // breaks the release.
        change.callWhenFinished = "OnChangeStoped";
        change.StartToChange();
    }

    protected virtual void OnChangeStoped()
    {
        Show(false);
        // ReleaseTip lowers the manager's count before the count is checked, so the last tip to
        // finish hides the panel.
        DlgTip3DMan tipHander = ParentPanel as DlgTip3DMan;
        if (tipHander != null)
        {
            tipHander.ReleaseTip(this);
            if (tipHander.GetTipCount() <= 0)
            {
                tipHander.Show(false);
            }
        }
    }

    public string GetMsg()
    {
        if (TextLabel != null)
        {
            return TextLabel.text;
        }
        return null;
    }
}
