/*
 * Lists friends and temporary friends with recent conversations moved to the front, shows the
 * lines of the chosen friend, and sends typed text to that friend. The chosen friend is held in
 * the chat man's ChattingFriendID, which DlgChatMain.ChatWithFriend may set before this panel
 * opens. OnShow points the chat man at this panel's input and redraws both the list and the lines.
 * Selecting a friend sets the id, requests that friend's saved lines and has the chat man rebuild
 * the conversation. OnHide resets the id to 0, so no conversation stays chosen once the panel is
 * gone.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Friend conversations: the friends (and strangers who wrote), latest conversations first, the
/// lines with the one chosen, and the input that sends to them. Opening a conversation fetches its
/// saved lines (UEC2SDlv.GetNewMessage) and clears its unread count. The block list and the foes
/// (who killed the host, GetEnemyInfo) open from here and lead back here; AddBlackBtn blocks the
/// friend chosen.
/// </summary>
public class DlgChatFriend : DlgPanel
{
    public DlgGridView FriendView;
    public UILabel ContentLabel;
    public UIInput Input;
    public DlgButton SendBtn;
    public DlgButton BlackBtn;
    public DlgButton AddBlackBtn;
    public DlgButton FoeBtn;

    /// <summary>
    /// The rows of FriendView in display order. Grid indexes map straight into this list, so it
    /// must be rebuilt before the grid is inited again.
    /// </summary>
    private List<UEFriendMan.FRIEND> mFriends = new List<UEFriendMan.FRIEND>();

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (SendBtn != null)
        {
            SendBtn.SetOnClickCallback(OnSendClick);
        }
        if (BlackBtn != null)
        {
            BlackBtn.SetOnClickCallback(OnBlackClick);
        }
        if (FoeBtn != null)
        {
            FoeBtn.SetOnClickCallback(OnFoeClick);
        }
        if (AddBlackBtn != null)
        {
            AddBlackBtn.SetOnClickCallback(OnAddBlackClick);
        }
    }

    // the friend chosen goes on the black list
    void OnAddBlackClick()
    {
        UEChatMan chatMan = UEGlobal.GetChatMan();
        // An id of 0 means no conversation is chosen; OnHide puts it back to 0.
        if (chatMan == null || chatMan.ChattingFriendID == 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("FIREND_CHOOSE_ONE_FIRST"), DlgTipMan.MessageType.ERROR, false);
            return;
        }
        UEC2SDlv.AddToBlackList(chatMan.ChattingFriendID);
    }

    void OnBlackClick()
    {
        DlgChatBlack dlg = UEGlobal.GetUIMan().OpenDialog<DlgChatBlack>(false);
        if (dlg != null)
        {
            dlg.UpdateView();
        }
        // The block list replaces this panel rather than opening on top of it.
        Close();
    }

    // the foes as the server keeps them; the list fills when they arrive
    void OnFoeClick()
    {
        DlgChatFoe dlg = UEGlobal.GetUIMan().OpenDialog<DlgChatFoe>(false);
        if (dlg != null)
        {
            dlg.UpdateView();
        }
        // The foe dialog is opened and drawn before the request goes out, so it first shows
        // whatever foes the client already holds. The request carries the host's own id.
        UEC2SDlv.GetEnemyInfo(UEGlobal.GetHostPlayerID());
        Close();
    }

    public override void OnShow()
    {
        base.OnShow();
        if (UEGlobal.GetChatMan() != null)
        {
            // The chat man's edit input now reads this panel's Input, which is where OnSendClick
            // takes its text from. DlgChatMain takes the input back when a non-friend tab is
            // chosen.
            UEGlobal.GetChatMan().SetInput(Input);
        }
        RefreshFriends();
        RefreshContent();
    }

    public override void OnHide()
    {
        base.OnHide();
        if (UEGlobal.GetChatMan() != null)
        {
            UEGlobal.GetChatMan().ChattingFriendID = 0;
        }
    }

    public void RefreshFriends()
    {
        // The list is rebuilt from nothing on every call, so friends who were removed disappear
        // and stale rows do not pile up.
        mFriends.Clear();
        UEFriendMan friendMan = UEGlobal.GetFriendMan();
        if (friendMan != null)
        {
            mFriends.AddRange(friendMan.GetFriends());
            mFriends.AddRange(friendMan.GetTempFriends());
            // the latest conversations first, then the rest as listed
            List<UEFriendMan.FRIEND> recent = new List<UEFriendMan.FRIEND>();
            // The walk runs backwards so that RemoveAt(i) shifts only entries that were already
            // visited. Entries with no recent index stay in mFriends in their original order.
            for (int i = mFriends.Count - 1; i >= 0; i--)
            {
                if (friendMan.GetRecentlyChatIndex(mFriends[i].id) >= 0)
                {
                    recent.Add(mFriends[i]);
                    mFriends.RemoveAt(i);
                }
            }
            // Ascending recent index puts index 0 first. For example, friends with indexes 2 and 0
            // end up ordered 0, then 2.
            recent.Sort(delegate(UEFriendMan.FRIEND a, UEFriendMan.FRIEND b) { return friendMan.GetRecentlyChatIndex(a.id).CompareTo(friendMan.GetRecentlyChatIndex(b.id)); });
            mFriends.InsertRange(0, recent);
        }
        if (FriendView != null)
        {
            FriendView.Init(mFriends.Count, OnCreateFriend, OnSelectFriend);
            // An index of -1 draws the grid with no cell selected.
            FriendView.UpdateView(-1);
        }
    }

    void OnCreateFriend(DlgGridCell cell, int index)
    {
        UILabel label = cell.GetComponentInChildren<UILabel>();
        // The index guard keeps a grid that has more cells than friends from reading past the
        // list.
        if (label != null && index < mFriends.Count)
        {
            label.text = mFriends[index].name;
            // Offline friends are drawn gray.
            label.SetGray(!mFriends[index].online);
        }
    }

    void OnSelectFriend(DlgGridCell cell, int index)
    {
        UEChatMan chatMan = UEGlobal.GetChatMan();
        if (chatMan == null || index >= mFriends.Count)
        {
            return;
        }
        long roleid = mFriends[index].id;
        // The id is set before the fetch and the rebuild, so both of them, and any later send or
        // redraw, use this friend.
        chatMan.ChattingFriendID = roleid;
        UEC2SDlv.GetNewMessage(roleid);
        chatMan.RebuildFriendChatContent(roleid);
    }

    // The lines with the friend being talked to.
    public void RefreshContent()
    {
        UEChatMan chatMan = UEGlobal.GetChatMan();
        if (ContentLabel == null || chatMan == null)
        {
            return;
        }
        StringBuilder sb = new StringBuilder();
        long roleid = chatMan.ChattingFriendID;
        // With no friend chosen, the label is set to an empty string.
        if (roleid != 0)
        {
            List<ChatMsg> msgs = chatMan.GetFriendMsgs(roleid);
            for (int i = 0; i < msgs.Count; i++)
            {
                // The host's own lines use the CHAT_SELF string instead of a name. Emotion marks
                // in the text are replaced before the line is shown.
                sb.Append(msgs[i].isFromSelf ? UEGlobal.GetString("CHAT_SELF") : msgs[i].playerName).Append(":").Append(UEEmotionItem.ReplaceEmotionMark(msgs[i].msg)).Append('\n');
            }
        }
        ContentLabel.text = sb.ToString();
    }

    void OnSendClick()
    {
        UEChatMan chatMan = UEGlobal.GetChatMan();
        if (chatMan == null || chatMan.ChattingFriendID == 0)
        {
            return;
        }
        string text = null;
        // Only the returned content is sent; the text passed by ref is not used afterwards.
        string content = chatMan.EditInput.GetLinkText(ref text);
        // The lines are redrawn only when SendPrivateMsg reports success.
        if (chatMan.SendPrivateMsg(content, chatMan.ChattingFriendID, -1, -1))
        {
            RefreshContent();
        }
    }
}
