/*
 * Shows one invitation at a time: ShowNewest takes the last Invite entry in the message centre's
 * list, and each answer passes it back to the centre and calls ShowNewest again. The panel thus
 * steps through the waiting invitations and closes itself once none is left.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The newest invitation of the message centre as a pop-up: who invites and to what, with accept
/// and refuse; it closes when no invitation waits.
/// </summary>
public class DlgInviteMessage : DlgPanel
{
    public UILabel MessageLabel;
    public UILabel NameLabel;
    public DlgButton AcceptBtn;
    public DlgButton RefuseBtn;

    private UEMessageCenterMan.Message mMessage = null;

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (AcceptBtn != null)
        {
            AcceptBtn.SetOnClickCallback(OnAcceptClick);
        }
        if (RefuseBtn != null)
        {
            RefuseBtn.SetOnClickCallback(OnRefuseClick);
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        ShowNewest();
    }

    void ShowNewest()
    {
        mMessage = null;
        UEMessageCenterMan man = UEGlobal.GetMessageCenter();
        List<UEMessageCenterMan.Message> msgs = man != null ? man.GetMessages() : null;
        // Walks from the end so the last-added invite wins; an empty or missing list leaves
        // mMessage null.
        for (int i = msgs != null ? msgs.Count - 1 : -1; i >= 0; i--)
        {
            if (msgs[i].type == UEMessageCenterMan.MessageType.Invite)
            {
                mMessage = msgs[i];
                break;
            }
        }
        if (mMessage == null)
        {
            Close();
            return;
        }
        if (MessageLabel != null)
        {
            MessageLabel.text = mMessage.text;
        }
        // The info may be of another type, and the name line is then blank.
        UEMessageCenterMan.InviteInfo info = mMessage.info as UEMessageCenterMan.InviteInfo;
        if (NameLabel != null)
        {
            NameLabel.text = info != null ? info.Name + " Lv." + info.Level : string.Empty;
        }
    }

    void Answer(bool accept)
    {
        UEMessageCenterMan man = UEGlobal.GetMessageCenter();
        // With no message held the answer is skipped, but the panel still re-reads the list.
        if (man != null && mMessage != null)
        {
            man.Answer(mMessage, accept);
        }
        ShowNewest();
    }

    void OnAcceptClick()
    {
        Answer(true);
    }

    void OnRefuseClick()
    {
        Answer(false);
    }
}
