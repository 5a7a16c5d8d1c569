using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Queues quick prompts (upgrade the adventure level, unlock a skin or a flash effect) and shows
/// them one at a time in DlgQuickAction. A prompt left alone goes after SHOW_TIME seconds of
/// the dialog being shown; one that no longer applies is dropped.
/// </summary>
public class UEQuickActionMan
{
    public enum ActionType
    {
        UPGRADE_ADVENTURE = 0,
        UNLOCK_SKIN = 1,
        ACTIVE_FLASH = 2,
    }

    const float SHOW_TIME = 15.0f;

    List<UEQuickActionBase> mActions = new List<UEQuickActionBase>();
    UEQuickActionBase mCurAction = null;
    float mShowTime = 0;
    bool mPaused = false;

    UEQuickActionBase CreateAction(ActionType type)
    {
        if (type == ActionType.UPGRADE_ADVENTURE)
        {
            return new UEQuickUpgradeAdventure(this);
        }
        return new UEQuickActionBase(type, this);
    }

    public void AddNewAction(ActionType type, object data)
    {
        UEQuickActionBase action = CreateAction(type);
        action.SetData(data);
        for (int i = 0; i < mActions.Count; i++)
        {
            if (mActions[i].type == type && mActions[i].GetID() == action.GetID())
            {
                return;
            }
        }
        if (mCurAction != null && mCurAction.type == type && mCurAction.GetID() == action.GetID())
        {
            return;
        }
        mActions.Add(action);
    }

    // Ends the prompt shown; doAction runs its button first.
    public void FinishCurAction(bool doAction)
    {
        UEQuickActionBase action = mCurAction;
        mCurAction = null;
        UEGlobal.GetUIMan().CloseDialog<DlgQuickAction>();
        if (doAction && action != null)
        {
            action.DoAction();
        }
    }

    // The prompt of this kind is done elsewhere: it goes without acting.
    public void StopCurAction(ActionType type)
    {
        if (mCurAction != null && mCurAction.type == type)
        {
            FinishCurAction(false);
        }
        mActions.RemoveAll(delegate(UEQuickActionBase a) { return a.type == type; });
    }

    // The dialog is hidden (true) or shown again (false).
    public void PauseCounter(bool pause)
    {
        mPaused = pause;
    }

    public void Tick(float delTime)
    {
        if (mCurAction != null)
        {
            if (!mCurAction.CanShow())
            {
                FinishCurAction(false);
                return;
            }
            if (!mPaused)
            {
                mShowTime += delTime / 1000.0f;        // UEHostUser.Tick's milliseconds
                if (mShowTime >= SHOW_TIME)
                {
                    FinishCurAction(false);
                }
            }
            return;
        }
        while (mActions.Count > 0)
        {
            UEQuickActionBase action = mActions[0];
            mActions.RemoveAt(0);
            if (action.CanShow())
            {
                mCurAction = action;
                mShowTime = 0;
                DlgQuickAction dlg = UEGlobal.GetUIMan().OpenDialog<DlgQuickAction>(false);
                if (dlg != null)
                {
                    dlg.Init(action);
                }
                return;
            }
        }
    }
}
