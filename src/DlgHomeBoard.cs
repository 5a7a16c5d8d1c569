/*
 * Shows a house's visitor message board from a HomeGetVisitorMessage_Re reply: a message list, an
 * empty-state marker, chat share buttons and three gift bag cells. Init stores how the board was
 * opened and should come before Refresh. Refresh stores the reply that every cell callback and the
 * message count read. It also decides between the host view and the guest dialog, telling that
 * dialog whether the host has reached leaveMsgNumLimit messages.
 */
using UnityEngine;
using GNET;
using GNET.Rpcdata;

public class DlgHomeBoard : DlgPanel
{
	public enum OpenType
	{
		ByHomeInfoBtn = 0,
		ByPushBtn = 1,
	}

	public GameObject noMsgObject;
	public DlgScrollView scrollView;
	public GameObject hostGameObj;
	public DlgButton friendBtn;
	public DlgButton worldBtn;
	public DlgButton leagueBtn;
	public DlgButton getGiftBtn;

	public DlgFoldingScrollView dlgFoldingScrollView;

	/// <summary>
	/// When the host's own messages on the board reach this number (compared with &gt;=), the guest
	/// dialog is told the limit is reached.
	/// </summary>
	public int leaveMsgNumLimit = 3;


	HomeGetVisitorMessage_Re        msg;
	/// <summary>
	/// Defaults to ByHomeInfoBtn, the enum's zero value, if Init was never called.
	/// </summary>
	OpenType mType;


	public void Init(OpenType type)
	{
		mType = type;
	}

	public void Refresh(HomeGetVisitorMessage_Re re)
	{
		// A null reply or message list leaves the board and the stored reply unchanged.
		if (re == null || re.message_vector == null)
			return;

		msg = re;
		if (noMsgObject != null)
			noMsgObject.SetActive(msg.message_vector.Count == 0);

		if (scrollView != null)
		{
			scrollView.Init(msg.message_vector.Count, CellCreate);
			scrollView.UpdateView(0);
		}

		if (friendBtn != null)
		{
			friendBtn.SetOnClickCallback(FriendBtnOnClick);
		}

		if (worldBtn != null)
		{
			worldBtn.SetOnClickCallback(WorldBtnOnClick);
		}

		if (leagueBtn != null)
		{
			leagueBtn.SetOnClickCallback(LeagueBtnOnClick);
		}

		if (getGiftBtn != null)
		{
			getGiftBtn.SetOnClickCallback(GetGiftBtnOnClick);
		}

		// Guest view applies inside a home instance whose owner is not the host. Opening the board
		// by the home info button always gives the host view.
		bool isVisitGuest = false;

		UEHomeLandMan homeLandMan = UEGlobal.GetHomelandMan();
		// Without a homeland manager, Refresh stops here: the message list is built, but the guest
		// dialog and gift cells are not updated.
		if (homeLandMan == null)
			return;
		if (homeLandMan.IsInHomeInstance() && homeLandMan.CurrentHouseOwnerId != UEGlobal.GetHostPlayerID())
		{
			isVisitGuest = true;
		}

		if (mType == OpenType.ByHomeInfoBtn)
		{
			isVisitGuest = false;
		}

		DlgHomeBoardGuest dlgHomeBoardGuest = UEGlobal.GetUIMan().GetDialog<DlgHomeBoardGuest>();
		if (dlgHomeBoardGuest != null)
		{
			dlgHomeBoardGuest.Init(DlgHomeBoardGuest.OpenType.Normal, GetHostLeaveMsgNum() >= leaveMsgNumLimit);
			dlgHomeBoardGuest.Show(isVisitGuest);
		}

		if (hostGameObj != null)
			hostGameObj.SetActive(!isVisitGuest);

		if(dlgFoldingScrollView != null)
		{
			// Three gift cells, matching cases 0 to 2 in OnCreateScrollCell.
			dlgFoldingScrollView.Init(3, OnCreateScrollCell, OnSelectScrollCell);
			dlgFoldingScrollView.UpdateView(-1);
		}
	}

	/// <summary>
	/// Fills gift cell 0, 1 or 2 with the low, middle or high bag from the stored reply. Other
	/// indexes and cells that are not gift cells are left untouched.
	/// </summary>
	public void OnCreateScrollCell(DlgGridCell item, int index)
	{
		DlghomeBoardGiftCell giftCell = item as DlghomeBoardGiftCell;
		if(giftCell != null)
		{
			switch(index)
			{
				case 0:
					giftCell.Init(msg.low, HOME_VISIT_CONFIG.GIFT_BAG_TYPE.Low, true);
					break;
				case 1:
					giftCell.Init(msg.middle, HOME_VISIT_CONFIG.GIFT_BAG_TYPE.Middle, true);
					break;
				case 2:
					giftCell.Init(msg.high, HOME_VISIT_CONFIG.GIFT_BAG_TYPE.High, true);
					break;
			}
		}
	}

	public void OnSelectScrollCell(DlgGridCell item, int index)
	{
		
	}

	/// <summary>
	/// Skips a cell whose index is not below the stored message count.
	/// </summary>
	void CellCreate(DlgGridCell cell, int index)
	{
		DlgHomeBoardCell homeboardCell = cell as DlgHomeBoardCell;
		if (homeboardCell != null && msg != null && msg.message_vector != null && msg.message_vector.Count > index)
		{
			VisitorMessage message = msg.message_vector[index] as VisitorMessage;
			homeboardCell.Init(message);
		}
	}

	public void FriendBtnOnClick()
	{
		DlgChatMain csChatMain = UEGlobal.GetUIMan().OpenDialog<DlgChatMain>(false);
		if (csChatMain != null)
		{
			csChatMain.SelectUserChannel(USER_CHANNEL_TYPE.FRIEND);
		}
	}

	/// <summary>
	/// World and league share buttons also call AddHomeInstanceCoord when both the chat and
	/// homeland managers exist; the friend button does not.
	/// </summary>
	public void WorldBtnOnClick()
	{
		DlgChatMain csChatMain = UEGlobal.GetUIMan().OpenDialog<DlgChatMain>(false);
		if (csChatMain != null)
		{
			csChatMain.SelectUserChannel(USER_CHANNEL_TYPE.COMPLEX);
		}

		if (UEGlobal.GetChatMan() != null && UEGlobal.GetHomelandMan() != null)
		{
			UEGlobal.GetChatMan().AddHomeInstanceCoord();
		}
	}

	public void LeagueBtnOnClick()
	{
		DlgChatMain csChatMain = UEGlobal.GetUIMan().OpenDialog<DlgChatMain>(false);
		if (csChatMain != null)
		{
			csChatMain.SelectUserChannel(USER_CHANNEL_TYPE.LEAGUE);
		}

		if (UEGlobal.GetChatMan() != null && UEGlobal.GetHomelandMan() != null)
		{
			UEGlobal.GetChatMan().AddHomeInstanceCoord();
		}
	}

	/// <summary>
	/// Counts messages whose roleid is the host's, e.g. two of the host's among five messages gives
	/// 2.
	/// </summary>
	int GetHostLeaveMsgNum()
	{
		int iMsgNum = 0;
		if (msg != null && msg.message_vector != null)
		{
			for (int i = 0; i < msg.message_vector.Count; ++i )
			{
				VisitorMessage message = msg.message_vector[i] as VisitorMessage;
				if (message != null && message.roleid == UEGlobal.GetHostPlayerID())
				{
					iMsgNum++;
				}
			}
		}
		return iMsgNum;
	}

	public void GetGiftBtnOnClick()
	{
		UEC2SCmd.HomeOwnerGetAllGift();              // 领取所有房产礼物
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		msg = null;
	}
}
