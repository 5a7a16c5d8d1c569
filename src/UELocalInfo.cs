using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The device status the HUD shows: local time, network delay (the average of the last pings the
/// link measures), battery and connection kind. Dirty tells the status dialog to redraw.
/// </summary>
public class UELocalInfo
{
    const int PING_SAMPLE_COUNT = 5;
    const float MAX_SHOWN_PING = 1000;              // ms at which the delay bar is empty
    static readonly uint[] PING_LEVELS = new uint[] { 100, 200, 300, 500 };    // GOOD .. MIDDLE_LOWER

    Queue<uint> mPings = new Queue<uint>();
    bool mCalcPing = true;
    bool mDirty = true;
    int mLastMinute = -1;

    // Set on a new ping; also true when the shown minute has passed.
    public bool Dirty
    {
        get { return mDirty || DateTime.Now.Minute != mLastMinute; }
        set
        {
            mDirty = value;
            if (!value)
            {
                mLastMinute = DateTime.Now.Minute;
            }
        }
    }

    // Pings are left out while a world loads.
    public void SetCalocPingState(bool calc)
    {
        mCalcPing = calc;
        if (!calc)
        {
            mPings.Clear();
        }
    }

    public void AddPing(uint ms)
    {
        if (!mCalcPing)
        {
            return;
        }
        mPings.Enqueue(ms);
        while (mPings.Count > PING_SAMPLE_COUNT)
        {
            mPings.Dequeue();
        }
        mDirty = true;
    }

    public uint GetPing()
    {
        if (mPings.Count == 0)
        {
            return 0;
        }
        ulong sum = 0;
        foreach (uint ping in mPings)
        {
            sum += ping;
        }
        return (uint)(sum / (ulong)mPings.Count);
    }

    // percent: 1 for no delay down to 0 at MAX_SHOWN_PING.
    public PING_STATE GetPingPercent(ref float percent)
    {
        uint ping = GetPing();
        percent = Mathf.Clamp01(1.0f - ping / MAX_SHOWN_PING);
        for (int i = 0; i < PING_LEVELS.Length; i++)
        {
            if (ping <= PING_LEVELS[i])
            {
                return (PING_STATE)i;
            }
        }
        return PING_STATE.LOW;
    }

    // A device without a battery counts as full.
    public POWER_STATE GetPowerPercent(ref float percent)
    {
        float level = SystemInfo.batteryLevel;
        percent = level < 0 ? 1.0f : Mathf.Clamp01(level);
        if (percent > 0.5f)
        {
            return POWER_STATE.GOOD;
        }
        return percent > 0.2f ? POWER_STATE.MIDDLE : POWER_STATE.LOW;
    }

    public string GetWIFIText()
    {
        switch (Application.internetReachability)
        {
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                return UEGlobal.GetString("LOCAL_INFO_WIFI");
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                return UEGlobal.GetString("LOCAL_INFO_MOBILE");
        }
        return string.Empty;
    }

    public string GetLocalTimeStr()
    {
        return DateTime.Now.ToString("HH:mm");
    }
}
