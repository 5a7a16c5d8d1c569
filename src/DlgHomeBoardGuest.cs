/*
 * Lets a visitor leave a message on the board of the house currently being visited. Three preset
 * buttons fill the input with localized text, and Tick enables the send button only while the
 * input holds text. Sending runs a bad-word filter, checks the length, then sends the message to
 * the server along with the open mode. Call Init first to set the mode. DlgHomeBoardReward
 * switches it to AfterMining, and in that mode a successful send closes all panels.
 */
using UnityEngine;

public class DlgHomeBoardGuest : DlgChild 
{
    public enum OpenType
    {
        Normal = 0,              //常规访客记录模式
        AfterMining,        //挖别人家的宝之后的模式
    }

	public DlgButton        greatBtn;
	public DlgButton        goodBtn;
	public DlgButton        normalBtn;
    public UIInput          newInput;
	public DlgButton        sendBtn;
	/// <summary>
	/// Limit on the message length after bad-word filtering. A longer message is rejected with a
	/// notice that shows this number.
	/// </summary>
	public int              limitLength = 40;
	private OpenType        mType;

    /// <summary>
    /// When true, sending in Normal mode is refused with an error notice. Sends in AfterMining mode
    /// ignore this flag.
    /// </summary>
    private bool            leaveMsgTooMuch  = false;

	/// <summary>
	/// If Init is never called, mType stays at its default, Normal. Every call also resets
	/// leaveMsgTooMuch to false unless it is passed in.
	/// </summary>
	public void Init( OpenType type, bool LeaveMsgTooMuch = false )
	{
		mType = type;
        leaveMsgTooMuch = LeaveMsgTooMuch;
	}

	public override void OnInit ()
	{
		base.OnInit ();
		if (greatBtn != null) 
		{
			greatBtn.SetOnClickCallback(GreatBtnOnClick);
		}
		if (goodBtn != null) 
		{
			goodBtn.SetOnClickCallback(GoodBtnOnClick);
		}
		if (normalBtn != null) 
		{
			normalBtn.SetOnClickCallback(NormalBtnOnClick);
		}
		if (sendBtn != null) 
		{
			sendBtn.SetOnClickCallback(SendBtnOnClick);
		}
	}

    protected override void Tick()
    {
        base.Tick();
        if (newInput != null && sendBtn != null)
        {
            sendBtn.SetEnable(!string.IsNullOrEmpty(newInput.value));
        }
    }

    public void GreatBtnOnClick()
	{
		newInput.value = UEGlobal.GetString("HOME_GUEST_MSG_GREATE");
	}
	public void GoodBtnOnClick()
	{
		newInput.value = UEGlobal.GetString("HOME_GUEST_MSG_GOOD");
	}
	public void NormalBtnOnClick()
	{
		newInput.value = UEGlobal.GetString("HOME_GUEST_MSG_NORAML");
	}
	public void SendBtnOnClick()
	{
        if (leaveMsgTooMuch && mType == OpenType.Normal)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("HOME_BOARD_LEAVE_MSG"), DlgTipMan.MessageType.ERROR, false);
            return;
        }

        UEHomeLandMan homeland = UEGlobal.GetHomelandMan();
		if( homeland != null && newInput != null )
		{
            // The filtered text is written back into the input so the user sees what will be sent.
            // The length check uses the filtered text, so with a limit of 40 a 41-character result
            // is refused.
            string s = UEGlobal.FilterBadWords(newInput.value);
            newInput.value = s;
            if( s.Length > limitLength)
			{
				UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("HOME_BOARD_LEAVE_MSG_LENGTH"),limitLength), DlgTipMan.MessageType.ERROR, false);
				return;
			}
			// If the filtered text is empty, nothing is sent and no notice is shown.
			if( !string.IsNullOrEmpty(s))
			{
				// The mode goes to the server as its integer value: 0 for Normal, 1 for
				// AfterMining.
				UEC2SDlv.SetHomeVisitorMessage(homeland.CurrentHouseOwnerId,UEGlobal.GetHostPlayerID(),s,(int)mType);
				if( mType == OpenType.AfterMining )
				{
                    DlgPanel.CloseAll();
				}
			}
		}
	}
}
