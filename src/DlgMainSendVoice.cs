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

    // NGUI press on the voice button: down starts, up ends.
    void OnPress(bool pressed)
    {
        if (pressed)
        {
            mRecording = true;
            mRecordStart = Time.realtimeSinceStartup;
        }
        else if (mRecording)
        {
            bool longEnough = Time.realtimeSinceStartup - mRecordStart >= MIN_RECORD_TIME;
            StopRecording();
            if (!longEnough)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("VOICE_TOO_SHORT"), DlgTipMan.MessageType.ERROR);
            }
        }
        InitChanelUI();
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
