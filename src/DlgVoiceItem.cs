/*
 * Models one chat message and its optional voice clip, and draws that clip in a chat cell. ChatMsg
 * holds the message data and may carry a VoiceItem. The VoiceItem keeps a reference back to its
 * ChatMsg. It moves through VoiceState as YunvaMan uploads, downloads and plays it, and YunvaMan
 * reports back through UploadCallBack and DownloadCallBack. Init binds a DlgVoiceItem to one
 * VoiceItem and points the message's uiCell at the cell. The cell then re-reads the clip's state
 * every tick to switch its marks, so a state change needs no separate UI call.
 */
using System;
using System.Text;
using BelraVex;
using UnityEngine;

public class VoiceItem
{
    public enum VoiceState
    {
        NONE,
        NORMAL,
        PRE_UPLOADING,
        UPLOADING,
        UPLOAD_FAIL,//外部控制此状态，其它为内部控制
        DOWNLOADING,
        DOWNLOAD_FAIL,
        PLAYING,
        NEW_MSG,
        LAST_FRIEND_CHAT,
    }

    public string filePath;
    public string url;
    public uint duration;
    public VoiceState state;

    /// <summary>
    /// playCnt keeps UECounter's default period; the constructor gives the download and upload
    /// counters a period of 30000.
    /// </summary>
    public UECounter playCnt = new UECounter();
    public UECounter downloadCnt = new UECounter();
    public UECounter uploadCnt = new UECounter();
    private ChatMsg owner;

    public VoiceItem(ChatMsg parent)
    {
        owner = parent;
        downloadCnt.period = 30000;
        uploadCnt.period = 30000;
    }

    public ChatMsg GetOwner()
    {
        return owner;
    }

    /// <summary>
    /// Runs when an upload finishes. On success the returned url becomes the clip's address and the
    /// state goes back to NORMAL. The clip is then announced: a voice link item is built from url
    /// and duration, and its text is sent as a private message to owner.playerID when the chat
    /// manager counts it a friend message, otherwise to the owner's channel. With no owner, link
    /// item or chat manager, the url is stored but nothing is sent. On failure the state becomes
    /// UPLOAD_FAIL, and a later click retries.
    /// </summary>
    public void UploadCallBack(YunvaMan.ResultData data)
    {
        if (data.isSuccess)
        {
            this.url = data.url;
            this.state = VoiceItem.VoiceState.NORMAL;
            if (owner != null)
            {
                UELinkVoice voiceItem = UEEditItemBase.CreateItem(UEEditItemType.Voice) as UELinkVoice;
                if (voiceItem != null)
                {
                    UELogMan.LogMsg("yunva upload callback, url = " + this.url, LoggerFile.LF_DEFAULT);
                    voiceItem.filePath = this.url;
                    voiceItem.duration = this.duration;
                    voiceItem.CreateContent();
                    string chatContent = voiceItem.GetText();
                    UEChatMan chatMan = UEGlobal.GetChatMan();
                    if (chatMan != null)
                    {
                        if (chatMan.IsFriendMsg(owner.playerID, owner))
                        {
                            chatMan.SendPrivateMsg(chatContent, owner.playerID, -1, -1);
                        }
                        else
                        {
                            chatMan.SendMsg(chatContent, owner.channel, -1, -1);
                        }
                    }
                }
            }                          
        }
        else
        {
            this.state = VoiceItem.VoiceState.UPLOAD_FAIL;
        }        
    }

    /// <summary>
    /// Runs when a download finishes. On success the local path is stored and the clip is queued
    /// with YunvaMan, so it plays without a second click. On failure it becomes DOWNLOAD_FAIL, and
    /// a later click retries.
    /// </summary>
    public void DownloadCallBack(YunvaMan.ResultData data)
    {
        UELogMan.LogError("down load call back , issuccess " + data.isSuccess
            + " url " + data.url + " file path " + data.filePath, LoggerFile.LF_DEFAULT);
        if (data.isSuccess)
        {
            this.state = VoiceItem.VoiceState.NORMAL;
            this.filePath = data.filePath;
            YunvaMan._instance.AddPlayQueue(this);
        }
        else
        {
            state = VoiceItem.VoiceState.DOWNLOAD_FAIL;
        }
    }

    /// <summary>
    /// Chooses the action for a tap from the current state. A clip that was never fetched or failed
    /// to download is downloaded, a ready clip is played, a playing clip is stopped and set back to
    /// NORMAL here, and a failed upload is resent. NONE, PRE_UPLOADING, UPLOADING and DOWNLOADING
    /// match no case, so a tap while busy only logs the state.
    /// </summary>
    public void HandleClickVoiceItem()
    {
        //点击切换状态
        switch (state)
        {
            case VoiceItem.VoiceState.DOWNLOAD_FAIL://状态：下载失败
            case VoiceItem.VoiceState.NEW_MSG://状态：新消息，没下载过语音
            case VoiceItem.VoiceState.LAST_FRIEND_CHAT://状态：最近聊天，没下载过语音
                YunvaMan._instance.DownloadVoice(this);
                break;

            case VoiceItem.VoiceState.NORMAL://状态：正常
                YunvaMan._instance.PlayVoice(this);
                break;

            case VoiceItem.VoiceState.PLAYING://状态：播放中
                YunvaMan._instance.StopPlayVoice();
                this.state = VoiceItem.VoiceState.NORMAL;
                break;

            case VoiceItem.VoiceState.UPLOAD_FAIL://状态：上传失败
                YunvaMan._instance.UploadVoice(this);
                break;
        }
        UELogMan.LogError("click audio cell! state = " + state, LoggerFile.LF_DEFAULT);
    }
}

public class ChatMsgFlag
{
    /// <summary>
    /// CanShowInChatMini tests flag against this value by equality, so flag 1 hides the message
    /// from the mini chat and flag 0 leaves it shown.
    /// </summary>
    public const byte NOT_SHOW_IN_CHAT_MINI = 0x0001;
}

public class ChatMsg
{
    // time            = server time sec since 1980
    public long time;
    public UENetDef.ChatChannel channel;
    public long playerID;
    public string playerName;
    public string msg;
    public UEIvtrItem item;
    public int msgIndex; // all the msg have a index, for time/resend start or end index
    public int pack;
    public int slot;
    public bool isFromSelf;
    public bool isNewMsg;

	public DlgVoiceItem uiCell;
    public VoiceItem voiceItem;
    public byte flag;//一些附的信息，详见ChatMsgFlag

    public LEAGUE_CASTES caste;
    public int vip;

    public ChatMsg()
    {
        time = 0;
        channel = UENetDef.ChatChannel.LOCAL;
        playerName = string.Empty;
        msg = string.Empty;
        item = null;
        msgIndex = 0;
        pack = 0;
        slot = 0;
        isNewMsg = true;
		uiCell = null;
        voiceItem = null;
        flag = 0;
        caste = LEAGUE_CASTES.CASTE_RESERVE;
        vip = 0;
    }

    /// <summary>
    /// Copy shares item, uiCell and voiceItem references with the original; playerID, playerName
    /// and isFromSelf are copied, and isNewMsg is always true.
    /// </summary>
    public ChatMsg(ChatMsg orig)
    {
        time = orig.time;
        channel = orig.channel;
        playerID = orig.playerID;
        playerName = orig.playerName;
        isFromSelf = orig.isFromSelf;
        msg = orig.msg;
        item = orig.item;
        msgIndex = orig.msgIndex;
        pack = orig.pack;
        slot = orig.slot;
        isNewMsg = true;
		uiCell = orig.uiCell;
        voiceItem = orig.voiceItem;
        flag = orig.flag;
        caste = orig.caste;
        vip = orig.vip;
    }

    /// <summary>
    /// A LOCAL message with flag 0 passes all three checks and shows; any FIGHT or CROSS message is
    /// hidden whatever its flag.
    /// </summary>
    public bool CanShowInChatMini()
    {
        return (channel != UENetDef.ChatChannel.FIGHT)
            && (channel != UENetDef.ChatChannel.CROSS)
            && !(flag == ChatMsgFlag.NOT_SHOW_IN_CHAT_MINI);
    }

    public bool IsPlayerMsg()
    {
        return UENetDef.IsPlayerID( playerID );
    }

    /// <summary>
    /// Only a player ID can be a friend; it counts if the friend manager finds it among friends or
    /// temporary friends. With no friend manager the result is false.
    /// </summary>
    public bool IsFriendChat()
    {
        if (!IsPlayerMsg())
        {
            return false;
        }
        if (UEGlobal.GetFriendMan() != null)
        {
            if (UEGlobal.GetFriendMan().GetFriendByID(playerID) != null)
            {
                return true;
            }
            else if (UEGlobal.GetFriendMan().GetTempFriendByID(playerID) != null)
            {
                return true;
            }
        }
        return false;
    }

    public long GetSenderID()
    {
        // isFromSelf takes precedence over playerID, so the host's own ID is returned for messages
        // the host sent.
        return isFromSelf ? UEGlobal.GetHostPlayerID() : playerID;
    }

    public string GetTimeStr()
    {
        // time is narrowed to int before conversion, and the CHAT_MSG_TIME format receives hour,
        // minute and second in that order.
        System.DateTime curTime = UEGlobal.GetGame().GetServDateTime((int)time);
        return string.Format(
            UEGlobal.GetString("CHAT_MSG_TIME"), curTime.Hour, curTime.Minute, curTime.Second);
    }

    public override string ToString()
    {
        return "[" + GetTimeStr() + "]" + msg;
    }

    /// <summary>
    /// For the host's own message, isShowMeIfSelf picks the localized CHAT_SELF text or the host's
    /// name; other messages use playerName. On the CROSS channel the name is then passed with
    /// playerID to GetPlayerNameWithServer. The colour sign is looked up by the channel's enum
    /// value, or is null when isServerNameWithColor is false.
    /// </summary>
    public string GetShowPlayerName(bool isShowMeIfSelf = false, bool isServerNameWithColor = true)
    {
        string showPlayerName = null;
        if (UEGlobal.GetHostPlayerID() == this.GetSenderID())
        {
            if (isShowMeIfSelf)
            {
                showPlayerName = UEGlobal.GetString("CHAT_SELF");
            }
            else
            {
                showPlayerName = UEGlobal.GetHostPlayerName();
            }
        }
        else
        {
            showPlayerName = playerName;
        }
        if (this.channel == UENetDef.ChatChannel.CROSS)
        {
            string channelColorSign = isServerNameWithColor
                ? UEGlobal.GetString(UEChatMan.msChannelColorSign[(int)this.channel]) : null;
            showPlayerName = UEChatMan.GetPlayerNameWithServer(this.playerID, showPlayerName, channelColorSign);
        }

        return showPlayerName;
    }
} // c

/// <summary>
/// A voice clip in a chat line: its length and state (new, playing, loading, failed); a tap
/// plays, fetches or resends it (VoiceItem.HandleClickVoiceItem, through the owner's callback).
/// </summary>
public class DlgVoiceItem : DlgButton
{
    public UILabel DurationLabel;
    public GameObject NewMark;
    public GameObject PlayingMark;
    public GameObject LoadingMark;
    public GameObject FailMark;

    private VoiceItem mItem;

    public void Show()
    {
        Show(true);
    }

    /// <summary>
    /// Pointing the owning message's uiCell at this cell lets the message reach the widget that
    /// shows it. A null item leaves the cell untouched, because Refresh returns at once.
    /// </summary>
    public void Init(VoiceItem item)
    {
        mItem = item;
        if (item != null && item.GetOwner() != null)
        {
            item.GetOwner().uiCell = this;
        }
        Refresh();
    }

    /// <summary>
    /// Duration is printed followed by a double quote, so 5 shows as 5". Each mark is active only
    /// in its own states, so NORMAL, NONE and LAST_FRIEND_CHAT hide every mark.
    /// </summary>
    void Refresh()
    {
        if (mItem == null)
        {
            return;
        }
        if (DurationLabel != null)
        {
            DurationLabel.text = mItem.duration + "\"";
        }
        VoiceItem.VoiceState state = mItem.state;
        SetActive(NewMark, state == VoiceItem.VoiceState.NEW_MSG);
        SetActive(PlayingMark, state == VoiceItem.VoiceState.PLAYING);
        SetActive(LoadingMark, state == VoiceItem.VoiceState.PRE_UPLOADING || state == VoiceItem.VoiceState.UPLOADING || state == VoiceItem.VoiceState.DOWNLOADING);
        SetActive(FailMark, state == VoiceItem.VoiceState.UPLOAD_FAIL || state == VoiceItem.VoiceState.DOWNLOAD_FAIL);
    }

    static void SetActive(GameObject obj, bool active)
    {
        // Marks left null are skipped, so a cell can omit any of them.
        if (obj != null)
        {
            obj.SetActive(active);
        }
    }

    // The clip's state changes with its upload, download and playing.
    protected override void Tick()
    {
        base.Tick();
        Refresh();
    }
}
