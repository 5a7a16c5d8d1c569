using UnityEngine;

/// <summary>
/// The chat window's input row: text with its links (UEChatMan's edit input) and the hold-to-talk
/// voice button; StopRecording ends a voice line being recorded.
/// </summary>
public class DlgChatInput : DlgChild
{
    public UIInput Input;
    public GameObject RecordingNode;

    private bool mRecording = false;

    public override void OnShow()
    {
        base.OnShow();
        if (UEGlobal.GetChatMan() != null)
        {
            UEGlobal.GetChatMan().SetInput(Input);
        }
    }

    // NGUI press on the voice button.
    void OnPress(bool pressed)
    {
        mRecording = pressed;
        if (RecordingNode != null)
        {
            RecordingNode.SetActive(pressed);
        }
    }

    public void StopRecording()
    {
        if (mRecording)
        {
            OnPress(false);
        }
    }
}
