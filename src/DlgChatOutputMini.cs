/*
 * Keeps a HUD label of the newest SHOWN_LINES lines that pass CanShowInChatMini, oldest first. The
 * OnMsgAdded handler is added in OnInit and removed in OnDestroy. Only a new line that passes the
 * test redraws the label, and only while it is shown. OnShow redraws the label so it catches up on
 * lines that arrived while it was hidden.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The small chat output on the HUD: the last lines that may show there (ChatMsg.CanShowInChatMini);
/// a tap opens the chat window.
/// </summary>
public class DlgChatOutputMini : DlgChild
{
    public const int SHOWN_LINES = 3;

    public UILabel OutputLabel;
    public DlgButton OpenBtn;

    public override void OnInit()
    {
        base.OnInit();
        if (OpenBtn != null)
        {
            OpenBtn.SetOnClickCallback(OnOpenClick);
        }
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
        // A line that fails the test cannot change the shown lines, so no redraw is needed.
        if (msg != null && msg.CanShowInChatMini() && IsShow())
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
        List<ChatMsg> all = chatMan.GetAllMsgs();
        List<ChatMsg> shown = new List<ChatMsg>();
        // The walk goes from the newest line back, inserting at the front to keep the oldest
        // first, and stops after three. For example, with 10 lines where 9, 7 and 6 pass, it adds
        // 9, skips 8, then adds 7 and 6, giving 6, 7, 9.
        for (int i = all.Count - 1; i >= 0 && shown.Count < SHOWN_LINES; i--)
        {
            if (all[i].CanShowInChatMini())
            {
                shown.Insert(0, all[i]);
            }
        }
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < shown.Count; i++)
        {
            string name = shown[i].GetShowPlayerName(true, true);
            sb.Append(UEChatMan.GetChannelMsgWithColor(shown[i].channel, UEChatMan.GetChannelName(shown[i].channel)));
            if (!string.IsNullOrEmpty(name))
            {
                sb.Append(name).Append(":");
            }
            sb.Append(UEEmotionItem.ReplaceEmotionMark(shown[i].msg)).Append('\n');
        }
        OutputLabel.text = sb.ToString();
    }

    void OnOpenClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgChatMain>(false);
    }
}
