/*
 * A panel that lists attribute increases in a grid and hides itself after a delay. Init fills one
 * grid row per entry and schedules PlayHideTween after StayTime. When the hide tween finishes, the
 * panel hides. Enabling the panel also restarts the timer. As a UETipTweenMan.ITipTween, it
 * reports NextTipTime through GetNextTipTime.
 */
using System;
using System.Collections.Generic;
using BelraVex;
using UnityEngine;

public class DlgTipProp : DlgPanel, UETipTweenMan.ITipTween
{
    public class PlayerPropInc
    {
        public float num;
        public bool isPercent;
        public bool isSpeed;
        public string name;
        public string icon;

        public string GetMsg()
        {
            // The increase is wrapped in the [00FF00]...[-] colour markup.
            return name + "[00FF00]" + GetIncValue() + "[-]";
        }

        public string GetIncValue()
        {
            string value;
            if (isSpeed == true)
            {
                value = string.Format(UEGlobal.GetString("SPEED_UNIT_HP"), num);
            }
            else if (isPercent == true)
            {
                value = UEGlobal.GetMasterOrResistString((int)(num));
            }
            else
            {
                // Plain values go through UEMathUtil.Ceil before being printed.
                value = UEMathUtil.Ceil(num).ToString();
            }
            return "+" + value;
        }
    }

    public DlgGridView PropView;

    List<PlayerPropInc> mIncList;

    public float StayTime = 1f;

    public int HideTweenGroupID = -2;

    public float NextTipTime = 1;

    public void Init(List<PlayerPropInc> incList)
    {
        mIncList = incList;
        // A null or empty list returns before the grid or the hide timer is touched.
        if (mIncList == null || mIncList.Count <= 0)
            return;
        if(PropView!=null)
        {
            PropView.Init(mIncList.Count, OnCreateGridCell);
            PropView.UpdateView();
        }

        HandleHideTween();
    }

    void OnCreateGridCell(DlgGridCell cell, int index)
    {
        // Label 0 of a cell receives the name and label 1 the formatted increase.
        if (index >= 0 && index < mIncList.Count && mIncList[index] != null)
        {
            UILabel name = cell.GetCellComponent<UILabel>(0);
            if (name != null)
            {
                name.text = mIncList[index].name;
            }

            UILabel value = cell.GetCellComponent<UILabel>(1);
            if (value != null)
            {
                value.text = mIncList[index].GetIncValue();
            }
        }
    }
    void PlayHideTween()
    {
        if(PropView != null)
        {
            // HideTweenFinish is called by name when the tween ends, so renaming it leaves the
            // panel shown.
            PropView.PlayViewTween(this, HideTweenGroupID, true, "HideTweenFinish");
        }
    }

    void HandleHideTween()
    {
        // Any pending hide is cancelled so that each call restarts the full StayTime instead of
        // hiding early.
        if (IsInvoking("PlayHideTween"))
        {
            CancelInvoke("PlayHideTween");
        }
        Invoke("PlayHideTween", StayTime);
    }

    void HideTweenFinish()
    {
        Hide();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Showing the panel again schedules a new hide even if Init is not called.
        HandleHideTween();
    }

    public float GetNextTipTime()
    {
        return NextTipTime;
    }
	
	protected override void OnDestroy()
    {
        base.OnDestroy();
        mIncList = null;
    }
}
