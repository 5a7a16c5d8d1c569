/*
 * Shows one activity's details: name, background, descriptions, head-task progress, three task
 * rows, a prize grid, and buttons to go, join or leave a team queue, and wipe out. SetCurTaskData
 * must supply the activity first, since nearly every handler reads mActivity. It also records the
 * team dungeon ID that a later cancel uses. RefreshActivity fills the views and picks the visible
 * buttons from the head task's state and the host's VIP level. CheckTeamRegiser then sets the team
 * buttons from the queue registration and the daily counter. Dungeon entry and team registration
 * pass dungeon checks before commands go to the server.
 */
using UnityEngine;

/// <summary>
/// 活动信息对话框
/// </summary>

public class DlgActivityInfo : DlgPanel
{
    public UILabel NameLabel;// 名称
	public UITexture BgTexture;//背景

    public UILabel ActivityDes1;//活动描述1
    public UILabel ActivityDes;//活动描述
    
    public UILabel StateName;//状态名
    public UILabel StateNum;//状态数量

    public UIProgressBar StateBar;//状态进度条

    public DlgButton GoBtn;//前往按钮
    public DlgButton TeamBtn;//组队按钮
    public DlgButton CancelTeamBtn;//取消组队按钮
	public DlgButton RefreshBtn;//刷新按钮
    public DlgButton WipeOutBtn;//扫荡按钮
    public UILabel WipeOutLabel;

    public DlgScrollView TaskScrollView;
    public DlgGridView PrizeGridView;

    private UEActivity mActivity;

    private UIDataDungeon mCurUIDataSingle = new UIDataDungeon();
    /// <summary>
    /// Only mp_id is used. SetCurTaskData stores the team dungeon ID in it, and CancelTeamEnter
    /// reads it back.
    /// </summary>
    private UIDataDungeon mCurUIDataTeam = new UIDataDungeon();

    /// <summary>
    /// This is the number of prize slots in PrizeGridView, so OnCreatePrizeItem receives indexes 0
    /// to 4.
    /// </summary>
    public const int PRIZE_COUNT = 5;
    public const int WIPE_OUT_TASK_ID = 1382;

    #region Init

    public override void OnInit()
    {
        base.OnInit();

        if (GoBtn != null)
        {
            GoBtn.SetOnClickCallback(OnClickBtnGoto);
        }

        if (TeamBtn != null)
        {
            TeamBtn.SetOnClickCallback(OnClickBtnTeam);
        }

        if (CancelTeamBtn != null)
        {
            CancelTeamBtn.SetOnClickCallback(OnClickBtnTeamCancel);
        }

        if (RefreshBtn != null)
        {
			
        }
        if(WipeOutBtn != null)
        {
            WipeOutBtn.SetOnClickCallback(OnWipeOutClick);
        }
    }
    
    #endregion

    private void OnCreateTaskCell(DlgGridCell cell, int index)
    {

        // The row index is shifted by one because ID 0 from GetNowUseID is the head task shown in
        // the state area. Rows 0, 1 and 2 get IDs 1, 2 and 3.
        uint taskID = mActivity.GetNowUseID(index + 1);
        DlgActivityInfoCell item = cell as DlgActivityInfoCell;
        if (item != null)
        {
            item.Init(mActivity, taskID);
        }
    }

    private void OnCreatePrizeItem(DlgGridCell cell, int index)
    {
        DlgInventoryItem inventoryItem = cell.GetComponent<DlgInventoryItem>();
        if (inventoryItem != null)
        {
            inventoryItem.SetItem(mActivity.GetTaskPrize(index));
        }
    }

    public void OnSelectPrizeItem(DlgGridCell cell, int index)
    {
        DlgInventoryItem inventoryItem = cell.GetComponent<DlgInventoryItem>();
        if (inventoryItem != null)
        {
            UIUtility.ShowIvtrItemHover(inventoryItem.IvtrItem, DlgEquipHover.From.Other);
        }
    }
    #region Goto
    
    //跳转
    public void OnClickBtnGoto()
    {
        // A solo dungeon is entered first when one exists. The trace and help steps below still
        // run whether or not the entry checks passed.
        if (mActivity.GetSingleDungeonID() > 0)
            SingleEnter();

		UEHostTask tasKMan = UEGlobal.GetHostTaskMan ();
		if (tasKMan == null) {
			return;
		}
        tasKMan.SetTraceBountyTask(mActivity.GetActiveTaskID(0));
        UETaskUtil.HandleTaskHelpOperation(mActivity.GetActiveTaskID(0));
    }

    //组队调整
    public void OnClickBtnTeam()
    {
        if (mActivity.GetTeamDungeonID() > 0)
            TeamEnter();
	}
	
	//取消组队调整
	public void OnClickBtnTeamCancel()
	{
		// The cancel uses the ID stored in mCurUIDataTeam by SetCurTaskData. The panel closes even
		// when there is no team dungeon.
		if (mActivity.GetTeamDungeonID() > 0)
			CancelTeamEnter(mCurUIDataTeam);
        this.Close();
    }
	//刷新数据
    public void SetCurTaskData(UEActivity data)
    {
		mActivity = data;
		// The ID is stored before refreshing so that a later cancel targets this activity.
		// CancelTeamEnter casts it back to uint.
		mCurUIDataTeam.mp_id = (int)data.GetTeamDungeonID();
        RefreshActivity();
    }

    public void RefreshActivity()
    {
        for (int i = 0; i < PRIZE_COUNT*3; i += PRIZE_COUNT)
        {
            TaskScrollView.Init(3, OnCreateTaskCell);
            TaskScrollView.UpdateView();
        }
        if (PrizeGridView != null)
        {
            PrizeGridView.Init(PRIZE_COUNT, OnCreatePrizeItem, OnSelectPrizeItem);
            PrizeGridView.UpdateView();
        }

        // A missing host task manager or host user stops here, after the lists are built. Labels
        // and buttons stay as they were, and CheckTeamRegiser is skipped.
        UEHostTask taskMan = UEGlobal.GetHostTaskMan();
        if (taskMan == null)
        {
            return;
        }

        UEHostUser hostUser = UEGlobal.GetHostUser();
        if (hostUser == null)
        {
            return;
        }
		if (NameLabel != null)
		{
			NameLabel.text = mActivity.GetActivityName();
		}

		if (BgTexture != null)
		{
			UEGlobal.GetUIAsset(mActivity.GetBgSpriteName(), (str, obj) => {TextureLoaded(str, obj);});
		}
        
        if (ActivityDes1 != null)
        {
            ActivityDes1.text = mActivity.GetMainTaskDes1();
        }

        if (ActivityDes != null)
        {
            ActivityDes.text = mActivity.GetMainTaskDes();
        }

        // Index 0 is the head task. An ID of 0 means there is none, which hides both the go and
        // wipe-out buttons.
        uint headTaskID = mActivity.GetNowUseID(0);
        if (headTaskID > 0)
        {
            if (StateBar != null)
            {
                StateBar.value = taskMan.GetTaskCompleteValue(headTaskID);
            }
            if (StateNum != null)
            {
                StateNum.text = taskMan.GetTaskCompleteDes(headTaskID);
            }

            if (GoBtn != null && WipeOutBtn != null)
            {
				// There are three cases. An active head task shows Go unless it is complete. An
				// inactive one that cannot be received manually hides both buttons. An inactive
				// one that can be received leaves both buttons unchanged.
				if (taskMan.GetActiveTaskByID(headTaskID) != null)
                {
					bool taskCompleted = taskMan.IsTaskComplete(headTaskID);
                    GoBtn.Show(!taskCompleted);

                    VIP_CONFIG vipConfig = UEDataUtil.GetVipConfig();
                    // A missing VIP config returns here, which also skips CheckTeamRegiser at the
                    // end.
                    if (vipConfig == null)
                    {
                        return;
                    }
                    // This finds the first level index whose config has treasure_task_wipeout
                    // above 0. It only feeds the hint text and stays 0 when no level qualifies.
                    int level = 0;
                    for (int i = 0; i < vipConfig.level_conf.Length; i++)
                    {
                        if (vipConfig.level_conf[i].treasure_task_wipeout > 0)
                        {
                            level = i;
                            break;
                        }
                    }

                    if (WipeOutBtn != null)
                    {
                        // Wipe-out is offered only for activity ID 3 while the head task is
                        // unfinished. Below GetWipeOutVipLevel, the button hides and WipeOutLabel
                        // shows the hint instead.
                        if (mActivity.ActivityID != 3 || taskMan.IsTaskComplete(headTaskID))
                        {
                            WipeOutBtn.gameObject.SetActive(false);
                        }
                        else if (hostUser.VipInfo.VipLevel < mActivity.GetWipeOutVipLevel())
                        {
                            WipeOutBtn.gameObject.SetActive(false);
                            if (WipeOutLabel != null)
                            {
                                string des = string.Format(UEGlobal.GetString("VIP_TREASURE_WIPE_OUT_LEVEL"), level);
                                WipeOutLabel.text = UIUtility.FormatVipText(des);
                            }
                        }
                        else
                        {
                            WipeOutBtn.gameObject.SetActive(true);
                        }
                    }

                }
				else if (taskMan.GetActiveTaskByID(headTaskID) == null && !taskMan.CheckCanReceiveTaskMannually(headTaskID,false,true))//如果不是活跃任务，并且检测是否可以领取，如果能领取说明可以领取，隐藏前往按钮；如果不能领取，则不显示领取任务按钮和前往按钮。
                {
                    GoBtn.Show(false);
                    WipeOutBtn.gameObject.SetActive(false);
                }
            }
        }
        else if (GoBtn != null && WipeOutBtn != null)
        {
            GoBtn.gameObject.SetActive(false);
            WipeOutBtn.gameObject.SetActive(false);
        }
        CheckTeamRegiser();
    }

    /// <summary>
    /// 检查是否已申请组队限时本和虚无幻境
    /// </summary>
    public void CheckTeamRegiser()
    {
        uint headTaskID = mActivity.GetNowUseID(0);
		UEHostTask taskMan = UEGlobal.GetHostTaskMan ();
		// When registered for this team dungeon, the cancel button shows and the join button
		// hides. Otherwise join appears only if a team dungeon exists and daily entries remain.
		if (mActivity.GetTeamDungeonID() > 0 && 
            UEGlobal.GetTeamDungeonMan() != null && 
            UEGlobal.GetTeamDungeonMan().IsRegisteDungeon((int)mActivity.GetTeamDungeonID(), UETeamPlatformBaseMan.ClientPlatformType.ACTIVITY_INSTANCE))
		{
			TeamBtn.Show(false);
			CancelTeamBtn.Show(true);
		}
		else
		{
			if (mActivity.GetTeamDungeonID() > 0)
			{
				TeamBtn.Show(true);
				CancelTeamBtn.Show(false);
			}
            else
            {
                TeamBtn.Show(false);
                CancelTeamBtn.Show (false);
            }

			// This runs even when the team dungeon ID is 0. A null counter leaves the buttons as
			// set above.
			UEDungeon.DungeonCounter dayCounter = UEGlobal.GetDungeon().GetDailyCounter(mActivity.GetTeamDungeonID());
			if (dayCounter == null)
			{
				return;
			}
			// For example, dailyCounter 2 with dailyMaxCounter 2 hides the join button.
			if (dayCounter.dailyCounter >= dayCounter.dailyMaxCounter)
			{
				TeamBtn.Show(false);
			}
		}
    }
    #endregion

	#region Enter
	/// <summary>
	/// 单人进入副本
	/// </summary>
	public void SingleEnter() {
		UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer ();
		if (hostPlayer == null) {
			return;
		}
		// The checks run in order: not already in an instance, enough level, and entries left
		// today. Only the first two show a notice; a null counter or a used-up count returns
		// silently.
		if (UEPlayerUtil.IsHostInInstance()) {
			UEGlobal.ShowNotify(UEGlobal.GetString("CAN_NOT_ENTER_NEW_DUNGEON"), DlgTipMan.MessageType.ERROR);
			return;
		}
		// Both sides are compared as long. For example, a required level of 30 against player
		// level 29 shows the not-enough-level notice.
		if ((long)mActivity.GetDungeonSingleLevel() > hostPlayer.Level) {
			UEGlobal.ShowNotify(UEGlobal.GetString("NOT_ENOUGH_LEVEL"), DlgTipMan.MessageType.ERROR);
			return;
		}
		UEDungeon.DungeonCounter dayCounter = UEGlobal.GetDungeon().GetDailyCounter(mActivity.GetSingleDungeonID());
		if (dayCounter == null)
		{
			return;
		}
		if (dayCounter.dailyCounter >= dayCounter.dailyMaxCounter) {
			return;
		}
		UEC2SCmd.CmdCreateInstance (mActivity.GetSingleDungeonID ());
	}

    /// <summary>
    /// 组队限时副本/虚无幻境
    /// </summary>
	public void TeamEnter() {
		if (!CheckRegister()) {
			return;
		}
        // If the host is already queued for a random instance, a confirmation box appears and
        // RejectCallback registers only on OK. Otherwise registration is sent at once and all
        // panels close.
        if (UEGlobal.GetTeamDungeonMan() != null && UEGlobal.GetTeamDungeonMan().IsHaveRegistType(UETeamPlatformBaseMan.ClientPlatformType.RANDOM_INSTANCE))
        {
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, UEGlobal.GetString("DUNGEON_CANCEL_RANDOM_TIP"), UEGlobal.GetString("DUNGEON_REGISTER"), RejectCallback, (int)mActivity.GetTeamDungeonID());
        }
        else
        {
            UEC2SDlv.TeamPlatformRegister(mActivity.GetTeamDungeonID(), UETeamPlatformBaseMan.PlatformType.TEAM_INSTANCE, 0);
            DlgPanel.CloseAll();
        }
		
	}

    /// <summary>
    /// 排队组队副本
    /// </summary>
    private void RejectCallback(DlgMsgBox.MB_BUTTON btn, object info1 = null, object info2 = null, object info3 = null)
    {
        // The check is repeated when the box is answered, so a failing check at that point does
        // nothing even on OK. Cancel also does nothing.
        if (!CheckRegister())
        {
            return;
        }
        if (btn == DlgMsgBox.MB_BUTTON.OK)
        {
            UEC2SDlv.TeamPlatformRegister(mActivity.GetTeamDungeonID(), UETeamPlatformBaseMan.PlatformType.TEAM_INSTANCE, 0);
            DlgPanel.CloseAll();
        }
    }

	private bool CheckRegister() {
		// The team dungeon ID takes precedence; the solo ID is used only when there is no team
		// dungeon.
		uint dungeonID = mActivity.GetTeamDungeonID();
		if (dungeonID <= 0) {
			dungeonID = mActivity.GetSingleDungeonID();
		}
		UEDungeon dungeonMan = UEGlobal.GetDungeon();
		// This fails when the dungeon manager is missing or the result is anything other than
		// REGISTE_OK.
		if (dungeonMan == null || dungeonMan.CheckRegister(dungeonID, true, true) != UEDungeon.DUNGEON_REGISTE_RESULT.REGISTE_OK) {
			return false;
		}
		return true;
	}
	//取消进入组队本
	public void CancelTeamEnter(UIDataDungeon data)
	{
        UETeamDungeonMan teamDungeonMan = UEGlobal.GetTeamDungeonMan();
        if (teamDungeonMan != null)
        {
            // Nothing happens when the team dungeon manager is missing.
            teamDungeonMan.DoRegisterCancel((uint)data.mp_id);
        }
        
    }
	#endregion
    public void OnWipeOutClick()
    {
        UEHostUser hostUser = UEGlobal.GetHostUser();
        if(hostUser == null)
        {
            return;
        }
        // The VIP threshold that hides the button is checked again on click. A lower level shows
        // an error instead of sending the accept.
        if(hostUser.VipInfo.VipLevel < mActivity.GetWipeOutVipLevel())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("VIP_LEVEL_CAN_NOT"), DlgTipMan.MessageType.ERROR);
            return;
        }
        UEC2SCmd.UEGSC2STaskNotify(TaskNotifyType.Accept, WIPE_OUT_TASK_ID);
    }


    protected override void OnDestroy()
    {
        base.OnDestroy();

        mCurUIDataTeam = null;
        mCurUIDataSingle = null;

        // The texture reference is cleared before the sprite asset is released by the activity's
        // name.
        if (BgTexture != null)
            BgTexture.mainTexture = null;

        if (mActivity != null)
        {
            UEUITools.ReleaseAsset(mActivity.GetBgSpriteName(), TextureLoaded, true);
        }
    }

    void TextureLoaded(string str, object obj)
    {
        if (null == obj)
            return;

		// A null result or a missing BgTexture leaves the texture unchanged.
		if (BgTexture != null)
			BgTexture.mainTexture = obj as Texture;
    }
}
