/*
 * Shared base for dated task panels. RefreshData asks the task UI manager to fill _innerData and
 * notFinishedList for a given type. UIRefresh then writes the progress text and rebuilds the
 * scroll view with one cell per _innerData entry. Each cell is bound in OnCreateScrollCell and
 * reports clicks to ClickCellBtnCallBack, which navigates, opens a linked UI or claims a completed
 * task. A counter created in the constructor drives CheckRedPoint from Tick.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class DlgDatelyTaskBase : DlgPanel
{
    #region Private Members
    /// <summary>
    /// Accumulates elapsed milliseconds from Tick against a period of 500.
    /// </summary>
    UECounter mCounterForRedPoint;
    #endregion

    #region Public Members

    public UILabel _progressLabel;
    public DlgScrollView _dailyTaskScollView;   
    
    /// <summary>
    /// Filled by UETaskUIMan.RefreshData. Its order sets the cell indexes used by
    /// OnCreateScrollCell and FocusOnTask. OnDestroy sets both lists to null.
    /// </summary>
    public List<UETaskUIMan.DailyTaskParam> _innerData = new List<UETaskUIMan.DailyTaskParam>();
    public List<UETaskUIMan.DailyTaskParam> notFinishedList = new List<UETaskUIMan.DailyTaskParam>();

    #endregion

    #region Public Method

    public DlgDatelyTaskBase()
    {
        
        mCounterForRedPoint = new UECounter();
        mCounterForRedPoint.period = 500;
        mCounterForRedPoint.pause = false;
    }

    public void RefreshData(UETaskUIMan.TASK_DATELY_TYPE type)
    {
        UETaskUIMan taskUIMan = UEGlobal.GetTaskUIMan();
        if ( taskUIMan != null)
        {
           // Both lists are handed to the manager to be filled in place before UIRefresh reads
           // _innerData.
           taskUIMan.RefreshData(_innerData, notFinishedList, type);
            UIRefresh(type);
       }
    }
    #endregion

    #region Private Method
    private void UIRefresh(UETaskUIMan.TASK_DATELY_TYPE type)
    {
        UEHostTask hostTask = UEGlobal.GetHostTaskMan();
        UETaskMan taskMan = UEGlobal.GetTaskMan();
        UETaskUIMan taskUIMan = UEGlobal.GetTaskUIMan();
        if (hostTask == null || taskMan == null || taskUIMan == null)
        {
            return;
        }

        //处理每日日常进度显示
        String result = string.Empty;
        hostTask.GetDailyTaskCompleteResult(ref result, type);
        // The manager's result text is wrapped in parentheses for display.
        _progressLabel.text = "(" + result + ")";

        //填充活动列表
        _dailyTaskScollView.Init(_innerData.Count, OnCreateScrollCell, null);
        _dailyTaskScollView.UpdateView(-1);
    }

    public void OnCreateScrollCell(DlgGridCell item, int index)
    {
        if (_innerData == null)
        {
            return;
        }
        DlgDailyTaskCell cell = item.GetComponent<DlgDailyTaskCell>();
        if (cell != null )
       {
            cell.Init(index, _innerData[index], ClickCellBtnCallBack);
        }
    }

    /// <summary>
    /// Handles a cell button. For tasks in progress it acts on help_type, and for completed tasks
    /// it claims the award; any other state does nothing.
    /// </summary>
    private void ClickCellBtnCallBack(UETaskUIMan.DailyTaskParam param)
    {
        switch (param.state)
        {
            case (int)UETaskUIMan.DailyTaskStatus.doing:                        
                switch (param.data.help_type)
                {
                    case (int)UETaskUIMan.DailyTaskHelpType.OPEN_UI:
                        {
                            // help_content holds an integer link operation; text that does not
                            // parse is ignored.
                            int linkOpt = -1;
                            if (Int32.TryParse(param.data.help_content, out linkOpt))
                            {
                                if (UEGlobal.GetLinkOperateMan() != null)
                                {
                                    UEGlobal.GetLinkOperateMan().LinkOperate(linkOpt, string.Empty);
                                }
                            }                           
                            break;
                        }
                    case (int)UETaskUIMan.DailyTaskHelpType.NAV:
                        {
                            // help_content must split on commas into exactly four numbers. The
                            // first, truncated to int, is the second argument to NavToPos, and the
                            // other three are the target position. For example, "3,10.5,0,-20"
                            // navigates to (10.5, 0, -20) with 3. If any part fails to parse,
                            // there is no navigation.
                            string[] coordinates = param.data.help_content.Split(',');
                            if (coordinates.Length == 4)
                            {
                                float[] tempFloat = new float[4];
                                bool isParseFloat = true;
                                for (int i = 0; i < tempFloat.Length; i++)
                                {
                                    if (!float.TryParse(coordinates[i], out tempFloat[i]))
                                    {
                                        isParseFloat = false;
                                    }
                                }
                                if (isParseFloat)
                                {
                                    UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
                                    if (hostPlayer != null)
                                    {
                                        // The instruction carries the task ID and is passed to
                                        // NavToPos. When NavToPos returns false, the FSM's
                                        // AfterMoveInstr is cleared.
                                        UEHostInstr instrEnd = new UEHostInstr(UEHostInstr.INSTR_TYPE.INSTR_TASK, UEHostInstr.WAIT_TYPE.WAIT_TIME, 0);
                                        instrEnd.SetTaskParam((uint)param.data.taskID);
                                        if (!hostPlayer.NavToPos(new Vector3(tempFloat[1], tempFloat[2], tempFloat[3]), (int)tempFloat[0], instrEnd, false, true, false))
                                        {
                                            hostPlayer.FSM.AfterMoveInstr = null;
                                        }
                                    }
                                }
                            }
                            break;
                        }
                }
                break;
            case (int)UETaskUIMan.DailyTaskStatus.completed:
                {
                    // Task IDs 185 and 186 open DlgStrengthPoint with Free set instead of sending
                    // a notice. Every other completed task sends COMPLETE_TASK_ACT with its ID
                    // through UEC2SCmd.
                    if (param.data.taskID == 185 || param.data.taskID == 186)
                    {
                        DlgStrengthPoint dlg = UEGlobal.GetUIMan().OpenDialog<DlgStrengthPoint>(false);
                        if ( dlg != null )
                        {
                            dlg.Free = true;                        
                        }                                                
                    }
                    else
                    {
                        UEC2SCmd.UEGSC2STaskNotify((int)UETaskMan.TASK_NOTIFY_TYPE.COMPLETE_TASK_ACT, (uint)param.data.taskID);
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Selects the first cell whose task ID matches; if none matches, the view is left unchanged.
    /// </summary>
    public void FocusOnTask(uint taskID)
    {
        if (_innerData == null)
        {
            return;
        }

        for (int i = 0; i < _innerData.Count; i++)
        {
            if (_innerData[i].data.taskID == taskID)
            {
                _dailyTaskScollView.SelectCell(i, false);
                return;
            }
        }        
    }

    public void CheckRedPoint()
    {
        
    }

    protected override void Tick()
    {
        base.Tick();

        // Each frame adds Time.deltaTime in milliseconds, for example 16 at 60 fps. When
        // IncCounter returns true, CheckRedPoint runs and the counter is reset.
        if (mCounterForRedPoint != null && mCounterForRedPoint.IncCounter((uint)(Time.deltaTime * 1000)))
        {
            CheckRedPoint();
            mCounterForRedPoint.Reset(false);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        _innerData = null;
        notFinishedList = null;
    }
    #endregion
}
