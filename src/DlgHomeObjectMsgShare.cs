/*
 * Offers two destinations: entering the host's own home or opening the visit dialog. It closes
 * DlgHomeObjectMsg both on init and on show, so the two prompts are not open together. Once
 * SetTriggerReginId gives a nonzero region, Tick checks about once per second and closes the
 * dialog when the player has left that region.
 */
using USpeedUI;

using USpeedUI.UWidgets;
using USpeedUI.UWidgets.Tween;

public class DlgHomeObjectMsgShare : DlgPanel
{
	public DlgButton GoToMyHome;
	public DlgButton GotoOtherHome;
	private UECounter mCounter;
	private uint mTriggerReginId;
	public DlgHomeObjectMsgShare()
	{
	}
	public override void OnInit()
	{
		base.OnInit();
		if (this.GoToMyHome != null)
		{
			this.GoToMyHome.SetOnClickCallback(new DlgButton.ButtonDelegate(this.GoToMyHomeOnClick));
		}
		if (this.GotoOtherHome != null)
		{
			this.GotoOtherHome.SetOnClickCallback(new DlgButton.ButtonDelegate(this.GotoOtherHomeOnClick));
		}
		UEGlobal.GetUIMan().CloseDialog<DlgHomeObjectMsg>();
		this.mCounter = new UECounter();
		this.mCounter.period = 1000u;
	}
	public override void OnShow()
	{
		base.OnShow();
		DlgHomeObjectMsg dlg = UIManager.Instance.GetDialog<DlgHomeObjectMsg>();
		if (dlg != null)
		{
			dlg.Close();
		}
	}
	/// <summary>
	/// Enters the host's home only after every check passes: the host owns a home, its maintenance
	/// state is 0, it lies in the current world instance, and the host has a landmark whose
	/// template id is 9701. Each failing check shows its own notice and stops, except an unknown
	/// other world, which returns silently.
	/// </summary>
	public void GoToMyHomeOnClick()
	{
		UEHomeLandMan man = UEGlobal.GetHomelandMan();
		if (man != null)
		{
            if (!man.IsHostHaveHome())
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("HOME_NO_HOUSE"), DlgTipMan.MessageType.ERROR, false);
                return;
            }
			UEHomeLandMan.HostHouseInfo info = man.GetHostHomeInfo();
			if (info == null)
			{
				return;
			}
			// States 2 and 1 each have their own message; any other nonzero state passes this
			// block and is caught again at the landmark step.
			if (info.maintainstate != 0)
			{
                if (info.maintainstate == 2)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("HOME_HOUSE_NOT_ACTIVE"), DlgTipMan.MessageType.ERROR, false);
					return;
                }
                else if (info.maintainstate == 1)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("HOME_HOUSE_FREEZE"), DlgTipMan.MessageType.ERROR, false);
					return;
                }
			}
			// GetCurWorld is dereferenced without a null check, so this path needs a current
			// world.
			if (info.world_id != UEGlobal.GetCurWorld().InstanceID)
			{
                InstanceInfo instinfo = UEGlobal.GetInstanceInfo(info.world_id);
                if(instinfo!= null)
                {
                    string name = instinfo.Name;
                    UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("HOME_HOUSE_NOT_HERE"), name), DlgTipMan.MessageType.ERROR, false);
                    return;
                }
                return;
			}

            if (man.IsHostHaveLandMark() && man.GetHostHomeInfo().tid == 9701)
			{
                if (man.GetHostHomeInfo().maintainstate == 0)
                {
                    UEC2SCmd.EnterHome(UEGlobal.GetHostPlayerID()); //enterhome
                }
                else
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("HOME_NO_LANDMARK"), DlgTipMan.MessageType.ERROR, false);
                }
			}
			else
			{
                UEGlobal.ShowNotify(UEGlobal.GetString("HOME_NO_HOUSE2"), DlgTipMan.MessageType.ERROR, false);
			}
		}
	}
	public void GotoOtherHomeOnClick()
	{
		UIManager.Instance.OpenDialog<DlgHomeVisitmain>();
    }
	public void SetTriggerReginId(uint reginId)
	{
		this.mTriggerReginId = reginId;
	}
	protected override void Tick()
	{
		base.Tick();
		uint dt = (uint)(UnityEngine.Time.deltaTime * 1000f);
        // With a region id of 0 the region check never runs and the dialog stays open.
        if (this.mCounter != null && this.mCounter.IncCounter(dt) && this.mTriggerReginId > 0u)
		{
			this.mCounter.Reset(false);
			UEWorld cur_world = UEGlobal.GetCurWorld();
			if (cur_world != null)
			{
				uint reginId = this.mTriggerReginId;
				if (!cur_world.CheckInRegionById(reginId))
				{
					this.Close();
				}
			}
		}
	}
}
