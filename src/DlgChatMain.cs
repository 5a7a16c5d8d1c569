/*
 * Shows one tab per USER_CHANNEL_TYPE, draws the last SHOWN_LINES lines of the chosen channel, and
 * sends typed text on the matching network channel. mChannel is the state every part reads:
 * OnSelectChannel sets it, GetShownMsgs picks lines by it, and GetSendChannel maps it for sending.
 * The friends tab opens DlgChatFriend or DlgChatMail as a sub dialog held in mSubDlg, which is
 * closed when another tab is chosen. The chat man's OnMsgAdded event is subscribed in OnPostInit
 * and removed in OnDestroy; while the window is shown, each new line redraws the output, the voice
 * item and the link button.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The chat window: a tab per user channel (friends, all, league, team, system, cross), the
/// channel's lines, and the input that sends on the channel. The friends tab holds the friend
/// conversations (DlgChatFriend) and the mail list (DlgChatMail).
/// </summary>
public class DlgChatMain : DlgPanel
{
    public const int SHOWN_LINES = 30;

    public DlgTabView ChannelTab;
    public UILabel OutputLabel;
    public UIInput Input;
    public DlgButton SendBtn;
    public DlgButton MailBtn;
    public DlgVoiceItem VoiceItem;      // the channel's latest voice line; a tap plays it
    public DlgButton LinkBtn;           // the channel's latest link (a league member's call for sacrifice help ...); a tap follows it
    public DlgButton EmotionBtn;        // the emotions to put into the input (DlgChatEmotion)

    /// <summary>
    /// The tab selected once init is done.
    /// </summary>
    private USER_CHANNEL_TYPE mChannel = USER_CHANNEL_TYPE.COMPLEX;
    /// <summary>
    /// The one sub dialog opened by OpenSub. It is null while a non-friend tab is shown.
    /// </summary>
    private DlgPanel mSubDlg = null;

    // Opens the chat on the conversation with the player.
    public static void ChatWithFriend(long roleid)
    {
        UEChatMan chatMan = UEGlobal.GetChatMan();
        // When CanOperateFriend(true) is false, nothing opens and the chosen friend is left
        // unchanged.
        if (chatMan == null || !chatMan.CanOperateFriend(true))
        {
            return;
        }
        // The id is set before the dialog opens, so DlgChatFriend draws this conversation when it
        // shows.
        chatMan.ChattingFriendID = roleid;
        DlgChatMain dlg = UEGlobal.GetUIMan().OpenDialog<DlgChatMain>(false);
        if (dlg != null)
        {
            dlg.SelectFriendTab(true);
        }
    }

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (SendBtn != null)
        {
            SendBtn.SetOnClickCallback(OnSendClick);
        }
        if (MailBtn != null)
        {
            MailBtn.SetOnClickCallback(ShowMailList);
        }
        if (VoiceItem != null)
        {
            VoiceItem.SetOnClickCallback(OnVoiceClick);
        }
        if (LinkBtn != null)
        {
            LinkBtn.SetOnClickCallback(OnLinkClick);
        }
        if (EmotionBtn != null)
        {
            EmotionBtn.SetOnClickCallback(OnEmotionClick);
        }
        if (ChannelTab != null)
        {
            // There is one tab for each enum value below NUM, in enum order, so a tab index equals
            // the channel value. Each name key is built from the member name, for example
            // CHAT_USER_CHANNEL_TEAM.
            string[] names = new string[(int)USER_CHANNEL_TYPE.NUM];
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = UEGlobal.GetString("CHAT_USER_CHANNEL_" + (USER_CHANNEL_TYPE)i);
            }
            ChannelTab.Init(names, OnSelectChannel);
            ChannelTab.UpdateView((int)mChannel);
        }
        UEChatMan chatMan = UEGlobal.GetChatMan();
        if (chatMan != null)
        {
            chatMan.SetInput(Input);
            // The matching removal happens in OnDestroy, so the chat man holds no handler for a
            // destroyed window.
            chatMan.OnMsgAdded += OnMsgAdded;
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

    public void SelectUserChannel(USER_CHANNEL_TYPE channel)
    {
        // The window is inited first, so the tabs exist even when this is called right after
        // OpenDialog, as ChatWithFriend does.
        if (!mIsInited)
        {
            Init();
        }
        mChannel = channel;
        if (ChannelTab != null)
        {
            ChannelTab.SelectCell((int)channel, true);
        }
    }

    // The friends tab; showChat opens the conversation the chat man holds.
    public void SelectFriendTab(bool showChat)
    {
        SelectUserChannel(USER_CHANNEL_TYPE.FRIEND);
        if (showChat)
        {
            OpenSub<DlgChatFriend>();
        }
    }

    public void ShowMailList()
    {
        SelectUserChannel(USER_CHANNEL_TYPE.FRIEND);
        OpenSub<DlgChatMail>();
    }

    void OnEmotionClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgChatEmotion>(false);
    }

    void OpenSub<T>() where T : DlgPanel
    {
        // Only a sub dialog of another type is closed. A sub dialog of the same type is opened
        // again, and mSubDlg takes whatever OpenDialog returns.
        if (mSubDlg != null && !(mSubDlg is T))
        {
            mSubDlg.Close();
        }
        mSubDlg = UEGlobal.GetUIMan().OpenDialog<T>(false);
    }

    void OnSelectChannel(DlgGridCell cell, int index)
    {
        mChannel = (USER_CHANNEL_TYPE)index;
        if (mChannel == USER_CHANNEL_TYPE.FRIEND)
        {
            OpenSub<DlgChatFriend>();
        }
        else
        {
            if (mSubDlg != null)
            {
                mSubDlg.Close();
                mSubDlg = null;
            }
            // the friends' conversation took the input; a channel sends from this one again
            if (UEGlobal.GetChatMan() != null)
            {
                // On every non-friend tab, sending reads this window's Input again.
                UEGlobal.GetChatMan().SetInput(Input);
            }
        }
        RefreshOutput();
    }

    // The channel a user channel sends on; none for friends and system.
    static bool GetSendChannel(USER_CHANNEL_TYPE type, out UENetDef.ChatChannel channel)
    {
        // The out value must be assigned even on the false path; callers use it only when the
        // method returns true.
        channel = UENetDef.ChatChannel.WORLD;
        switch (type)
        {
            case USER_CHANNEL_TYPE.COMPLEX: channel = UENetDef.ChatChannel.WORLD; return true;
            case USER_CHANNEL_TYPE.LEAGUE: channel = UENetDef.ChatChannel.LEAGUE; return true;
            case USER_CHANNEL_TYPE.TEAM: channel = UENetDef.ChatChannel.TEAM; return true;
            case USER_CHANNEL_TYPE.CROSS: channel = UENetDef.ChatChannel.CROSS; return true;
        }
        // FRIEND and SYSTEM end up here, so OnSendClick sends nothing on those tabs.
        return false;
    }

    List<ChatMsg> GetShownMsgs()
    {
        UEChatMan chatMan = UEGlobal.GetChatMan();
        if (chatMan == null)
        {
            return null;
        }
        switch (mChannel)
        {
            case USER_CHANNEL_TYPE.COMPLEX: return chatMan.GetAllMsgs();
            case USER_CHANNEL_TYPE.LEAGUE: return chatMan.GetChannelMsgs(UENetDef.ChatChannel.LEAGUE);
            case USER_CHANNEL_TYPE.TEAM: return chatMan.GetChannelMsgs(UENetDef.ChatChannel.TEAM);
            case USER_CHANNEL_TYPE.SYSTEM: return chatMan.GetChannelMsgs(UENetDef.ChatChannel.SYSTEM);
            case USER_CHANNEL_TYPE.CROSS: return chatMan.GetChannelMsgs(UENetDef.ChatChannel.CROSS);
        }
        // The FRIEND tab gets null, which leaves the output empty.
        return null;
    }

    // "[channel]name: text" for the last lines of the channel.
    void RefreshOutput()
    {
        if (OutputLabel == null)
        {
            return;
        }
        List<ChatMsg> msgs = GetShownMsgs();
        StringBuilder sb = new StringBuilder();
        // The loop starts at max(0, Count - SHOWN_LINES); a null list makes it run zero times.
        for (int i = msgs != null ? Mathf.Max(0, msgs.Count - SHOWN_LINES) : 0; msgs != null && i < msgs.Count; i++)
        {
            string name = msgs[i].GetShowPlayerName(true, true);
            sb.Append(UEChatMan.GetChannelMsgWithColor(msgs[i].channel, UEChatMan.GetChannelName(msgs[i].channel)));
            // A line with no shown name gets the coloured channel tag followed straight by its
            // text.
            if (!string.IsNullOrEmpty(name))
            {
                sb.Append(name).Append(":");
            }
            sb.Append(UEEmotionItem.ReplaceEmotionMark(msgs[i].msg)).Append('\n');
        }
        OutputLabel.text = sb.ToString();
        RefreshVoice(msgs);
        mLink = null;
        // The walk goes from the newest line back and stops at the first non-voice line that
        // carries a URL. Older links are ignored.
        for (int i = msgs != null ? msgs.Count - 1 : -1; i >= 0 && mLink == null; i--)
        {
            if (msgs[i].voiceItem == null && UEEditItemBase.GetUrl(msgs[i].msg) != null)
            {
                mLink = UEEditItemBase.Unserialize(msgs[i].msg);
            }
        }
        if (LinkBtn != null)
        {
            LinkBtn.Show(mLink != null);
        }
    }

    /// <summary>
    /// The link of the newest linked line drawn; null hides LinkBtn.
    /// </summary>
    UEEditItemBase mLink = null;

    void OnLinkClick()
    {
        if (mLink != null)
        {
            mLink.DoLink();
        }
    }

    /// <summary>
    /// The newest voice line of the shown channel; OnVoiceClick plays it.
    /// </summary>
    ChatMsg mVoiceMsg = null;

    void RefreshVoice(List<ChatMsg> msgs)
    {
        mVoiceMsg = null;
        // The walk stops at the first voice line found from the end. When none is found, VoiceItem
        // is hidden and left as it was.
        for (int i = msgs != null ? msgs.Count - 1 : -1; i >= 0 && mVoiceMsg == null; i--)
        {
            if (msgs[i].voiceItem != null)
            {
                mVoiceMsg = msgs[i];
            }
        }
        if (VoiceItem != null)
        {
            VoiceItem.Show(mVoiceMsg != null);
            if (mVoiceMsg != null)
            {
                VoiceItem.Init(mVoiceMsg.voiceItem);
            }
        }
    }

    void OnVoiceClick()
    {
        if (mVoiceMsg != null)
        {
            mVoiceMsg.voiceItem.HandleClickVoiceItem();
        }
    }

    void OnMsgAdded(ChatMsg msg)
    {
        // Every new line triggers a full redraw, whatever its channel. A hidden window skips the
        // redraw.
        if (IsShow())
        {
            RefreshOutput();
        }
    }

    void OnSendClick()
    {
        UEChatMan chatMan = UEGlobal.GetChatMan();
        UENetDef.ChatChannel channel;
        // Sending needs a mapped channel, so the friends and system tabs send nothing from here.
        if (chatMan == null || Input == null || !GetSendChannel(mChannel, out channel))
        {
            return;
        }
        string text = null;
        string content = chatMan.EditInput.GetLinkText(ref text);
        chatMan.SendMsg(content, channel, -1, -1);
    }
}
