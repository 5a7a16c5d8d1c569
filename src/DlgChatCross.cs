/*
 * Scrolls chat messages across a strip one at a time. AddRunMessage queues them. Each Tick, when
 * idle, dequeues the next message, fills the voice button and rich label, and StartRun begins a
 * run. While running, Tick moves the label from fromPos to mToPos over `time` seconds of real
 * time, and EndRun then hides the background and clears mCurMsg. The voice button plays the
 * current message's voice, if it has one.
 */
using UnityEngine;
using System.Collections.Generic;

public class DlgChatCross : DlgChild
{
	/// <summary>
	/// Seconds one message takes to travel from fromPos to mToPos.
	/// </summary>
	public float time = 3f;

	public int tweenGroupID = 1;
	/// <summary>
	/// Extra distance added to the travel so the label fully clears the strip.
	/// </summary>
	public float gap = 2f;

	public UISprite background;
	public DlgBgRichLabel bgRichLabel;
	public Vector3 fromPos;

	public DlgVoiceItem dlgVoiceItem;

	public DlgButton openCrossBtn;

	public GameObject tweenNode;

	/// <summary>
	/// Worked out per message in StartRun from the label and background widths.
	/// </summary>
	private Vector3 mToPos;

	private float mStartTime;
	private float mPassTime;


	/// <summary>
	/// Switches Tick between moving the current message and taking the next one from the queue.
	/// </summary>
	private bool mIsRunning = false;
	private Queue<ChatMsg> mMsgs = new Queue<ChatMsg>();
	private ChatMsg mCurMsg;

	public override void OnInit()
	{
		base.OnInit();

		if (dlgVoiceItem != null)
		{
			dlgVoiceItem.SetOnClickCallback(OnClickVoiceItem);
            dlgVoiceItem.Show(false);
        }

		if (openCrossBtn != null)
		{
			openCrossBtn.SetOnClickCallback(OpenCrossBtnOnClick);
		}

		// The background stays hidden until the first message starts running.
		ShowBackground(mIsRunning);
    }

    private void OpenCrossBtnOnClick()
    {
    	DlgChatMain chat = UEGlobal.GetUIMan().OpenDialog<DlgChatMain>(false);
		if (chat != null)
		{
			chat.SelectUserChannel(USER_CHANNEL_TYPE.CROSS);
		}
    }

	protected void OnClickVoiceItem()
	{
        BelraVex.UELogMan.LogError("click audio cell!  " + (mCurMsg != null) + (mCurMsg != null && mCurMsg.voiceItem != null), BelraVex.LoggerFile.LF_DEFAULT);
		if (mCurMsg != null && mCurMsg.voiceItem != null)
		{
            mCurMsg.voiceItem.HandleClickVoiceItem();
		}
	}

	protected override void Tick()
	{
		base.Tick();

		if (mIsRunning)
		{
			mPassTime = Time.realtimeSinceStartup - mStartTime;
			// E.g. with time 3 and 1.5 s elapsed, t is 0.5 and the label sits halfway.
			float t = Mathf.InverseLerp(0f, time, mPassTime);
			t = TrimNum(t, 0f, 1f);
			SetPos(Vector3.Lerp(fromPos, mToPos, t));

			// t is clamped to 1, so the run ends on the first tick at or after `time` seconds.
			if (t == 1)
			{
				EndRun();
			}
		}
		else
		{
			if (mMsgs.Count > 0)
			{
				mCurMsg = mMsgs.Dequeue();
				if (mCurMsg.voiceItem != null)
				{
					if (dlgVoiceItem != null)
					{
						dlgVoiceItem.Show();
					}
					
					if (dlgVoiceItem != null && mCurMsg != null)
					{
						dlgVoiceItem.Init(mCurMsg.voiceItem);
					}
				}
				else
				{
					if (dlgVoiceItem != null)
					{
						dlgVoiceItem.Hide();
					}
				}

				if (bgRichLabel != null)
				{
					// Voice messages show only the channel and sender, with a colon only when a
					// name exists. Text messages also append the coloured message text.
					if (mCurMsg.voiceItem != null)
					{
						bgRichLabel.SetText(
							UEChatMan.GetChannelMsgWithColor(mCurMsg.channel, UEChatMan.GetChannelName(mCurMsg.channel)) + 
							mCurMsg.GetShowPlayerName(false, true) + (string.IsNullOrEmpty(mCurMsg.GetShowPlayerName(false, true)) ? string.Empty : ":")
						);
					}
					else
					{
						bgRichLabel.SetText(
							UEChatMan.GetChannelMsgWithColor(mCurMsg.channel, UEChatMan.GetChannelName(mCurMsg.channel)) + 
							mCurMsg.GetShowPlayerName(false, true) + (string.IsNullOrEmpty(mCurMsg.GetShowPlayerName(false, true)) ? string.Empty : ":") + UEChatMan.GetChannelMsgWithColor(mCurMsg.channel, mCurMsg.msg) 
						);
					}

				}

				StartRun();
			}
			else
			{
				// With an empty queue, EndRun runs on every idle tick, keeping the label at mToPos
				// and the background hidden.
				EndRun();
			}
		}
	}

	private void StartRun()
	{
		mStartTime = Time.realtimeSinceStartup;
		if (bgRichLabel != null)
		{
			// E.g. label width 300, background width 200 and gap 2 put the target 502 units left
			// of fromPos. Without a label, the previous target is kept.
			mToPos = fromPos - new Vector3(bgRichLabel.Width + background.width + gap, 0f, 0f);
		}
		SetPos(fromPos);

        mIsRunning = true;
		ShowBackground(true);

		if (tweenNode != null)
		{
			UEUITools.PlayTween(tweenNode, tweenGroupID, true, false);
		}
	}

	public void EndRun()
	{
		mIsRunning = false;
		// Snaps the label to the end position in case the last tick stopped short.
		SetPos(mToPos);
		ShowBackground(false);

        mCurMsg = null;
	}
	
	private void SetPos(Vector3 pos)
	{
		if (bgRichLabel != null)
		{
			bgRichLabel.transform.localPosition = pos;
		}
	}

	/// <summary>
	/// Messages run in arrival order, one per run.
	/// </summary>
	public void AddRunMessage(ChatMsg info)
	{
		if (mMsgs != null)
		{
			mMsgs.Enqueue(info);
		}
		
	}

	private float TrimNum(float num, float min, float max)
	{
		if (num < min)
		{
			return min;
		}
		else if (num > max)
		{
			return max;
		}
		else
		{
			return num;
		}
	}

	private void ShowBackground(bool isShow)
	{
		if (background != null)
		{
			background.gameObject.SetActive(isShow);
		}
	}

}
