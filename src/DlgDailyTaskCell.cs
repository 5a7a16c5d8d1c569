/*
 * Binds one daily-task row in a scroll list. Init stores the task data and the parent's click
 * handler, wires the wipe-out buttons, and redraws the row through ResetUI and then RefreshUI. The
 * row's layout depends on the task state: an in-progress task may offer a wipe-out (decided by
 * CheckWipeoutOpen) or a more-info button, while a completed task shows the gold frame and a
 * get-award button. The go, more-info and get-award buttons all hand the row's data back to the
 * parent. The wipe-out button instead checks the item and weekly limits itself and sends the
 * command.
 */
using UnityEngine;
using System;

public class DlgDailyTaskCell : DlgScrollCell
{
    # region Private Members
    /// <summary>
    /// Parent handler given in Init. The go, more-info and get-award buttons call it with _data,
    /// and OnDestroy drops it.
    /// </summary>
    private Action<UETaskUIMan.DailyTaskParam> _clickBtnCallBack = null;
    private UETaskUIMan.DailyTaskParam _data = null;
    # endregion

    # region Public Members
    public GameObject WipeoutNode;
    public UISprite WipeoutItemIcon;
    public UILabel WipeoutItemLabel;
    public DlgButton WipeoutBtn;

    public DlgButton WipeOutGoBtn;

    public UILabel _name;
    public UILabel _des;
    public DlgAwardCell _award1;
    public DlgAwardCell _award2;
    public DlgAwardCell _award3;
    public DlgButton _moreInfoBtn;
    public DlgButton _getAwardBtn;

    public GameObject _frameWhite;
    public GameObject _frameGold;

    public GameObject _bgGold;

    public UILabel _scoreState;
    #endregion

    #region Public
    /// <summary>
    /// Can run again on the same cell with different data. ResetUI, called from RefreshUI, clears
    /// the widgets left from the previous binding, and the button callbacks are set again each
    /// time.
    /// </summary>
    public void Init(int index, UETaskUIMan.DailyTaskParam data, Action<UETaskUIMan.DailyTaskParam> callBack)
    {
        Index = index;
        _data = data;
        _clickBtnCallBack = callBack;
        
        if (WipeoutBtn != null)
        {
            WipeoutBtn.SetOnClickCallback(WipeoutBtnOnClick);
        }

        if (WipeOutGoBtn != null)
        {
            WipeOutGoBtn.SetOnClickCallback(ClickBtnCallBack);
        }

        RefreshUI();
    }
    #endregion    

    #region Private
    private void RefreshUI()
    {
        // Without data the row keeps whatever it last showed; it is not reset.
        if (_data == null)
        {
            return;
        }
        ResetUI();
        _name.text = _data.name;

        // An empty description leaves the blank text that ResetUI set.
        if (!string.IsNullOrEmpty(_data.des))
        {
            _des.text = _data.des;
        }
        // Progress shows only when there is a maximum; for example, curScore 3 and maxScore 5 give
        // "3/5". Otherwise the label stays empty.
        if (_data.maxScore > 0)
        {
            _scoreState.text = _data.curScore.ToString() + "/" + _data.maxScore.ToString();
        }
        if (_award1 != null)
        {
            _award1.InitAward(_data.awardType1, _data.awardCount1, (uint)_data.awardID1);
        }
        if (_award2 != null)
        {
            _award2.InitAward(_data.awardType2, _data.awardCount2, (uint)_data.awardID2);
        }
        if (_award3 != null)
        {
            _award3.InitAward(_data.awardType3, _data.awardCount3, (uint)_data.awardID3);
        }
        
        // state is an int, so it is compared against the status enum values cast to int. An
        // unknown value leaves the reset layout.
        switch (_data.state)
        {
            case (int)UETaskUIMan.DailyTaskStatus.doing:
                _frameWhite.SetActive(true);
                _frameGold.SetActive(false);
                _bgGold.SetActive(false);

                // CheckWipeoutOpen also fills in the wipe-out item's icon and count, so it runs
                // before WipeoutNode is shown.
                if (CheckWipeoutOpen())
                {
                    if (WipeoutNode != null)
                    {
                        WipeoutNode.SetActive(true);
                    }
                    // Tasks with help_type 2 get neither the go button nor the more-info button.
                    if (_data.data.help_type != 2)
                    {
                        WipeOutGoBtn.Show();
                    }
                }
                else
                {
                    if (_data.data.help_type != 2)
                    {
                        _moreInfoBtn.Show();
                        _moreInfoBtn.SetOnClickCallback(ClickBtnCallBack);
                    }
                }
                break;
            case (int)UETaskUIMan.DailyTaskStatus.completed:
                _frameWhite.SetActive(false);
                _frameGold.SetActive(true);
                _bgGold.SetActive(true);

                _getAwardBtn.Show();
                _getAwardBtn.SetOnClickCallback(ClickBtnCallBack);
                if (WipeoutNode != null)
                {
                    WipeoutNode.SetActive(false);
                }
                break;
            // Received tasks are not expected in this list; this case only logs an error and keeps
            // the reset layout.
            case (int)UETaskUIMan.DailyTaskStatus.received:
                BelraVex.UELogMan.LogError("finished daily task should not be displayed!", BelraVex.LoggerFile.LF_DEFAULT);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Decides whether the wipe-out option is offered. The host needs a landmark and a maid, and
    /// the task must have task_type 1 and a wipe-out entry for its ID. When the required item is
    /// found, this also writes its icon and count into the wipe-out widgets.
    /// </summary>
    private bool CheckWipeoutOpen()
    {
        UEHostTask task = UEGlobal.GetHostTaskMan();
        UEHomeLandMan homeLandMan = UEGlobal.GetHomelandMan();
        if (task != null && homeLandMan != null)
        {
            if (!homeLandMan.IsHostHaveLandMark())
            {
                return false;
            }
            if (!homeLandMan.GetHostHomeInfo().ishavemaid)
            {
                return false;
            }
            if (_data.data.task_type != 1)
            {
                return false;
            }
            
            WIPEOUT_WEEK_TASK_CONFIG.TASK_INFO wipeOutInfo = new WIPEOUT_WEEK_TASK_CONFIG.TASK_INFO();
            if (!task.GetWeekTaskWipeOutInfo((uint)_data.data.taskID, ref wipeOutInfo))
            {
                return false;
            }

            UEIvtrItem ivrtItem = UEDataUtil.GetIvrtInfo(wipeOutInfo.item_tid);
            if (ivrtItem != null)
            {
                if (WipeoutItemIcon != null)
                {
                    UEUITools.SetSpriteName(WipeoutItemIcon, ivrtItem.GetIconName(), UEUITools.SpriteSetType.None);
                }
                if (WipeoutItemLabel != null)
                {
                    WipeoutItemLabel.text = wipeOutInfo.item_num.ToString();
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Decides whether a wipe-out may be sent now. The livability level must be readable, the
    /// weekly wipe-out count must be below that level's maximum, and the pack must hold enough of
    /// the required item. When showNotify is set, the count and item failures post an error tip.
    /// </summary>
    private bool CheckCanWipeout(bool showNotify = false)
    {
        UEHostTask task = UEGlobal.GetHostTaskMan();
        UEHomeLandMan homeLandMan = UEGlobal.GetHomelandMan();
        if (task != null && homeLandMan != null)
        {
            HOME_LIVABLE_LEVEL_CONFIG.livable_info livableLevelInfo = new HOME_LIVABLE_LEVEL_CONFIG.livable_info();
            int ret = homeLandMan.GetLivabilityLv(ref livableLevelInfo);
            if (ret == -1)
            {
                return false;
            }

            // For example, with a maximum of 3 and WipeoutWeekTaskTime already at 3, the wipe-out
            // is refused.
            if (task.WipeoutWeekTaskTime >= livableLevelInfo.wipeout_week_task_max_num)
            {
                if (showNotify)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("WIPEOUT_WEEK_ERRO_TIME"), DlgTipMan.MessageType.ERROR, false);
                }
                
                return false;
            }

            WIPEOUT_WEEK_TASK_CONFIG.TASK_INFO wipeOutInfo = new WIPEOUT_WEEK_TASK_CONFIG.TASK_INFO();
            if (!task.GetWeekTaskWipeOutInfo((uint)_data.data.taskID, ref wipeOutInfo))
            {
                return false;
            }

            UEHostPackSet pack = UEGlobal.GetHostPackSet();
            if (pack != null)
            {
                int itemNum = pack.GetItemNum(wipeOutInfo.item_tid, true);
                // For example, if 2 items are needed, holding 2 passes and holding 1 fails.
                if (itemNum >= wipeOutInfo.item_num)
                {
                    return true;
                }
                else
                {
                    if (showNotify)
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("WIPEOUT_WEEK_ERRO_ITEM"), DlgTipMan.MessageType.ERROR, false);
                    }
                    return false;
                }
            }
        }
        
        // A missing task manager, homeland manager or pack refuses the wipe-out.
        return false;
    }

    private void ClickBtnCallBack()
    {
        if (_clickBtnCallBack != null)
        {
            _clickBtnCallBack(_data);
        }
    }
    /// <summary>
    /// Returns the row to a blank layout before each refresh. The frames and gold background are
    /// not touched here; only the state switch in RefreshUI sets them.
    /// </summary>
    private void ResetUI()
    {
        _moreInfoBtn.Hide();
        _getAwardBtn.Hide();
        _name.text = string.Empty;
        _award1.Hide();
        _award2.Hide();
        _des.text = string.Empty;
        _scoreState.text = string.Empty;

        if (WipeoutNode != null)
        {
            WipeoutNode.SetActive(false);
        }
        if (WipeOutGoBtn != null)
        {
            WipeOutGoBtn.Hide();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Drops the parent's handler so the destroyed cell no longer references the panel.
        _clickBtnCallBack = null;
    }
    #endregion

    #region Handler

    /// <summary>
    /// Sends the wipe-out command only after CheckCanWipeout passes, showing error tips when it
    /// fails. The row is not redrawn here.
    /// </summary>
    void WipeoutBtnOnClick()
    {
        if (CheckCanWipeout(true))
        {
            UEC2SCmd.WipeoutWeekTask(_data.data.taskID);            
        }
    }

    #endregion
}
