/*
 * Bounty task board. Refresh rebuilds _data from two sources: first the fake tasks configured for
 * the host's adventure level, or, only when none match, the real bounty task list. It then feeds
 * _data to the scroll view, whose cells (DlgBountyTaskCell) receive callbacks for tracing a task
 * and claiming its reward. A refresh click passes a chain of checks: cooldown counter, all tasks
 * finished, item or cash available, and confirmation if rewards are unclaimed.
 * JustSendRefreshMessage then sends DoRefresh and restarts the cooldown. The server callbacks call
 * Refresh again to redraw.
 */
using System;
using System.Collections.Generic;
using GameClient;
using Games.GlobeDefine;
using UnityEngine;

#region delegate

public class DlgBountyTask : DlgPanel
{
    public DlgScrollView _scrollView;
    public DlgButton _refreshBtn;
    /// <summary>
    /// Row data shared by reference with the cell. Real rows set only taskID. Fake rows also carry
    /// bgIcon and conditionTaskID, the task whose completion unlocks the fake row.
    /// </summary>
    public class InnerParam
    {
        public uint taskID;
        public string bgIcon;
        public bool isFake;
        public uint conditionTaskID;
    }

    /// <summary>
    /// Indexed the same as the scroll view cells. OnDestroy sets it to null, which is what the null
    /// checks in OnCreateScrollCell and ServerFinishedCallBack guard against.
    /// </summary>
    private List<InnerParam> _data = new List<InnerParam>();
    public string itemIcon; //使用的item icon
    public string bindCashIcon;  //10信用点图标
    public string cashIcon;     //10元宝图标

    #region 【自动生成代码】

    // Auto generate code for DlgBountyTask

    public GameObject _unFinishedDesObj;
    public GameObject _finishedDesObj;
    public UILabel _unfinishedDes;
    public UISprite _requiredItemIcon;
    public UILabel _requiredCount;
    public DlgButton _helpBtn;

    #endregion

    /// <summary>
    /// The cooldown is 1500 ms. Tick grays the refresh button until the counter is full, and
    /// JustSendRefreshMessage restarts it with Reset(false) after each refresh is sent.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
        _btnDisableCnt.period = 1500;
        _btnDisableCnt.Reset(true);
        Refresh();
        if (_helpBtn != null)
        {
            _helpBtn.SetOnClickCallback(HelpBtnCallBack);
        }
    }

    private void HelpBtnCallBack()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgBountyHelp>();
    }

    /// <summary>
    /// Advanced by Tick in milliseconds. ClickForRefreshCallBack ignores clicks until IsFull.
    /// </summary>
    private UECounter _btnDisableCnt = new UECounter();

    protected override void Tick()
    {
        base.Tick();
        // Converts seconds to milliseconds, truncating. For example, 0.0167 s becomes 16.
        var deltaTime = (uint)(Time.deltaTime * 1000);
        if (_btnDisableCnt.IsFull())
        {
            _refreshBtn.SetGray(false);
        }
        else
        {
            _btnDisableCnt.IncCounter(deltaTime);
            _refreshBtn.SetGray(true);
        }
    }

    /// <summary>
    /// Counts finished tasks in _data. When all are finished, the finished text shows; an empty
    /// list also counts, since 0 &gt;= 0. Otherwise the count is formatted into
    /// BOUNTY_COMPLETE_COUNT. With no task manager, both texts are hidden.
    /// </summary>
    private void RefreshMainUI()
    {
        var taskMan  = UEGlobal.GetHostTaskMan();
        if (taskMan != null)
        {
            var count = 0;
            for (var i = 0; i < _data.Count; ++i)
            {
                if (taskMan.IsTaskComplete(_data[i].taskID, TaskType.TT_FINISHED))
                {
                    count++;
                }
            }

            if (count >= _data.Count)
            {
                _finishedDesObj.SetActive(true);
                _unFinishedDesObj.SetActive(false);
            }
            else
            {
                _finishedDesObj.SetActive(false);
                _unFinishedDesObj.SetActive(true);
                _unfinishedDes.text = String.Format(UEGlobal.GetString("BOUNTY_COMPLETE_COUNT"), count.ToString());
            }
        }
        else
        {
            _finishedDesObj.SetActive(false);
            _unFinishedDesObj.SetActive(false);
        }
    }

    public void Refresh()
    {
        _data.Clear();

		// Fake entries are kept only when adventureLV exactly equals the host's adventure level.
		var lv = UEGlobal.GetHostAdventureLv() ;
		List<UIDataBountyTaskFake> lstBountyTaskFake = UIDataUtil.GetLstBountyTaskFake() ;
		if (lstBountyTaskFake != null) {
			for (int i = 0; i < lstBountyTaskFake.Count; i++) {
				if(lv == lstBountyTaskFake[i].adventureLV)
				{
					InnerParam data = new InnerParam();
					data.taskID = (uint)lstBountyTaskFake[i].taskId;
					data.isFake = true;
					data.bgIcon = lstBountyTaskFake[i].bgIcon;
					data.conditionTaskID = (uint)lstBountyTaskFake[i].traceCondition;
					_data.Add(data);
				}
			}
		}
		
		// The real list is used only when no fake entry matched, and only then is the refresh
		// button shown.
		if (_data.Count < 1)
		{
		    var lstBountyTask = UIDataUtil.GetLstBountyTask();
		     if(lstBountyTask != null)
		    {
		        for (var i = 0; i < lstBountyTask.Count; i++)
		        {
		            var tempData = new InnerParam();
		            tempData.taskID = (uint) lstBountyTask[i].taskID;
		            tempData.isFake = false;
		            _data.Add(tempData);
		        }
		    }
            _refreshBtn.Show();
		}
        else
        {
            _refreshBtn.Hide();
        }

        // Init sets the row count, and UpdateView has the scroll view call OnCreateScrollCell for
        // each visible row.
        _scrollView.Init(_data.Count, OnCreateScrollCell);
        _scrollView.UpdateView();
        RefreshMainUI();
        _refreshBtn.SetOnClickCallback(ClickForRefreshCallBack);
		
		//物品刷新
		UpdateRequiredItemUI();
    }
	
	//更新所需物品的UI
	private void UpdateRequiredItemUI()
	{
		//默认为不显示
		_requiredItemIcon.alpha = 0f;
        // Hidden by default. The icon stays hidden if the treasure data or the special ID config
        // is missing.
        _requiredCount.text = string.Empty;
		
		UEHostTreasure host_treasure = UEGlobal.GetHostTreasure();
		if( null == host_treasure ){ return ; }
		
		//读取配置信息
		SPECIAL_ID_CONFIG special_config = UEDataUtil.GetSpecialIDConfig();
		if( null == special_config ){ return ; }
		// Shared with JustSendRefreshMessage. ClickForRefreshCallBack recomputes it before any
		// refresh is sent.
		useItem = false ;//默认为不使用
		
		int count = 0 ;
		UEHostPackSet hostPack = UEGlobal.GetHostPackSet();
		if( hostPack != null ){
			 count = hostPack.GetItemNum( special_config.refresh_bounty_task_tid, true ); 
			 if( count > 0 ){
				useItem = true ;	 
			 }
		}
		
		//先扣除物品,后扣除10绑元宝(优先使用绑定元宝的逻辑)
		if( useItem ){
			
			UEUITools.SetSpriteName( _requiredItemIcon, itemIcon ) ;	
			_requiredItemIcon.alpha = 1f ;
        	// Shows one item out of the owned count. For example, 3 refresh items give "1/3".
        	_requiredCount.text = "1/" + count.ToString() ;
			
		}else{
			//检查是否有绑定10元宝,
			long validNum = 0;
			// Icon choice goes in order: bind cash if CheckBindCash passes, else cash if CheckCash
			// passes, else bind cash as the default. With a cost of 10, 0 bind cash and 50 cash,
			// the cash icon shows with "10/50".
			if ( host_treasure.CheckBindCash( special_config.refresh_bounty_task_cash)) {
				validNum = host_treasure.BindCash;
				
				UEUITools.SetSpriteName( _requiredItemIcon, bindCashIcon ) ;	
				_requiredItemIcon.alpha = 1f ;
			}
			
			//在检查是否有10元宝
			long remCash = 0;
			if( validNum < 1 && host_treasure.CheckCash( special_config.refresh_bounty_task_cash,ref remCash,false,false)){
				validNum = host_treasure.Cash ;
				
				UEUITools.SetSpriteName( _requiredItemIcon, cashIcon ) ;	
				_requiredItemIcon.alpha = 1f ;
			}
			
			//缺省显示绑定元宝10个
			if( validNum < 1 ){
				validNum = host_treasure.BindCash;
				
				UEUITools.SetSpriteName( _requiredItemIcon, bindCashIcon ) ;	
				_requiredItemIcon.alpha = 1f ;
			}
			
			_requiredCount.text = special_config.refresh_bounty_task_cash.ToString() + "/" + validNum.ToString();
		}
	}

    //item的更新回调函数
    public void OnCreateScrollCell(DlgGridCell item, int index)
    {
        if (null == _data)
        {
            return;
        }
        var realItem = item.GetComponent<DlgBountyTaskCell>();
        // Each cell keeps the same InnerParam instance plus two callbacks into this dialog.
        if (realItem != null) realItem.Init(index, _data[index], ClickForMoreInfoCallBack, ClickForGetAwardCallBack);
    }

    /// <summary>
    /// Sets the traced bounty task, closes every panel, then closes DlgActivityMain if it is still
    /// found.
    /// </summary>
    private void ClickForMoreInfoCallBack(InnerParam bountyTask)
    {
        var hostTask = UEGlobal.GetHostTaskMan();
        if (hostTask == null)
        {
            return;
        }
        hostTask.SetTraceBountyTask(bountyTask.taskID);
        DlgPanel.CloseAll();
        var activitiyPanel = UEGlobal.GetUIMan().GetDialog<DlgActivityMain>();
        if (activitiyPanel != null)
        {
            activitiyPanel.Close();
        }
    }

    private void ClickForGetAwardCallBack(InnerParam data)
    {
        // Only sends the request. The list is redrawn when the server answers through
        // ServerFinishedCallBack.
        UEC2SCmd.UEGSC2STaskNotify(TaskNotifyType.GetReward, data.taskID);
    }

    /// <summary>
    /// Set by UpdateRequiredItemUI and ClickForRefreshCallBack, and read by JustSendRefreshMessage
    /// to choose between the item path and the cash path.
    /// </summary>
    private bool useItem = false;	//是否使用物品刷新 
    private void ClickForRefreshCallBack()
    {
        // Clicks during the cooldown are ignored without any notice.
        if (!_btnDisableCnt.IsFull())
        {
            return;
        }
        var hostTask = UEGlobal.GetHostTaskMan();
        if (hostTask == null)
        {
            return;
        }

        var tempCash = UEGlobal.GetHostTreasure();
        if (tempCash == null)
        {
            return;
        }
        var specialConfig = UEDataUtil.GetSpecialIDConfig();
        if (specialConfig == null)
        {
            return;
        }

        if (hostTask != null)
        {
            var count = 0;
            for (var i = 0; i < _data.Count; ++i)
            {
                if (hostTask.IsTaskComplete(_data[i].taskID, TaskType.TT_FINISHED))
                {
                    count++;
                }
            }

            // A refresh is refused when every listed task is finished, including when the list is
            // empty.
            if (count == _data.Count) //这种情况就全是已完成需要更新
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("BOUNTY_NOTIFY_CAN_NOT_REFRESH"), DlgTipMan.MessageType.ERROR);
                return;
            }
        }
		
		// Recomputed from the current pack so the send path uses up-to-date item counts rather
		// than the state from the last Refresh.
		useItem = false;
		bool checkRefresh = false;
		UEHostPackSet hostPack = UEGlobal.GetHostPackSet();
		if( hostPack != null ){
			int count = hostPack.GetItemNum( specialConfig.refresh_bounty_task_tid, true );
			if( count > 0 ){
				useItem = true ;
				checkRefresh = true;
			}
		}
		
		//如果没有物品,那么检查是否有10元宝或10绑定元宝
		if( !useItem ){
			
            // This call passes true as its third argument, while UpdateRequiredItemUI passes false
            // for the same cost.
            long remCash = 0;
			//检查是否有10绑定或10元宝支付
			if( tempCash.CheckCash(specialConfig.refresh_bounty_task_cash, ref remCash,true,false) ){
				
				checkRefresh = true ;
			}
		}
		
		//什么都没有类型
		if( !checkRefresh ){
			UEGlobal.ShowNotify(UEGlobal.GetString("BOUNTY_NOTIFY_NOT_ENOUGH_ITEM"), DlgTipMan.MessageType.ERROR);
			return;
		}
		
         // If any task still has a claimable reward, the player confirms first. OK goes through
         // DelegateRefreshCallBack to JustSendRefreshMessage.
         var found = false;
         for (var i = 0; i < _data.Count; ++i)
         {
             if (hostTask.CanGetTaskAward(_data[i].taskID))
             {
				
                 found = true;
                 break;
             }
         }

         if(found)
         {
             UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, UEGlobal.GetString("BOUNTY_CONFIRM_BOX_CONTENT"), UEGlobal.GetString("BOUNTY_CONFIRM_BOX_TITLE"), DelegateRefreshCallBack);
         }
         else
         {
			this.JustSendRefreshMessage();
         }
         
    }
    
    //需要刷新时的提示回调函数
    private void DelegateRefreshCallBack(DlgMsgBox.MB_BUTTON whickBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (whickBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            this.JustSendRefreshMessage();
        }
    }
	
	//直接发送刷新消息
	private void JustSendRefreshMessage(){
		// The item path sends at once. The cash path checks the cash again and asks a second
		// confirmation showing the cost, so a cash refresh with unclaimed rewards shows two boxes.
		if(useItem)
		{
			UEC2SCmd.UEGSC2STaskNotify(TaskNotifyType.DoRefresh, 0);
            _btnDisableCnt.Reset(false);
		}
		else
		{
			UEHostTreasure tempCash = UEGlobal.GetHostTreasure();
			if (tempCash == null)
			{
				return;
			}
			var specialConfig = UEDataUtil.GetSpecialIDConfig();
			if (specialConfig == null)
			{
				return;
			}
			
			
			//检查是否有10绑定或10元宝支付
            long remCash = 0;
			bool checkRefresh = tempCash.CheckCash(specialConfig.refresh_bounty_task_cash, ref remCash,true,false);
			string desBuffer = string.Empty;
			if (false == checkRefresh)
			{
				UEGlobal.ShowNotify(UEGlobal.GetString("BOUNTY_NOTIFY_NOT_ENOUGH_ITEM"), DlgTipMan.MessageType.ERROR);
				return;
			}
			desBuffer = string.Format(UEGlobal.GetString("CASH_PAY_CONFIRM_BOUNTYTASKREFRESH"),specialConfig.refresh_bounty_task_cash.ToString());
			
			//弹出确认窗口
			UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, desBuffer, string.Empty,
				(whichBtn, info1, info2, info3) =>
				{
					if (whichBtn == DlgMsgBox.MB_BUTTON.OK) //点击了确定按钮
					{
						// The cooldown restarts only after the player accepts; cancelling leaves
						// the button usable.
						UEC2SCmd.UEGSC2STaskNotify(TaskNotifyType.DoRefresh, 0);
						_btnDisableCnt.Reset(false);
					}
				});
		}
	}
    #region 服务器消息回调

    //在刷新当前界面时放在此回调
    public void ServerFinishedCallBack(uint taskID)
    {
        // Rebuilds only when the reported task is in the current list. Other task IDs are ignored.
        if (null == _data)
        {
            return;
        }
        for (var i = 0; i < _data.Count; ++i)
        {
			if (_data[i].taskID == (int)taskID) 
			{
				Refresh();
				return;
			}
        }
        
    }

    /// <summary>
    /// Rebuilds unconditionally, whatever taskID is passed, and plays tween -1 on the dialog.
    /// </summary>
    public void ServerRefreshCallBack(uint taskID)
    {
        Refresh();
        UEUITools.PlayTween(gameObject, -1, true);
    }

    #endregion

    protected override void OnDestroy()
    {
        base.OnDestroy();
        _data = null;
    }
}

#endregion
