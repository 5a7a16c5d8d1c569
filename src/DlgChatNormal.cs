/*
 * Draws the last SHOWN_LINES lines of the chat man's full list. It redraws on each showing and on
 * each OnMsgAdded while shown. The handler is added in OnPostInit and removed in OnDestroy, so a
 * destroyed view is not called.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The plain chat view: every public line (all channels) in arrival order, kept current.
/// </summary>
public class DlgChatNormal : DlgPanel
{
    public const int SHOWN_LINES = 30;

    public UILabel OutputLabel;

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (UEGlobal.GetChatMan() != null)
        {
            UEGlobal.GetChatMan().OnMsgAdded += OnMsgAdded;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (UEGlobal.GetChatMan() != null)
        {
            UEGlobal.GetChatMan().OnMsgAdded -= OnMsgAdded;
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        Refresh();
    }

    void OnMsgAdded(ChatMsg msg)
    {
        if (IsShow())
        {
            Refresh();
        }
    }

    void Refresh()
    {
        UEChatMan chatMan = UEGlobal.GetChatMan();
        if (OutputLabel == null || chatMan == null)
        {
            return;
        }
        List<ChatMsg> msgs = chatMan.GetAllMsgs();
        StringBuilder sb = new StringBuilder();
        // With 10 lines held, all of them are drawn, starting from index 0. With 50 lines, drawing
        // starts at index 20.
        for (int i = Mathf.Max(0, msgs.Count - SHOWN_LINES); i < msgs.Count; i++)
        {
            string name = msgs[i].GetShowPlayerName(true, true);
            sb.Append(UEChatMan.GetChannelMsgWithColor(msgs[i].channel, UEChatMan.GetChannelName(msgs[i].channel)));
            if (!string.IsNullOrEmpty(name))
            {
                sb.Append(name).Append(":");
            }
            // Unlike the other chat views, the text is appended as it is, without replacing
            // emotion marks.
            sb.Append(msgs[i].msg).Append('\n');
        }
        OutputLabel.text = sb.ToString();
    }
}
