/*
 * Status strip showing local time, ping, battery and Wi-Fi text from the game's LocalInfo. OnInit
 * fills it once, and UpdateInfo refreshes it only when LocalInfo is marked dirty.
 */
using UnityEngine;
using BelraVex;

public class DlgLocalInfo : DlgChild
{
    public UILabel Time;
    public UISlider PowerStrenth;
    public UISlider PingStrenth;
    public UILabel Wifi;

    public override void OnInit()
    {
        base.OnInit();
        Setinfo(UEGlobal.GetGame().LocalInfo);
    }

    public void UpdateInfo()
    {
        if(UEGlobal.GetGame() == null)
            return;
        UELocalInfo info = UEGlobal.GetGame().LocalInfo;
        if (info == null || !info.Dirty)
            return;
        Setinfo(info);
    }

	private void Setinfo(UELocalInfo info) 
    {
		if (info == null) 
        {
			return;
		}
		// Clearing Dirty here makes later UpdateInfo calls skip the refresh until LocalInfo is
		// marked dirty again.
		info.Dirty = false;
		if (null != Time) 
        {
			Time.text = info.GetLocalTimeStr();
		}
		if (null != PingStrenth) 
        {
            // The starting value is what the slider gets if the call leaves the ref argument as
            // passed; power starts at 1 instead.
            float percent = 0f;
			PING_STATE pingState = info.GetPingPercent(ref percent);
            PingStrenth.value = percent;
		}
		
		if (null != PowerStrenth) 
        {
            float percent = 1f;
            POWER_STATE powerState = info.GetPowerPercent(ref percent);
            PowerStrenth.value = percent;
		}

		if (null != Wifi) 
        {
			Wifi.text = info.GetWIFIText();
		}
	}
}
