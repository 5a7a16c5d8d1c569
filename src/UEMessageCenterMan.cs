using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The message centre: invitations (double riding, duels, ...) and notices waiting for the host's
/// answer. Each message holds its answer callback; one left unanswered for MESSAGE_TIMEOUT
/// seconds is refused. DlgMessageCenter lists them and the HUD button shows while any waits.
/// </summary>
public class UEMessageCenterMan
{
    public enum MessageType
    {
        Invite,     // needs a yes or no
        Notice,     // only to read
    }

    public enum InviteType
    {
        MultiInvite,    // to ride on another's mount
        MultiReQuest,   // asks to ride on the host's mount
        DuelInvite,
        LeagueInvite,   // to join the inviter's league
        TeamInvite,     // to join the inviter's team
    }

    // The answer: true accepts; info is the message's info.
    public delegate void MessageDelegate(bool accept, object info);

    public class InviteInfo
    {
        public long Roleid { get; set; }
        public string Name { get; set; }
        public string Desc { get; set; }
        public int time { get; set; }
        public InviteType InvType { get; set; }
        public int Level { get; set; }
        public int Profession { get; set; }
    }

    public class Message
    {
        public string text;
        public MessageType type;
        public MessageDelegate callback;
        public object info;
        public float waitTime;
    }

    public const float MESSAGE_TIMEOUT = 60.0f;
    public const int MAX_MESSAGE = 30;

    List<Message> mMessages = new List<Message>();

    public List<Message> GetMessages()
    {
        return mMessages;
    }

    public void AddMessage(string text, MessageType type, MessageDelegate callback, object info)
    {
        // a newer invitation of the same kind from the same player replaces the older one
        InviteInfo invite = info as InviteInfo;
        if (invite != null)
        {
            mMessages.RemoveAll(delegate(Message m)
            {
                InviteInfo other = m.info as InviteInfo;
                return other != null && other.Roleid == invite.Roleid && other.InvType == invite.InvType;
            });
        }
        Message msg = new Message();
        msg.text = text;
        msg.type = type;
        msg.callback = callback;
        msg.info = info;
        mMessages.Add(msg);
        if (mMessages.Count > MAX_MESSAGE)
        {
            Answer(mMessages[0], false);
        }
        RefreshDialogs();
        // an invitation pops up for its answer
        if (type == MessageType.Invite)
        {
            UEGlobal.GetUIMan().OpenDialog<DlgInviteMessage>(false);
        }
    }

    // The host answers a message: it leaves the centre and its callback runs.
    public void Answer(Message msg, bool accept)
    {
        if (!mMessages.Remove(msg))
        {
            return;
        }
        if (msg.callback != null)
        {
            msg.callback(accept, msg.info);
        }
        RefreshDialogs();
    }

    void RefreshDialogs()
    {
        DlgMessageCenter dlg = UEGlobal.GetUIMan().GetDialog<DlgMessageCenter>();
        if (dlg != null && dlg.IsShow())
        {
            dlg.Refresh();
        }
    }

    public void Tick(float delTime)
    {
        for (int i = mMessages.Count - 1; i >= 0; i--)
        {
            if (i >= mMessages.Count)
            {
                continue;
            }
            Message msg = mMessages[i];
            msg.waitTime += delTime / 1000.0f;     // UEHostUser.Tick's milliseconds
            if (msg.type == MessageType.Invite && msg.waitTime >= MESSAGE_TIMEOUT)
            {
                Answer(msg, false);
            }
        }
    }
}
