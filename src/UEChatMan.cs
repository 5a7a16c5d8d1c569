/*
 * Each public channel keeps its own capped list, and mAllMsgs keeps one capped list across
 * channels; both are fed by AddMsg, which numbers every line and raises OnMsgAdded. Friend
 * conversations are lists keyed by role id, and AddFriendChatMessage fills them with both incoming
 * and sent lines. Unread tracking is kept apart in two maps, counts for friends and raw strings
 * for strangers, and ResetNewMsgs clears both for a role. Sending checks the content and the
 * per-channel cooldown, builds the network packet and starts the cooldown that Tick counts down.
 * Links for the input box go through one shared UEEditInput and are capped per line.
 */
using System.Collections.Generic;
using UnityEngine;
using GNET;
using GNET.Common;

/// <summary>
/// The chat: lines of each public channel and of each friend conversation, the unread counts of
/// friends and of strangers, the links (items, coordinates, emotions) put into the chat input,
/// and sending with a cooldown per channel. Chat dialogs read the lines from here.
/// </summary>
public class UEChatMan
{
    public const int MAX_CHANNEL_MSG = 50;      // lines kept per channel
    public const int MAX_FRIEND_MSG = 50;       // lines kept per conversation
    public const int MAX_LINK_COUNT = 5;        // links in one line
    /// <summary>
    /// Cap on the input text plus an emotion's name; only AddEmotionInfo checks it.
    /// </summary>
    public const int MAX_MSG_LENGTH = 100;

    // Emotion add results of AddEmotionInfo.
    public const int EMOTION_OK = 0;
    public const int EMOTION_NO_INPUT = 1;
    public const int EMOTION_TOO_LONG = 2;
    public const int EMOTION_TOO_MANY = 3;

    // Colour sign string keys, by channel number.
    public static string[] msChannelColorSign = new string[]
    {
        "CHAT_COLOR_LOCAL", "CHAT_COLOR_WORLD", "CHAT_COLOR_TEAM", "CHAT_COLOR_LEAGUE",
        "CHAT_COLOR_SYSTEM", "CHAT_COLOR_FIGHT", "CHAT_COLOR_CROSS",
    };

    // Seconds between two lines on a channel.
    static readonly float[] CHANNEL_CD = new float[] { 2, 10, 1, 1, 0, 0, 10 };

    /// <summary>
    /// GetChannelMsgs creates a channel's list lazily, and only Init removes it.
    /// </summary>
    Dictionary<UENetDef.ChatChannel, List<ChatMsg>> mChannelMsgs = new Dictionary<UENetDef.ChatChannel, List<ChatMsg>>();
    /// <summary>
    /// Holds the same ChatMsg objects as the channel lists but is capped on its own: after 50 world
    /// lines and then one local line, this list drops the oldest world line while the world list
    /// still holds all 50.
    /// </summary>
    List<ChatMsg> mAllMsgs = new List<ChatMsg>();
    /// <summary>
    /// Keyed by role id; ClearFriendMsg and Init remove entries.
    /// </summary>
    Dictionary<long, List<ChatMsg>> mFriendMsgs = new Dictionary<long, List<ChatMsg>>();
    Dictionary<long, int> mSavedFriendNewMsg = new Dictionary<long, int>();          // friends: unread lines
    Dictionary<long, List<string>> mTempNewMsg = new Dictionary<long, List<string>>();  // strangers: unread lines
    /// <summary>
    /// Seconds left per channel; a channel that is missing counts as 0, free to send.
    /// </summary>
    Dictionary<UENetDef.ChatChannel, float> mChannelCD = new Dictionary<UENetDef.ChatChannel, float>();
    /// <summary>
    /// Starts with no input widget; SetInput attaches one.
    /// </summary>
    UEEditInput mEditInput = new UEEditInput(null);
    long mChattingFriendID = 0;
    /// <summary>
    /// Last number handed out. It is incremented before use, so the first line gets 1, and public
    /// and friend lines share one sequence.
    /// </summary>
    int mMsgIndex = 0;

    public delegate void DelegateMsgAdded(ChatMsg msg);
    public event DelegateMsgAdded OnMsgAdded;           // a public line arrived
    public event DelegateMsgAdded OnFriendMsgAdded;     // a friend line arrived

    public UEEditInput EditInput
    {
        get { return mEditInput; }
    }

    // The friend whose conversation is open; 0 when none.
    public long ChattingFriendID
    {
        get { return mChattingFriendID; }
        set { mChattingFriendID = value; }
    }

    /// <summary>
    /// mMsgIndex and the edit input are not reset here, so line numbers keep rising across Init
    /// calls.
    /// </summary>
    public bool Init()
    {
        mChannelMsgs.Clear();
        mAllMsgs.Clear();
        mFriendMsgs.Clear();
        mSavedFriendNewMsg.Clear();
        mTempNewMsg.Clear();
        mChannelCD.Clear();
        mChattingFriendID = 0;
        return true;
    }

    public void Release()
    {
        // Besides clearing, it detaches the input widget and drops every subscriber, so listeners
        // must subscribe again after the next Init.
        Init();
        mEditInput.SetInput(null);
        OnMsgAdded = null;
        OnFriendMsgAdded = null;
    }

    public void Tick(float delTime)
    {
        // The keys are copied first so the loop can assign through the indexer without enumerating
        // the dictionary it changes.
        List<UENetDef.ChatChannel> keys = new List<UENetDef.ChatChannel>(mChannelCD.Keys);
        for (int i = 0; i < keys.Count; i++)
        {
            // For example, 10 s left and a 500 ms tick give 9.5; values clamp at 0.
            mChannelCD[keys[i]] = Mathf.Max(0, mChannelCD[keys[i]] - delTime / 1000.0f);     // UEHostUser.Tick's milliseconds
        }
    }

    #region lines
    /// <summary>
    /// Static entry for incoming public lines; it does nothing when there is no chat manager.
    /// </summary>
    public static void AddChatMessage(string msg, UENetDef.ChatChannel channel, long idPlayer, string playerName,
        byte flag, byte caste, UEIvtrItem item, long time, int vip)
    {
        UEChatMan chatMan = UEGlobal.GetChatMan();
        if (chatMan == null)
        {
            return;
        }
        ChatMsg chatMsg = new ChatMsg();
        chatMsg.msg = msg;
        chatMsg.channel = channel;
        chatMsg.playerID = idPlayer;
        chatMsg.playerName = playerName != null ? playerName : string.Empty;
        chatMsg.flag = flag;
        chatMsg.caste = (LEAGUE_CASTES)caste;
        chatMsg.item = item;
        // A negative time means the current time.
        chatMsg.time = time >= 0 ? time : UETimeUtil.GetTime();
        chatMsg.vip = vip;
        // Lines from the host are recognised only by comparing role ids.
        chatMsg.isFromSelf = idPlayer == UEGlobal.GetHostPlayerID();
        chatMsg.voiceItem = VoiceOf(chatMsg);
        chatMan.AddMsg(chatMsg);
    }

    // A line carrying a voice link gets its clip, not yet fetched.
    static VoiceItem VoiceOf(ChatMsg chatMsg)
    {
        // A substring test skips parsing for lines without a url tag; a link that parses as
        // anything other than a voice link also yields null.
        if (chatMsg.msg == null || !chatMsg.msg.Contains("[url="))
        {
            return null;
        }
        UELinkVoice link = UEEditItemBase.Unserialize(chatMsg.msg) as UELinkVoice;
        if (link == null)
        {
            return null;
        }
        VoiceItem item = new VoiceItem(chatMsg);
        item.url = link.filePath;
        item.duration = link.duration;
        item.state = VoiceItem.VoiceState.NEW_MSG;
        return item;
    }

    public void AddMsg(ChatMsg chatMsg)
    {
        // Numbering comes before trimming, so numbers keep rising even as old lines drop.
        chatMsg.msgIndex = ++mMsgIndex;
        List<ChatMsg> lst = GetChannelMsgs(chatMsg.channel);
        lst.Add(chatMsg);
        // Exactly one line was added, so at most one is removed: the 51st line on a channel drops
        // the oldest, leaving 50.
        if (lst.Count > MAX_CHANNEL_MSG)
        {
            lst.RemoveAt(0);
        }
        mAllMsgs.Add(chatMsg);
        if (mAllMsgs.Count > MAX_CHANNEL_MSG)
        {
            mAllMsgs.RemoveAt(0);
        }
        // Cross-server lines are also handed to the cross chat dialog when it exists.
        if (chatMsg.channel == UENetDef.ChatChannel.CROSS)
        {
            DlgChatCross cross = UEGlobal.GetUIMan().GetDialog<DlgChatCross>();
            if (cross != null)
            {
                cross.AddRunMessage(chatMsg);
            }
        }
        // a team line with a rally point shows it on the leader's cell of the team window
        string url = UEEditItemBase.GetUrl(chatMsg.msg);
        if (chatMsg.channel == UENetDef.ChatChannel.TEAM && url != null && UEEditItemBase.UnserializeItemType(url) == UEEditItemType.TeamCoord)
        {
            DlgTeamMate team = UEGlobal.GetUIMan().GetDialog<DlgTeamMate>();
            if (team != null)
            {
                team.ReceiveGatherInfo(chatMsg);
            }
        }
        // Listeners run after the lists and dialogs are updated, so they find the new line already
        // in place.
        if (OnMsgAdded != null)
        {
            OnMsgAdded(chatMsg);
        }
    }

    /// <summary>
    /// Never returns null; an unseen channel gets an empty list that is stored in the map, so
    /// callers may append to it.
    /// </summary>
    public List<ChatMsg> GetChannelMsgs(UENetDef.ChatChannel channel)
    {
        List<ChatMsg> lst;
        if (!mChannelMsgs.TryGetValue(channel, out lst))
        {
            lst = new List<ChatMsg>();
            mChannelMsgs[channel] = lst;
        }
        return lst;
    }

    // All public lines in arrival order (the HUD's chat output).
    public List<ChatMsg> GetAllMsgs()
    {
        return mAllMsgs;
    }

    /// <summary>
    /// Friend lines are tagged LOCAL only to fill the field. They go to the conversation list and
    /// never to the channel lists, mAllMsgs or OnMsgAdded.
    /// </summary>
    public static ChatMsg AddFriendChatMessage(string msg, MsgOrientation dir, long idPlayer, bool isLastSavedMsg,
        byte emotion, UEIvtrItem item, long time, int vip)
    {
        UEChatMan chatMan = UEGlobal.GetChatMan();
        if (chatMan == null)
        {
            return null;
        }
        ChatMsg chatMsg = new ChatMsg();
        chatMsg.msg = msg;
        chatMsg.channel = UENetDef.ChatChannel.LOCAL;
        chatMsg.playerID = idPlayer;
        chatMsg.isFromSelf = dir == MsgOrientation.OUT;
        // Only incoming lines with isLastSavedMsg false are flagged as new.
        chatMsg.isNewMsg = !isLastSavedMsg && dir == MsgOrientation.IN;
        chatMsg.item = item;
        chatMsg.time = time >= 0 ? time : UETimeUtil.GetTime();
        chatMsg.vip = vip;
        chatMsg.playerName = UEGlobal.GetPlayerName(idPlayer, false);
        if (chatMsg.playerName == null)
        {
            chatMsg.playerName = string.Empty;
        }
        List<ChatMsg> lst = chatMan.GetFriendMsgs(idPlayer);
        // Uses the manager's shared counter, so friend and public lines are numbered in one
        // sequence.
        chatMsg.msgIndex = ++chatMan.mMsgIndex;
        lst.Add(chatMsg);
        if (lst.Count > MAX_FRIEND_MSG)
        {
            lst.RemoveAt(0);
        }
        if (chatMan.OnFriendMsgAdded != null)
        {
            chatMan.OnFriendMsgAdded(chatMsg);
        }
        // Returns the stored line; it is null only when there is no chat manager.
        return chatMsg;
    }

    public List<ChatMsg> GetFriendMsgs(long roleid)
    {
        List<ChatMsg> lst;
        if (!mFriendMsgs.TryGetValue(roleid, out lst))
        {
            lst = new List<ChatMsg>();
            mFriendMsgs[roleid] = lst;
        }
        return lst;
    }

    // The saved conversation is fetched again: the lines held so far go.
    public void ClearFriendMsg(long roleid)
    {
        // The next GetFriendMsgs for this role starts a new empty list.
        mFriendMsgs.Remove(roleid);
    }

    // The conversation's lines changed: they are read, and an open conversation redraws.
    public void RebuildFriendChatContent(long roleid)
    {
        // The unread counts are cleared first; the dialog redraws only when it is shown and open
        // on this same friend.
        ResetNewMsgs(roleid);
        DlgChatFriend dlg = UEGlobal.GetUIMan().GetDialog<DlgChatFriend>();
        if (dlg != null && dlg.IsShow() && mChattingFriendID == roleid)
        {
            dlg.RefreshContent();
        }
    }

    public bool IsChattingWithFriend(long roleid)
    {
        // Role id 0 never matches, since 0 marks that no conversation is open.
        return roleid != 0 && mChattingFriendID == roleid;
    }

    // A private line of a conversation (not a public channel line).
    public bool IsFriendMsg(long roleid, ChatMsg msg)
    {
        List<ChatMsg> lst;
        // Unlike GetFriendMsgs, a role with no conversation gives false without creating a list.
        return mFriendMsgs.TryGetValue(roleid, out lst) && lst.Contains(msg);
    }
    #endregion

    #region unread
    public void AddSavedFriendNewMsg(long roleid)
    {
        int count;
        // TryGetValue leaves count at 0 for a new role, so the first call stores 1.
        mSavedFriendNewMsg.TryGetValue(roleid, out count);
        mSavedFriendNewMsg[roleid] = count + 1;
    }

    // A line from someone who isn't a friend, kept until the conversation opens.
    public void AddCachedNewMsg(long roleid, string msg)
    {
        List<string> lst;
        if (!mTempNewMsg.TryGetValue(roleid, out lst))
        {
            lst = new List<string>();
            mTempNewMsg[roleid] = lst;
        }
        // Strangers' lines are kept as bare strings, not as ChatMsg objects.
        lst.Add(msg);
    }

    public void ResetNewMsgs(long roleid)
    {
        // Clears the role from both unread maps, whichever one holds it.
        mSavedFriendNewMsg.Remove(roleid);
        mTempNewMsg.Remove(roleid);
    }

    /// <summary>
    /// Sum of unread counts over all friends.
    /// </summary>
    public int GetSavedFriendNewMsgNum()
    {
        int num = 0;
        foreach (int count in mSavedFriendNewMsg.Values)
        {
            num += count;
        }
        return num;
    }

    /// <summary>
    /// Sum of cached lines over all strangers.
    /// </summary>
    public int GetTempNewMsgNum()
    {
        int num = 0;
        foreach (List<string> lst in mTempNewMsg.Values)
        {
            num += lst.Count;
        }
        return num;
    }
    #endregion

    #region sending
    // Friends can't be reached from the cross server.
    public bool CanOperateFriend(bool showTip)
    {
        // On the central cross server, friend operations are refused.
        if (UEGlobal.IsServerCentral())
        {
            if (showTip)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("CROSS_SERVER_FRIEND_FORBID"), DlgTipMan.MessageType.ERROR);
            }
            return false;
        }
        return true;
    }

    // resetAll: all channels may speak again (after entering the world).
    public void BeginChatCD(bool resetAll)
    {
        // With false nothing happens; cooldowns start only in SendMsg.
        if (resetAll)
        {
            mChannelCD.Clear();
        }
    }

    public float GetChannelCD(UENetDef.ChatChannel channel)
    {
        float cd;
        return mChannelCD.TryGetValue(channel, out cd) ? cd : 0;
    }

    bool CheckSend(string content, UENetDef.ChatChannel channel)
    {
        // Whitespace-only content is rejected without a notice.
        if (string.IsNullOrEmpty(content) || content.Trim().Length == 0)
        {
            return false;
        }
        if (GetChannelCD(channel) > 0)
        {
            // The remaining time rounds up, so 1.2 s left shows 2.
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("CHAT_CD"), (int)System.Math.Ceiling(GetChannelCD(channel))), DlgTipMan.MessageType.ERROR);
            return false;
        }
        return true;
    }

    static Octets ItemData(int pack, int slot)
    {
        OctetsStream os = new OctetsStream();
        // A negative pack or slot leaves the stream empty, so the packet carries no item data.
        if (pack >= 0 && slot >= 0)
        {
            os.marshal(pack);
            os.marshal(slot);
        }
        return os;
    }

    // Sends a line on a public channel; pack and slot name a linked item, -1 for none.
    public bool SendMsg(string content, UENetDef.ChatChannel channel, int pack, int slot)
    {
        if (!CheckSend(content, channel))
        {
            return false;
        }
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return false;
        }
        PublicChat p = new PublicChat();
        p.channel = (byte)channel;
        p.roleid = UEGlobal.GetHostPlayerID();
        // The text is filtered for bad words before it is wrapped as UNICODE octets.
        p.msg = Octets.wrap(UEGlobal.FilterBadWords(content), "UNICODE");
        p.data = ItemData(pack, slot);
        session.SendNetData(p);
        int index = (int)channel;
        // The cooldown starts only after the packet is sent. The channel number indexes
        // CHANNEL_CD, so channel 1 gets 10 s, and a number outside the table gets 0.
        mChannelCD[channel] = index >= 0 && index < CHANNEL_CD.Length ? CHANNEL_CD[index] : 0;
        mEditInput.Clear();
        return true;
    }

    // Sends a line to one player and keeps it in the conversation.
    public bool SendPrivateMsg(string content, long roleid, int pack, int slot)
    {
        // Private lines have no cooldown or whitespace check, but are refused on the cross server.
        if (string.IsNullOrEmpty(content) || !CanOperateFriend(true))
        {
            return false;
        }
        // A blacklisted target is refused before anything is sent.
        if (UEGlobal.GetFriendMan() != null && UEGlobal.GetFriendMan().IsInBlackList(roleid))
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("CHAT_IN_BLACKLIST"), DlgTipMan.MessageType.ERROR);
            return false;
        }
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return false;
        }
        string msg = UEGlobal.FilterBadWords(content);
        PrivateChat p = new PrivateChat();
        p.src_roleid = UEGlobal.GetHostPlayerID();
        p.src_name = Octets.wrap(UEGlobal.GetHostPlayerName(), "UNICODE");
        p.dst_roleid = roleid;
        p.msg = Octets.wrap(msg, "UNICODE");
        p.data = ItemData(pack, slot);
        p.src_vip = (byte)UEGlobal.GetHostVipLevel();
        session.SendNetData(p);
        // The filtered text is stored locally, the same text that was sent; time -1 means now, and
        // OnFriendMsgAdded fires.
        AddFriendChatMessage(msg, MsgOrientation.OUT, roleid, false, 0, null, -1, UEGlobal.GetHostVipLevel());
        if (UEGlobal.GetFriendMan() != null)
        {
            UEGlobal.GetFriendMan().AddRecentlyChatFriend(roleid);
        }
        mEditInput.Clear();
        return true;
    }

    public static void RequestRankFlowerTopData()
    {
        // flower ranking, table 13 (the league-and-flower tab asks the same)
        UEC2SDlv.RequestRankList(UEGlobal.GetHostPlayerID(), 2000 + 13, 0);
    }
    #endregion

    #region input links
    public void SetInput(UIInput input)
    {
        mEditInput.SetInput(input);
    }

    bool CanAddLink()
    {
        // Counts links of every kind in the input.
        if (mEditInput.GetAllLinkItemCount() >= MAX_LINK_COUNT)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("CHAT_LINK_TOO_MANY"), DlgTipMan.MessageType.ERROR);
            return false;
        }
        return true;
    }

    public void AddIvtrItemInfo(UEIvtrItem item, int slot, IVTR_TYPE packType)
    {
        if (item == null || !CanAddLink())
        {
            return;
        }
        // The link is built from the pack type and slot, not from the item object; a null link
        // adds nothing.
        UELinkIvtrItem link = UELinkIvtrItem.CreateLinkItem(packType, slot);
        if (link != null)
        {
            mEditInput.AddItem(link);
        }
    }

    // The host's place as a link.
    public void AddPlayerCoord()
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        UEWorld world = UEGlobal.GetCurWorld();
        if (host == null || world == null || !CanAddLink())
        {
            return;
        }
        // the chat's input takes it, also before the chat was first opened
        UEGlobal.GetUIMan().OpenDialog<DlgChatMain>(false);
        // The line id is -1 when there is no server list manager.
        mEditInput.AddItem(UELinkCoordBase.CreateLinkItem(UEEditItemType.InputCoord, host.GetPos(), world.InstanceID, CurLine()));
    }

    // The host's place in a home instance as a link.
    public void AddHomeInstanceCoord()
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        UEWorld world = UEGlobal.GetCurWorld();
        if (host == null || world == null || !CanAddLink())
        {
            return;
        }
        // Unlike AddPlayerCoord, this opens no chat dialog first.
        mEditInput.AddItem(UELinkCoordBase.CreateLinkItem(UEEditItemType.HomeInputCoord, host.GetPos(), world.InstanceID, CurLine()));
    }

    static int CurLine()
    {
        return UEGlobal.GetServerListMan() != null ? UEGlobal.GetServerListMan().CurLineID : -1;
    }

    public bool AddEmotionInfo(string emotionName, out int error)
    {
        error = EMOTION_OK;
        if (string.IsNullOrEmpty(emotionName))
        {
            error = EMOTION_NO_INPUT;
            return false;
        }
        // Emotions have their own cap, apart from CanAddLink's count of all links.
        if (mEditInput.GetItemCount(UEEditItemType.Emotion) >= MAX_LINK_COUNT)
        {
            error = EMOTION_TOO_MANY;
            UEGlobal.ShowNotify(UEGlobal.GetString("CHAT_EMOTION_TOO_MANY"), DlgTipMan.MessageType.ERROR);
            return false;
        }
        UEEmotionItem item = UEEditItemBase.CreateItem(UEEditItemType.Emotion) as UEEmotionItem;
        item.Name = emotionName;
        string text = mEditInput.GetText();     // null for an empty input
        // For example, 95 characters of text and a 6-character name make 101, over the cap, so the
        // emotion is refused without a notice.
        if ((text != null ? text.Length : 0) + item.Name.Length > MAX_MSG_LENGTH)
        {
            error = EMOTION_TOO_LONG;
            return false;
        }
        mEditInput.AddItem(item);
        return true;
    }
    #endregion

    #region names and colours
    public static string GetChannelName(UENetDef.ChatChannel channel)
    {
        // The string key comes from the enum name, such as CHAT_CHANNEL_TEAM for TEAM.
        return UEGlobal.GetString("CHAT_CHANNEL_" + channel.ToString());
    }

    // "[colour]msg[-]" in the channel's colour.
    public static string GetChannelMsgWithColor(UENetDef.ChatChannel channel, string msg)
    {
        // A channel outside the colour table returns the text uncoloured, with no closing tag.
        int index = (int)channel;
        if (index < 0 || index >= msChannelColorSign.Length)
        {
            return msg;
        }
        return UEGlobal.GetString(msChannelColorSign[index]) + msg + "[-]";
    }

    // A cross-server name: "name(server)", the server in the colour sign when one is given.
    public static string GetPlayerNameWithServer(long roleid, string playerName, string colorSign)
    {
        UEServerInfo serverInfo = UEGlobal.GetServerInfoByPlayerID(roleid);
        string server = serverInfo != null ? serverInfo.ServerName : null;
        // With no known server, the bare name is returned.
        if (string.IsNullOrEmpty(server))
        {
            return playerName;
        }
        if (string.IsNullOrEmpty(colorSign))
        {
            return playerName + "(" + server + ")";
        }
        return playerName + colorSign + "(" + server + ")[-]";
    }

    // An item's link name, plain and in its quality colour.
    public static void TransformItemColorName(UEIvtrItem item, out string name, out string colorName)
    {
        // A null item gives two empty strings.
        if (item == null)
        {
            name = string.Empty;
            colorName = string.Empty;
            return;
        }
        name = item.GetLinkName();
        colorName = UEUtility.GetQualityColorStr(item.Quality);
    }
    #endregion
}
