using UnityEngine;

/// <summary>
/// Full-screen NPC talks: a talk is a chain of TALK_PROC steps (talk data space), shown one by
/// one in DlgFSDialog; a click moves to the next step and the last one, or the end button, ends
/// the talk. A talk the data lacks shows the text that came with it. Starting and ending a talk raise the newbie-hint events.
/// </summary>
public class UEDialogMan
{
    uint mTalkID = 0;
    TALK_PROC mCurStep = null;

    static TALK_PROC GetStep(uint id)
    {
        DATA_TYPE dt;
        return UEGlobal.GetDataMan().GetData(id, ID_SPACE.ID_SPACE_TALK, out dt) as TALK_PROC;
    }

    public void ShowTalk(uint talkID, UETalkType type, string msg)
    {
        TALK_PROC step = GetStep(talkID);
        if (step == null)
        {
            // a talk the data lacks shows its text as a notice
            if (!string.IsNullOrEmpty(msg))
            {
                UEGlobal.ShowNotify(msg);
            }
            return;
        }
        mTalkID = talkID;
        mCurStep = step;
        DlgFSDialog dlg = UEGlobal.GetUIMan().OpenDialog<DlgFSDialog>(false);
        if (dlg != null)
        {
            dlg.ShowDialog(step, true);
        }
        if (UEGlobal.GetHelpMan() != null)
        {
            UEGlobal.GetHelpMan().OnHelpEvent((int)UEHelpEvent.START_TALK, (int)talkID, 0);
        }
    }

    // The next step of the talk, or its end after the last.
    public void ClickDialog(uint talkID)
    {
        if (talkID != mTalkID || mCurStep == null)
        {
            return;
        }
        TALK_PROC next = mCurStep.nextDialogID != 0 ? GetStep(mCurStep.nextDialogID) : null;
        if (next == null)
        {
            EndTalk(talkID);
            return;
        }
        mCurStep = next;
        DlgFSDialog dlg = UEGlobal.GetUIMan().GetDialog<DlgFSDialog>();
        if (dlg != null)
        {
            dlg.ShowDialog(next, false);
        }
    }

    public void EndTalk(uint talkID)
    {
        if (talkID != mTalkID)
        {
            return;
        }
        mTalkID = 0;
        mCurStep = null;
        UEGlobal.GetUIMan().CloseDialog<DlgFSDialog>();
        if (UEGlobal.GetHelpMan() != null)
        {
            UEGlobal.GetHelpMan().OnHelpEvent((int)UEHelpEvent.FINISH_TALK, (int)talkID, 0);
        }
    }
}
