using UnityEngine;

/// <summary>
/// The HUD's voice button: holding it records a voice line for the channel chosen beside it
/// (world, league, team); releasing ends the recording. Switching away or pausing the game stops
/// a recording (StopRecording).
/// </summary>
public class DlgMainSendVoice : DlgChild
{
    public const float MIN_RECORD_TIME = 1.0f;      // shorter lines are dropped

    public DlgButton VoiceBtn;
    public DlgButton ChannelBtn;
    public UILabel ChannelLabel;
    public GameObject RecordingNode;

    private static readonly UENetDef.ChatChannel[] CHANNELS = new UENetDef.ChatChannel[]
    {
        UENetDef.ChatChannel.WORLD, UENetDef.ChatChannel.LEAGUE, UENetDef.ChatChannel.TEAM,
    };

    private int mChannelIndex = 0;
    private bool mRecording = false;
    private float mRecordStart = 0;

    public bool IsRecording
    {
        get { return mRecording; }
    }

    public override void OnInit()
    {
        base.OnInit();
        if (ChannelBtn != null)
        {
            ChannelBtn.SetOnClickCallback(OnChannelClick);
        }
        if (VoiceBtn != null)
        {
            VoiceBtn.SetOnPressDownCallback(OnVoiceDown);
            VoiceBtn.SetOnPressUpCallback(OnVoiceUp);
        }
        InitChanelUI();
    }

    public UENetDef.ChatChannel CurChannel
    {
        get { return CHANNELS[mChannelIndex]; }
    }

    public void InitChanelUI()
    {
        if (ChannelLabel != null)
        {
            ChannelLabel.text = UEChatMan.GetChannelName(CurChannel);
        }
        if (RecordingNode != null)
        {
            RecordingNode.SetActive(mRecording);
        }
    }

    void OnChannelClick()
    {
        mChannelIndex = (mChannelIndex + 1) % CHANNELS.Length;
        InitChanelUI();
    }

    void OnVoiceDown()
    {
        OnPress(true);
    }

    void OnVoiceUp()
    {
        OnPress(false);
    }

    // NGUI press on the voice button: down starts, up ends.
    void OnPress(bool pressed)
    {
        if (pressed)
        {
            mRecording = true;
            mRecordStart = Time.realtimeSinceStartup;
            YunvaMan._instance.StartRecord();
        }
        else if (mRecording)
        {
            bool longEnough = Time.realtimeSinceStartup - mRecordStart >= MIN_RECORD_TIME;
            StopRecording();
            YunvaMan.ResultData clip = YunvaMan._instance.StopRecord();
            if (!longEnough)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("VOICE_TOO_SHORT"), DlgTipMan.MessageType.ERROR);
            }
            else if (clip.isSuccess)
            {
                SendVoice(clip);
            }
        }
        InitChanelUI();
    }

    // The recorded clip is the host's line on the channel (its echo from the server is dropped) and
    // is uploaded; once kept, its link goes out on the channel (VoiceItem.UploadCallBack).
    void SendVoice(YunvaMan.ResultData clip)
    {
        ChatMsg msg = new ChatMsg();
        msg.channel = CurChannel;
        msg.playerID = UEGlobal.GetHostPlayerID();
        msg.isFromSelf = true;
        msg.time = UETimeUtil.GetTime();
        VoiceItem item = new VoiceItem(msg);
        item.filePath = clip.filePath;
        item.duration = clip.duration;
        item.state = VoiceItem.VoiceState.UPLOADING;
        msg.voiceItem = item;
        if (UEGlobal.GetChatMan() != null)
        {
            UEGlobal.GetChatMan().AddMsg(msg);
        }
        YunvaMan._instance.UploadVoice(item);
    }

    public void StopRecording()
    {
        mRecording = false;
        if (RecordingNode != null)
        {
            RecordingNode.SetActive(false);
        }
    }
}
