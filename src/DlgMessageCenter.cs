/*
 * Lists the messages held by the message-centre manager in reverse order and shows the chosen
 * one's text. Refresh rebuilds the list and closes the panel when it is empty. It clamps the
 * selection and redraws the grid and the details. The accept button appears only for invitations,
 * while refuse appears for any message. Both buttons pass the selected message and the answer to
 * the manager's Answer.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The message centre: the invitations and notices waiting (UEMessageCenterMan), newest first;
/// the chosen one can be accepted or refused. It closes when none is left.
/// </summary>
public class DlgMessageCenter : DlgPanel
{
    public DlgGridView MessageView;
    public UILabel MessageLabel;
    public DlgButton AcceptBtn;
    public DlgButton RefuseBtn;

    private List<UEMessageCenterMan.Message> mMessages = new List<UEMessageCenterMan.Message>();
    private int mSelected = 0;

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
        Refresh();
    }

    public void Refresh()
    {
        mMessages.Clear();
        UEMessageCenterMan man = UEGlobal.GetMessageCenter();
        if (man != null)
        {
            mMessages.AddRange(man.GetMessages());
            // Reversing puts the manager's last message at index 0.
            mMessages.Reverse();
        }
        if (mMessages.Count == 0)
        {
            // With nothing left to show, the panel closes itself instead of showing an empty list.
            Close();
            return;
        }
        if (mSelected >= mMessages.Count)
        {
            // A selection past the end, for example 4 of 3 messages after some were answered,
            // falls back to the first message.
            mSelected = 0;
        }
        if (MessageView != null)
        {
            MessageView.Init(mMessages.Count, OnCreateMessage, OnSelectMessage);
            MessageView.UpdateView(mSelected);
        }
        ShowSelected();
    }

    void OnCreateMessage(DlgGridCell cell, int index)
    {
        UILabel label = cell.GetComponentInChildren<UILabel>();
        if (label != null && index < mMessages.Count)
        {
            label.text = mMessages[index].text;
        }
    }

    void OnSelectMessage(DlgGridCell cell, int index)
    {
        mSelected = index;
        ShowSelected();
    }

    void ShowSelected()
    {
        bool has = mSelected >= 0 && mSelected < mMessages.Count;
        if (MessageLabel != null)
        {
            MessageLabel.text = has ? mMessages[mSelected].text : string.Empty;
        }
        // Only invitations can be accepted; notices can still be dismissed with refuse.
        bool invite = has && mMessages[mSelected].type == UEMessageCenterMan.MessageType.Invite;
        if (AcceptBtn != null)
        {
            AcceptBtn.Show(invite);
        }
        if (RefuseBtn != null)
        {
            RefuseBtn.Show(has);
        }
    }

    void Answer(bool accept)
    {
        UEMessageCenterMan man = UEGlobal.GetMessageCenter();
        if (man != null && mSelected >= 0 && mSelected < mMessages.Count)
        {
            // The answer goes to the manager; the list here is rebuilt only when Refresh is called
            // again.
            man.Answer(mMessages[mSelected], accept);
        }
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
