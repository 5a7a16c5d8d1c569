/*
 * Renders one bounty task row. Init stores the shared InnerParam and the dialog's callbacks, then
 * RefreshData clears every widget and sets its state from one of three cases: the task is active,
 * a fake task is inactive, or a real task is inactive, which is taken to mean finished. Next it
 * fills the quality letter and colors, the VIP exp bonus, the background texture, level, exp and
 * the name and description. The wipeout buttons choose between a cash and an item variant based on
 * VIP level and item count. Their clicks open a YES_NO box carrying taskID in info1, and
 * confirming sends a Wipeout notify.
 */
using System;
using Games.GlobeDefine;
using GameClient;
using UnityEngine;

#region delegate

public class DlgBountyTaskCell : DlgScrollCell
{
    #region 【自动生成代码】

    public UILabel _qualityText;
    public UILabel _qualityBackText;
    public UITexture _bgIcon;
    public UILabel _targetQualityDes;
    public UILabel _targetName;
    public UILabel _targetDes;
    public UILabel _rewardExp;
    public DlgButton _infoBtn;
    public DlgButton _getRewardBtn;
	public DlgButton WipeoutBtn;
	public DlgButton WipeoutItemBtn;
    public UILabel WipeoutItemCostLabel;
    public UILabel WipeoutCostLabel;
    public UILabel _doneLabel;
    public UILabel _doingLabel;
    
    public Color _colorD;
    public Color _colorC;
    public Color _colorB;
    public Color _colorA;
    public Color _colorS;
    /// <summary>
    /// Per-quality text colors. The back label reuses the same RGB with alpha _textBackAlpha.
    /// </summary>
    public Color _textColorD;
    public Color _textColorC;
    public Color _textColorB;
    public Color _textColorA;
    public Color _textColorS;

    #endregion

    /// <summary>
    /// The same instance held in DlgBountyTask._data, not a copy.
    /// </summary>
    private DlgBountyTask.InnerParam _data;
    private Action<DlgBountyTask.InnerParam> _getAwardCallBack;
    private Action<DlgBountyTask.InnerParam> _moreInfoCallBack;
    /// <summary>
    /// Alpha for the back quality label. For example, 0.5 draws a half-transparent copy of the
    /// letter.
    /// </summary>
    public float _textBackAlpha = 0.5f;
    public UISprite _vipIcon;
	public UILabel _vipExpAddLabel;
	/// <summary>
	/// Called from DlgBountyTask.OnCreateScrollCell. RefreshData runs before the wipeout click
	/// handlers are attached, and the cash cost label is read from wipeout_bounty_task_cash.
	/// </summary>
	public void Init(int index, DlgBountyTask.InnerParam data, Action<DlgBountyTask.InnerParam> moreInfoCallBack, Action<DlgBountyTask.InnerParam> getAwardCallBack)
    {
        Index = index;
        _data = data;
        _moreInfoCallBack = moreInfoCallBack;
        _getAwardCallBack = getAwardCallBack;
        RefreshData();
        if (WipeoutBtn != null)
        {
            WipeoutBtn.SetOnClickCallback(WipeoutBtnOnClick);
        }
		
		if (WipeoutItemBtn != null)
		{
			WipeoutItemBtn.SetOnClickCallback(WipeoutItemBtnOnClick);
		}
        if (WipeoutCostLabel != null && UEDataUtil.GetSpecialIDConfig() != null)
        {
            WipeoutCostLabel.text = UEDataUtil.GetSpecialIDConfig().wipeout_bounty_task_cash.ToString();
        }
    }

    /// <summary>
    /// The confirm box opens only when CheckCash passes. taskID travels boxed in info1, and
    /// CallbackBuy unboxes it with (uint), matching its uint type.
    /// </summary>
    private void WipeoutBtnOnClick()
    {
        var self = UEGlobal.GetHostTreasure();
        var cfg = UEDataUtil.GetSpecialIDConfig();
        if (self != null && cfg != null && _data != null)
        {
            long remCash = 0;
            if (self.CheckCash(cfg.wipeout_bounty_task_cash, ref remCash, true, true))
            {
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO,
                    string.Format(UEGlobal.GetString("WIPEOUT_BOUNTY_COST_CASH"), cfg.wipeout_bounty_task_cash), string.Empty,
                    CallbackBuy, _data.taskID, null, null, false, false, false);
            }
        }
        
    }

    private void CallbackBuy(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK && _data != null)
        {
             UEC2SCmd.UEGSC2STaskNotify(TaskNotifyType.Wipeout, (uint)info1);
        }
    }

	//物品消除协崔
	private void WipeoutItemBtnOnClick(){
		
		var self = UEGlobal.GetHostTreasure();
        var cfg = UEDataUtil.GetSpecialIDConfig();
		if (self != null && cfg != null && _data != null)
        {
			
			// The cost depends on VIP level. GetHostItemWipeOutNum yields -1 when there is no host
			// user.
			int costNum = this.GetHostItemWipeOutNum();
			int hostNum = UEGlobal.GetHostPackSet().GetItemNum((uint)cfg.wipeout_bounty_task_item_id,true);
			
			string itemName = null;
			var item = UEDataUtil.GetIvrtInfo ((uint)cfg.wipeout_bounty_task_item_id);
			if( item != null ){
				itemName = item.Name;
			}

			// Without enough items, the click does nothing.
			if( hostNum >= costNum ){
				
                
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO,
					string.Format(UEGlobal.GetString("WIPEOUT_BOUNTY_COST_ITEM"), costNum,itemName), string.Empty,
                    CallbackItemBuy, _data.taskID, null, null, false, false, false);	
			}
			
		} 
	}
	
	//通过物品消除
	
	private void CallbackItemBuy(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null){
		if (whichBtn == DlgMsgBox.MB_BUTTON.OK && _data != null)
        {
             UEC2SCmd.UEGSC2STaskNotify(TaskNotifyType.Wipeout, (uint)info1);
        }
	}
	
    public void RefreshData()
    {
        ResetData();
        if (_data == null)
        {
            return;
        }
        var hostTask = UEGlobal.GetHostTaskMan();
        if (hostTask == null)
        {
            return;
        }
        var taskMan = UEGlobal.GetTaskMan();
        if (taskMan == null)
        {
            return;
        }

        
        uint tempQuality = 0;
        uint subTargetIndex = 0;
        UETaskDef.UETask.TaskTarget tempTarget = null;

        // The traced row shows the doing label in place of the info button.
        var isSelectedTask = hostTask.GetTraceTaskID() == _data.taskID;

        // A fake task that is neither finished nor claimable enables the info button only once
        // conditionTaskID is finished. Otherwise the button is grayed, and its click only shows
        // the BOUNTY_FAKE_CONDITION_NOTIFY error.
        if (_data.isFake && !hostTask.IsTaskComplete(_data.taskID, TaskType.TT_FINISHED)
            && !hostTask.CanGetTaskAward(_data.taskID))
        {
            ShowWipeoutBtn(false);
            
            bool showInfoBtn = hostTask.IsTaskComplete(_data.conditionTaskID, TaskType.TT_FINISHED);
            if (showInfoBtn)
            {
                if (isSelectedTask)
                {
                    _doingLabel.alpha = 1.0f;
                }
                else
                {
                    _infoBtn.Show();
                     _infoBtn.SetOnClickCallback(OnClickMoreInfo);
                }
            }
            else
            {
                _infoBtn.Show();
                _infoBtn.SetGray(true);
                _infoBtn.SetOnClickCallback(OnClickFakeMoreInfo);
            }
            ShowWipeoutBtn(false);
        }

        // For an active task, a fake row uses the template's first target. A real row uses
        // subTargetIDList[0] as the index into the bounty targets looked up later.
        var tempTask = hostTask.GetActiveTaskByID(_data.taskID);
        if (tempTask != null)
        {
            tempQuality = tempTask.quality;
            subTargetIndex = 0;
            if (_data.isFake)
            {
                tempTarget = tempTask.taskTemp.taskTargets[0];
                
                if (hostTask.CanGetTaskAward(_data.taskID))
                {
                    _getRewardBtn.Show();
                    _getRewardBtn.SetOnClickCallback(OnClickGetAward);
                }
                ShowWipeoutBtn(false);
            }
            else
            {
                // A real active task that is not yet claimable also gets the wipeout buttons,
                // according to ShowWipeoutBtn's VIP and item rules.
                subTargetIndex = tempTask.subTargetIDList[0];
                if (hostTask.CanGetTaskAward(_data.taskID))
                {
                    _getRewardBtn.Show();
                    _getRewardBtn.SetOnClickCallback(OnClickGetAward);
                    ShowWipeoutBtn(false);
                }
                else
                {
					// 如果能刷新那么也显示刷新按钮
                    ShowWipeoutBtn(true); 
                    if (isSelectedTask)
                    {
                        _doingLabel.alpha = 1.0f;
                    }
                    else
                    {
                        _infoBtn.Show();
                        _infoBtn.SetOnClickCallback(OnClickMoreInfo);
                    }
                }
            }
        }
        else if (_data.isFake)
        {
            // An inactive fake task takes quality and its first target from the template, and
            // shows the done label only if it is finished.
            var tempBaseData = taskMan.GetTaskTempByID(_data.taskID);
            if (tempBaseData != null)
            {
                tempQuality = tempBaseData.taskQuality;
                subTargetIndex = 0;
                tempTarget = tempBaseData.taskTargets[(int)subTargetIndex];
                if (hostTask.IsTaskComplete(_data.taskID, TaskType.TT_FINISHED))
                {
                    _doneLabel.alpha = 1.0f;;
                }
            
            } 
            ShowWipeoutBtn(false);
        }
        else
        {
            // An inactive real task is treated as finished: quality and sub target index come from
            // its finish state. If that is missing, only an error is logged, and the quality stays
            // 0.
            var conditionInfo = hostTask.GetBountyFinishState(_data.taskID);
             
            
            if (conditionInfo == null)
            {
                BelraVex.UELogMan.LogError(
                    "do not have bounty task, id = " + _data.taskID + " and this bounty task is not finished!",
                    BelraVex.LoggerFile.LF_DEFAULT);
            }
            else
            {
                tempQuality = conditionInfo.quality;
                subTargetIndex = conditionInfo.subTargetIndex;
                _doneLabel.alpha = 1.0f;
            }

        }
        var isAOrS = false;
        // A quality outside D to S matches no case, so _qualityText keeps the empty text from
        // ResetData.
        switch ((UETaskDef.TaskQuality)tempQuality)
        {
                case UETaskDef.TaskQuality.D:
                {
                    _qualityText.text = "D";
                    _qualityBackText.text = "D";
                    _qualityText.color = _textColorD;
                    _qualityBackText.color = new Color(_textColorD.r, _textColorD.g, _textColorD.b, _textBackAlpha);
                    break;
                }
                case UETaskDef.TaskQuality.C:
                {
                    _qualityText.text = "C";
                    _qualityBackText.text = "C";
                    _qualityText.color = _textColorC;
                    _qualityBackText.color = new Color(_textColorC.r, _textColorC.g, _textColorC.b, _textBackAlpha);
                    break;
                }
                case UETaskDef.TaskQuality.B:
                {
                    _qualityText.text = "B";
                    _qualityBackText.text = "B";
                    _qualityText.color = _textColorB;
                    _qualityBackText.color = new Color(_textColorB.r, _textColorB.g, _textColorB.b, _textBackAlpha);
                    break;
                }
                case UETaskDef.TaskQuality.A:
                {
                    _qualityText.text = "A";
                    _qualityBackText.text = "A";
                    _qualityText.color = _textColorA;
                    _qualityBackText.color = new Color(_textColorA.r, _textColorA.g, _textColorA.b, _textBackAlpha);
                    break;
                }
                case UETaskDef.TaskQuality.S:
                {
                    _qualityText.text = "S";
                    _qualityBackText.text = "S";
                    _qualityText.color = _textColorS;
                    _qualityBackText.color = new Color(_textColorS.r, _textColorS.g, _textColorS.b, _textBackAlpha);
                    isAOrS = true;
                    break;
                }
        }

		
		// VIP level 0 is used when the VIP info is missing.
		int myVip = UEGlobal.GetVipInfo() != null ? UEGlobal.GetVipInfo().VipLevel : 0;

		if (_vipIcon != null && _vipExpAddLabel != null) {
            if (isAOrS)
            {
                _vipExpAddLabel.active = true;
                _vipIcon.active = true;
                _vipExpAddLabel.text = UEHostVip.GetShowExpString(UEHostVip.EXP_RATIO.BOUNTY_EXP_RATIO);

                // When the host's VIP gives the bonus, the host's own VIP icon shows. Otherwise
                // the icon of the first VIP level with the bonus shows, grayed, together with the
                // label.
                if (UEHostVip.IsMyVipHaveExpAddtion(UEHostVip.EXP_RATIO.BOUNTY_EXP_RATIO))
                {
                    UEUITools.SetSpriteName(_vipIcon, UEHostVip.GetVipIconName(myVip));
                    _vipIcon.SetGray(false);
                    _vipExpAddLabel.SetGray(false);
                }
                else
                {

                    UEUITools.SetSpriteName(_vipIcon, UEHostVip.GetVipIconName(UEHostVip.GetFirstExpHaveAddition(UEHostVip.EXP_RATIO.BOUNTY_EXP_RATIO)));
                    _vipIcon.SetGray(true);
                    _vipExpAddLabel.SetGray(true);
                }
                
            }
            else
            {
                _vipExpAddLabel.active = false;
                _vipIcon.active = false;
            }
        }

        // Real rows look up the target by subTargetIndex and take the background from the
        // BountyTaskTarget UI data. Fake rows use their own bgIcon.
        if (!_data.isFake)
        {
            tempTarget = taskMan.GetBountyTarget((int)subTargetIndex);
            var dic = UEGlobal.GetUIDataMan().GetDataDic(UIDataType.BountyTaskTarget);
            if (dic != null && dic.ContainsKey((int) subTargetIndex))
            {
                var data = dic[(int) subTargetIndex] as UIDataBountyTaskTarget;
                if (data != null)
                {
                    _bgIcon.mainTexture = UIUtility.LoadDungeonSprite(data.bgIcon);
                }
            }
        }
        else
        {
            _bgIcon.mainTexture = UIUtility.LoadDungeonSprite(_data.bgIcon);
        }

        if (tempTarget != null)
        {
            var tempTaskTemp = taskMan.GetTaskTempByID(_data.taskID);
            _targetQualityDes.text = tempTarget.level.ToString();
            if (tempTaskTemp != null)
            {
                if (!_data.isFake)
                {
                    // Exp is base points × quality factor × (2.5 + level × 1.6), truncated to
                    // long. For example, level 10 gives 2.5 + 16 = 18.5, so base 100 with factor 1
                    // shows 1850.
                    const int constA = 25;
                    const int constB = 16;
                    var tempExp = (long) (tempTaskTemp.GetExpAwardPoint()*
                                          UETaskDef.GetBountyTaskExpFactor((UETaskDef.TaskQuality) tempQuality)*
                                          ((long) constA/10.0f + tempTarget.level*(constB/10f)));
                    _rewardExp.text = tempExp.ToString();
                }
                else
                {
                    // Fake rows show the template's base exp with no quality or level scaling.
                    _rewardExp.text = tempTaskTemp.GetExpAwardPoint().ToString();
                }
            }

            var tempDes = taskMan.GetTaskDesStringByID(tempTarget.descriptID);
            // The description must hold exactly one '&', as "name&description". Any other split
            // count is logged, and both labels stay empty.
            var tempSplit = tempDes.Split('&');
            if (tempSplit.Length != 2)
            {
                BelraVex.UELogMan.LogError("bounty task des error! target index = " + subTargetIndex, BelraVex.LoggerFile.LF_DEFAULT);
            }
            else
            {
                _targetName.text = tempSplit[0];
                _targetDes.text = tempSplit[1];
            }
            
        }
        else
        {
            BelraVex.UELogMan.LogError(
                "bounty task error! can not find target, index = " + subTargetIndex + " is fake: " + _data.isFake,
                BelraVex.LoggerFile.LF_DEFAULT);
        }
    }

    /// <summary>
    /// Clears texts, hides both buttons and both status labels, ungrays the info button and hides
    /// the wipeout buttons, so each RefreshData starts from the same blank state.
    /// </summary>
    private void ResetData()
    {
        _qualityText.text = String.Empty;
        _targetQualityDes.text = String.Empty;
        _targetName.text = String.Empty;
        _targetDes.text = String.Empty;
        _rewardExp.text = String.Empty;
        _infoBtn.SetGray(false);
        _infoBtn.Hide();
        _getRewardBtn.Hide();
        _doingLabel.alpha = 0f;
        _doneLabel.alpha = 0f;
        ShowWipeoutBtn(false);
    }

    #region 回调函数

    /// <summary>
    /// Bound only to the grayed info button of a fake task whose condition task is not finished.
    /// </summary>
    private void OnClickFakeMoreInfo()
    {
        UEGlobal.ShowNotify(UEGlobal.GetString("BOUNTY_FAKE_CONDITION_NOTIFY"), DlgTipMan.MessageType.ERROR);
    }

    private void OnClickMoreInfo()
    {
        if (_data == null)
        {
            return;
        }
        if (_moreInfoCallBack != null)
        {
            _moreInfoCallBack(_data);
        }
    }

    private void OnClickGetAward()
    {
        if (_data == null)
        {
            return;
        }
        if (_getAwardCallBack != null)
        {
            _getAwardCallBack(_data);
        }
    }

    #endregion

    /// <summary>
    /// Dropping the callbacks leaves later clicks as no-ops through the null checks in
    /// OnClickMoreInfo and OnClickGetAward.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        _getAwardCallBack = null;
        _moreInfoCallBack = null;
    }

    /// <summary>
    /// Below wipeout_bounty_task_min_vip_level: with fewer items than the no-VIP count, the buttons
    /// are hidden; otherwise the item button shows that count. At or above that level: with too few
    /// items the cash button shows, otherwise the item button. For example, with a minimum VIP
    /// level of 3, level 2, a no-VIP count of 5 and 4 items, nothing shows. A missing host, config
    /// or pack leaves the buttons as they were.
    /// </summary>
    private void ShowWipeoutBtn(bool isShow)
    {
        if (WipeoutBtn != null)
        {
            if (isShow)
            {
                var host = UEGlobal.GetHostUser();
                var cfg = UEDataUtil.GetSpecialIDConfig();
                if (host != null && cfg != null)
                {
                    var hostPackSet = UEGlobal.GetHostPackSet();
                    if (hostPackSet != null)
                    {
                        int hostItemNum = hostPackSet.GetItemNum((uint)cfg.wipeout_bounty_task_item_id, true);
                        int itemNovip = cfg.wipeout_bounty_swap_item_novip;
                        int itemHasVip = cfg.wipeout_bounty_swap_item_vip;
                        if (host.VipInfo.VipLevel < cfg.wipeout_bounty_task_min_vip_level)
                        {
                            if (hostItemNum < itemNovip)
                            {
                                ShowWiptoutBtnInternal(false);
                            }
                            else
                            {
                                ShowWiptoutBtnInternal(true, false, itemNovip);
                            }
                        }
                        else
                        {
                            if (hostItemNum < itemHasVip)
                            {
                                ShowWiptoutBtnInternal(true, true);
                            }
                            else
                            {
                                ShowWiptoutBtnInternal(true, false, itemHasVip);
                            }
                        }
                    }
                }
                
            }
            else
            {
                ShowWiptoutBtnInternal(false);
            }
        }
    }

    /// <summary>
    /// Does nothing unless all four wipeout widgets are assigned. isBindCash picks the cash button;
    /// otherwise the item button shows with itemNum as its cost.
    /// </summary>
    private void ShowWiptoutBtnInternal(bool isShow, bool isBindCash = true, int itemNum = 0)
    {
        if (WipeoutBtn == null || WipeoutItemBtn == null || WipeoutItemCostLabel == null || WipeoutCostLabel == null)
        {
            return;
        }
        if (isShow)
        {
            if (isBindCash)
            {
                WipeoutBtn.Show(true);
                WipeoutItemBtn.Show(false);
            }
            else
            {
                WipeoutBtn.Show(false);
                WipeoutItemBtn.Show();
                WipeoutItemCostLabel.text = itemNum.ToString();
            }
        }
        else
        {
            WipeoutItemBtn.Show(false);
            WipeoutBtn.Show(false);
        }
    }

    /// <summary>
    /// Uses the same VIP-level rule as ShowWipeoutBtn, returning -1 when the host user or config is
    /// missing.
    /// </summary>
    private int GetHostItemWipeOutNum()
    {
        var itemNum = -1;
        var host = UEGlobal.GetHostUser();
        var cfg = UEDataUtil.GetSpecialIDConfig();
        if (host != null && cfg != null)
        {
            var itemNovip = cfg.wipeout_bounty_swap_item_novip;
            var itemHasVip = cfg.wipeout_bounty_swap_item_vip;
            itemNum = host.VipInfo.VipLevel < cfg.wipeout_bounty_task_min_vip_level ? itemNovip : itemHasVip;
        }
        return itemNum;
    }
}

#endregion
