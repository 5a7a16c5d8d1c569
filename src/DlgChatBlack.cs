/*
 * Shows the player's chat blacklist and lets them remove the selected entry from it or send a
 * friend request to that entry. OnInit only binds the buttons and shows an empty list. Entries
 * appear when UpdateView fetches the blacklist from the friend manager into mBlacks and rebuilds
 * the view, with OnCreateCell indexing into that list. The back button reopens DlgChatFriend.
 */
using System.Collections.Generic;
using UnityEngine;

//////////////////////////////////////////////////////////////////////////
// 聊天黑名单

public class DlgChatBlack : DlgPanel
{
	public DlgButton		DeleteBtn;
	public DlgButton		AddFriendBtn;

	public DlgScrollView	ChatBlackView;

	private List<UEFriendMan.BLACK> mBlacks;

	/// <summary>
	/// 继承自父类，初始化
	/// </summary>
	public override void OnInit()
	{
		base.OnInit();

		if (DeleteBtn != null)
		{
			DeleteBtn.SetOnClickCallback(DeleteBtnOnClick);
		}

		if (AddFriendBtn != null)
		{
			AddFriendBtn.SetOnClickCallback(AddFriendBtnOnClick);
		}

		if (ChatBlackView != null)
		{
			// Starts with no rows and no callbacks, so nothing is listed until UpdateView runs.
			ChatBlackView.Init(0, null, null);
			ChatBlackView.UpdateView(-1);
		}
	}

	/// <summary>
	/// 添加好友按钮按下回调
	/// </summary>
	private void AddFriendBtnOnClick()
	{
		if (ChatBlackView != null)
		{
			// Acts on whichever cell is currently selected; with no selection the player gets a
			// "choose one first" notice.
			DlgChatBlackCell cell = ChatBlackView.GetSelectedCell() as DlgChatBlackCell;
			if (cell != null && cell.RoleBase != null)
			{
				// Friend requests are refused with a notice while IsServerCentral is true.
				if (UEGlobal.IsServerCentral())
				{
					UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR, false);
				}
				else
				{
					UEC2SDlv.AddFriend(cell.RoleBase.id);
				}
			}
			else
			{
				UEGlobal.ShowNotify(UEGlobal.GetString("FIREND_CHOOSE_ONE_FIRST"), DlgTipMan.MessageType.ERROR, false);
			}
		}
	}

	/// <summary>
	/// 删除按钮按下回调
	/// </summary>
	private void DeleteBtnOnClick()
	{
		if (ChatBlackView != null)
		{
			DlgChatBlackCell cell = ChatBlackView.GetSelectedCell() as DlgChatBlackCell;
			if (cell != null && cell.RoleBase != null)
			{
				// The request is only sent; this panel's list changes only when UpdateView is
				// called again.
				UEC2SDlv.DelFromBlackList(cell.RoleBase.id);
			}
			else
			{
				UEGlobal.ShowNotify(UEGlobal.GetString("FIREND_CHOOSE_ONE_FIRST"), DlgTipMan.MessageType.ERROR, false);
			}
		}
	}

	/// <summary>
    /// 返回按钮按下
    /// </summary>
    protected override void BackButtonOnClick()
    {
        base.BackButtonOnClick();

    	// Note 打开DlgChatFriend.
		UEGlobal.GetUIMan().OpenDialog<DlgChatFriend>(false);
    }

	/// <summary>
	/// 刷新界面
	/// </summary>
	public void UpdateView()
	{
		UEFriendMan mMan = UEGlobal.GetFriendMan();
		if (mMan != null)
		{
			// mBlacks must be set before Init, because OnCreateCell indexes into it for each row.
			mBlacks = mMan.GetBlackList();
			ChatBlackView.Init(mBlacks.Count, OnCreateCell, null);
			ChatBlackView.UpdateView(-1);
		}
	}		//public void UpdateView()

	/// <summary>
	/// 回调，创建Cell
	/// </summary>
	/// <param name="item"></param>
	/// <param name="index"></param>
	private void OnCreateCell(DlgGridCell cell,int index)
	{
		DlgChatBlackCell item = cell as DlgChatBlackCell;
		if (item != null)
		{
			item.Init(mBlacks[index]);
		}
	}

	/// <summary>
	/// 响应销毁
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();

		mBlacks = null;
	}		//protected  void OnDestroy()
};
