/*
 * Panel for the quick action that is currently running. Init hides every configured ActionObj,
 * picks the entry for the action's type and fills the title and button labels from keys built from
 * the type name. It then shows that entry's object and hands it to the action through SetContent.
 * The put-on button finishes the action with true, the back button finishes it with false, and
 * enabling or disabling the panel resumes or pauses the manager's counter.
 */
using UnityEngine;

public class DlgQuickAction : DlgPanel
{
    public DlgButton PutOnBtn;

    public UILabel TitleLabel;
    public UILabel BtnLabel;

    /// <summary>
    /// Inspector-configured map from action type to content object; the default has 9 slots.
    /// </summary>
    public ActionObj[] ActionObjs = new ActionObj[9];

    [System.Serializable]
    public class ActionObj
    {
        public UEQuickActionMan.ActionType type;
        public GameObject obj;
    }

    public override void OnInit()
    {
        base.OnInit();

        if (PutOnBtn != null)
        {
            PutOnBtn.SetOnClickCallback(PutOnBtnOnClick);
        }
    }

    public void Init(UEQuickActionBase curAction)
    {
        if (BackButton != null)
        {
            // The back button is offered only from host level 30 upward.
            BackButton.Show(UEGlobal.GetHostPlayerLevel() >= 30);
        }

        if (ActionObjs == null)
        {
            return;
        }

        for (int i = 0; i < ActionObjs.Length; i++)
        {
            if (ActionObjs[i] != null)
            {
                if (ActionObjs[i].obj != null)
                {
                    ActionObjs[i].obj.SetActive(false);
                }
            }
        }
        // The fallback index is the enum's numeric value. If no entry's type matches, the entry at
        // that position is used, so type value 3 uses ActionObjs[3]. An out-of-range value shows
        // nothing, with every object already hidden.
        int index = (int)curAction.type;
        for (int i = 0; i < ActionObjs.Length; i++)
        {
            if (ActionObjs[i] != null && curAction.type == ActionObjs[i].type)
            {
                index = i;
                break;
            }
        }

        if (index >= 0 && index < ActionObjs.Length)
        {
            ActionObj actionObj = ActionObjs[index];
            if (actionObj != null)
            {
                if (TitleLabel != null)
                {
                    // The key is the prefix plus the enum name, for example "QUICK_ACTION_TITLE_"
                    // followed by the type's name.
                    TitleLabel.text = UEGlobal.GetString("QUICK_ACTION_TITLE_" + curAction.type.ToString());
                }
                if (BtnLabel != null)
                {
                    BtnLabel.text = UEGlobal.GetString("QUICK_ACTION_BTN_" + curAction.type.ToString());
                }
                if (actionObj.obj != null)
                {
                    actionObj.obj.SetActive(true);
                    curAction.SetContent(actionObj.obj);
                }
            }
        }
    }

    private void PutOnBtnOnClick()
    {
        if (UEGlobal.GetQuickActionMan() != null)
        {
            UEGlobal.GetQuickActionMan().FinishCurAction(true);
        }
    }

    protected override void BackButtonOnClick()
    {
        if (UEGlobal.GetQuickActionMan() != null)
        {
            UEGlobal.GetQuickActionMan().FinishCurAction(false);
        }
    }

    /// <summary>
    /// The counter runs only while the panel is enabled.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();

        if (UEGlobal.GetQuickActionMan() != null)
        {
            UEGlobal.GetQuickActionMan().PauseCounter(false);
        }
    }
    protected override void OnDisable()
    {
        base.OnDisable();

        if (UEGlobal.GetQuickActionMan() != null)
        {
            UEGlobal.GetQuickActionMan().PauseCounter(true);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Releases the array. A later Init call would return right after the back-button step.
        ActionObjs = null;
    }

}
