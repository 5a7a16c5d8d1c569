using UnityEngine;
using BelraVex;
using System.Collections.Generic;
using UEStock;

//////////////////////////////////////////////////////////////////////////
// 最近击杀

public class DlgChatFoe : DlgPanel
{
	public DlgScrollView ChatFoeView;

	private List<UEFriendMan.ENEMY> mFoe;

	/// <summary>
	/// 继承自父类，初始化
	/// </summary>
	public override void OnInit()
	{
		base.OnInit();

		if (ChatFoeView != null)
		{
			// Starts empty; rows appear only when UpdateView is called.
			ChatFoeView.Init(0, null, null);
			ChatFoeView.UpdateView(-1);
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
			mFoe = mMan.GetEnemies();
			// ChatFoeView is used here without a null check, and GetEnemies must not return null.
			ChatFoeView.Init(mFoe.Count, OnCreateCell, null);
			ChatFoeView.UpdateView(-1);
		}
	}		//public void UpdateView()

	/// <summary>
	/// 回调，创建Cell
	/// </summary>
	/// <param name="item"></param>
	/// <param name="index"></param>
	private void OnCreateCell(DlgGridCell cell,int index)
	{
		DlgChatFoeCell item = cell as DlgChatFoeCell;
		if (item != null)
		{
			item.Init(mFoe[index]);
		}
	}

	/// <summary>
	/// 响应销毁
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();

		mFoe = null;
	}		//protected  void OnDestroy()
};
