/*
 * Shows whether one slot of the random exchange has already refreshed, and counts down the time
 * left until it does. Tick reads the seconds left for this cell's Index from the exchange-random
 * manager each frame. A negative value means the slot has refreshed. The countdown is shown only
 * once the time left is within the refresh interval. The label text itself is rebuilt about once
 * per second through mCount.
 */
using UnityEngine;
using System;

public class DlgExchangeRandomRefreshStateCell : DlgGridCell {
    //状态显示
    public GameObject HaveObj;   //已经刷新标记
    public GameObject haventObj; //未刷新标记

    //刷新时间显示
    public GameObject LeftTimeObj;
    public UILabel LeftTimeLabel;

    /// <summary>
    /// Throttles label rebuilding. It is fed frame time in milliseconds and is set to a 1000 ms
    /// period in OnInit.
    /// </summary>
    private UECounter mCount;

    public override void OnInit() {
        base.OnInit ();
        
        // The counter is created before RefreshTime runs, so the label already has text before the
        // first one-second step fires.
        mCount = new UECounter();
        mCount.period = 1000;
        RefreshTime ();
    }

    protected override void Tick() {
        base.Tick ();

        if (UEGlobal.GetExchangeRandomMan () != null) {
            int leftTimeSecond = UEGlobal.GetExchangeRandomMan().GetLeftSecond(Index);

            // A negative left time marks the slot as refreshed. For example, -1 shows HaveObj and
            // hides haventObj, while 0 or more does the opposite.
            bool haveRefresh = (leftTimeSecond < 0) ? true : false;

            //状态显示
            if (HaveObj != null) {
                HaveObj.SetActive (haveRefresh);
            }
            if (haventObj != null) {
                haventObj.SetActive (!haveRefresh);
            }
            
            //刷新时间显示
            if (!haveRefresh) {
                // A wait longer than one refresh interval hides the countdown. For example, with
                // an interval of 3600, a left time of 5000 hides it and a left time of 1200 shows
                // it.
                if (leftTimeSecond > UEGlobal.GetExchangeRandomMan().GetRefreshInternal()) {
                    if (LeftTimeObj != null) {
                        LeftTimeObj.SetActive (false);
                    }
                    if (LeftTimeLabel != null) {
                        LeftTimeLabel.gameObject.SetActive (false);
                    }
                } else {
                    if (LeftTimeObj != null) {
                        LeftTimeObj.SetActive (true);
                    }
                    if (LeftTimeLabel != null) {
                        LeftTimeLabel.gameObject.SetActive (true);
                    }
                    
                    // Time.deltaTime is in seconds, so multiplying by 1000 gives the milliseconds
                    // the counter accumulates against its 1000 ms period.
                    if (mCount != null && mCount.IncCounter ((uint)(Time.deltaTime * 1000))) {
                        RefreshTime ();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Formats the seconds left for this cell's Index through UIUtility.TimeToString. It does
    /// nothing when no label is bound.
    /// </summary>
    private void RefreshTime(){
        if (LeftTimeLabel != null) {

            int leftTimeSecond =  UEGlobal.GetExchangeRandomMan().GetLeftSecond(Index);
            
            LeftTimeLabel.text = UIUtility.TimeToString(leftTimeSecond);
        }
    }
}
