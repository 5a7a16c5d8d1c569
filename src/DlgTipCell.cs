/*
 * Represents one line of the DlgTipMan stack. Init sets the text, colours, background width, named
 * children, optional icon and tween group. StartToChange fades the cell after its stay time, and
 * OnChangeStoped hides it when the fade ends. OnChangeStoped does not return the cell to the pool;
 * the manager recycles it from its queue later.
 */
using UnityEngine;

public class DlgTipCell : DlgChild
{
    public UILabel TextLabel;
    public UISprite BackGround;
    public UISprite Icon;

    public int Space = 50;

    private float mStayTime;
    private float mAlphaChangeTime;

    private int mTweenGroupID;

    /// <summary>
    /// Kept across calls so that the manager can restart the fade on a cell it reuses for a
    /// repeated message.
    /// </summary>
    private UIChangeAlpha mUIChangeAlpha;

    public void Init(string msg, Color msgColor, int bgWidth, Color bgColor,int tweenGroupID, 
        string[] showObjNames, string[] hideObjNames, float stayTime, float alhpaChangeTime, string iconName = null)
    {
        TextLabel.text = msg;
        TextLabel.color = msgColor;
        mTweenGroupID = tweenGroupID;

        mStayTime = stayTime;
        mAlphaChangeTime = alhpaChangeTime;

        InitBackground(bgWidth, bgColor);
        InitObj(showObjNames, hideObjNames);

        // Runs on every Init, so a reused cell never keeps an icon left over from its earlier
        // message.
        InitIcon(iconName);
       
        UEUITools.PlayTween(gameObject, tweenGroupID, true);
    }
    public void StartToChange()
    {
        if(mUIChangeAlpha == null)
        {
            mUIChangeAlpha = UEMonoTools.GetOrAddComponent<UIChangeAlpha>(gameObject);
        }
        mUIChangeAlpha.Reset();
        // The fade target is checked after Reset. If no target is set, the child named "Common" is
        // used, falling back to the cell's own transform.
        if (mUIChangeAlpha.target == null)
        {
            mUIChangeAlpha.target = UEMonoTools.GetComponentInChildrenByName<Transform>(gameObject, "Common");
        }
        if (mUIChangeAlpha.target == null)
        {
            mUIChangeAlpha.target = transform;
        }
        mUIChangeAlpha.totalTime = mAlphaChangeTime;
        mUIChangeAlpha.delay = mStayTime;
        mUIChangeAlpha.changeDirection = UIChangeBase.ChangeDirection.Reverse;

        mUIChangeAlpha.eventReceiver = gameObject;
        mUIChangeAlpha.callWhenFinished = "OnChangeStoped";
        mUIChangeAlpha.StartToChange();
    }

    /// <summary>
    /// The icon is shown only for a non-empty sprite name, which is then applied and snapped;
    /// otherwise it is hidden.
    /// </summary>
    void InitIcon(string spriteName)
    {
        if(Icon != null)
        {
            if(!string.IsNullOrEmpty(spriteName))
            {
                Icon.gameObject.SetActive(true);
                UEUITools.SetSpriteName(Icon, spriteName);
                UEUITools.SnapSprite(Icon);
            }
            else
            {
                Icon.gameObject.SetActive(false);
            }
        }
    }

    void InitBackground(int bgWidth, Color bgColor)
    {
        if (BackGround != null)
        {
            BackGround.gameObject.SetActive(true);

            // The background is the rounded printed width plus Space, and bgWidth is used only
            // when it is positive and at least that size. For example, text 80 wide with Space 50
            // gives 130, so a bgWidth of 200 yields 200.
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

            TweenWidth[] tws = UEMonoTools.GetComponentsInChildren<TweenWidth>(gameObject, true, true);
            if (tws != null && tws.Length > 0)
            {
                for (int i = 0; i < tws.Length; i++)
                {
                    // Only width tweens in this cell's group are retargeted to the final
                    // background width.
                    if (tws[i] != null && tws[i].tweenGroup == mTweenGroupID)
                    {
                        tws[i].to = BackGround.width;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Show names are applied before hide names, so a name found in both lists stays hidden.
    /// </summary>
    void InitObj(string[] showObjNames, string[] hideObjNames)
    {
        if (showObjNames != null)
        {
            for (int i = 0; i < showObjNames.Length; i++)
            {
                if (string.IsNullOrEmpty(showObjNames[i]))
                    continue;
                Transform t = UEMonoTools.GetComponentInChildrenByName<Transform>(gameObject, showObjNames[i], true);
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
                Transform t = UEMonoTools.GetComponentInChildrenByName<Transform>(gameObject, hideObjNames[i], true);
                if (t != null)
                {
                    t.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Show(false) comes before the count check, so this cell is no longer counted and the panel
    /// hides once no queued cell is visible.
    /// </summary>
    protected virtual void OnChangeStoped()
    {
        Show(false);
        DlgTipMan tipHander = ParentPanel as DlgTipMan;
        if (tipHander != null)
        {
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
