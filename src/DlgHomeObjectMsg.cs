/*
 * A yes/no prompt whose answer goes to the callback passed to Init, together with the optional
 * obj. Opening it through Init closes DlgHomeObjectMsgShare. Unless it was raised by a billboard
 * trigger, while obj is set it checks about once per second whether the player is still inside the
 * region whose id is in mtag, and closes itself once they are not.
 */
using System;
using USpeedUI;

public class DlgHomeObjectMsg : DlgPanel
{
	public UILabel _content;
	public DlgButton _yesBtn;
	public DlgButton _noBtn;
	public object mtag;
	private Action<bool, object> _mbtnCallBack;
	private object mObj;
	private UECounter mCounter;
	private bool mIsBillboardTrigger;
	public DlgHomeObjectMsg()
	{
	}
	public override void OnInit()
	{
		base.OnInit();
		mCounter = new UECounter();
		mCounter.period = 1000u;
	}
	public void Init(string msg, Action<bool, object> btnCallBack, bool isBillboardTrigger, object tag, object obj = null)
	{
		this._mbtnCallBack = btnCallBack;
		if (this._content != null)
		{
			this._content.text = msg;
		}
		if (this._yesBtn != null)
		{
			this._yesBtn.SetOnClickCallback(new DlgButton.ButtonDelegate(this.YesBtnOnlick));
		}
		if (this._noBtn != null)
		{
			this._noBtn.SetOnClickCallback(new DlgButton.ButtonDelegate(this.NoBtnOnlick));
		}
		this.mtag = tag;
		this.mObj = obj;
		this.mIsBillboardTrigger = isBillboardTrigger;
		UEGlobal.GetUIMan().CloseDialog<DlgHomeObjectMsgShare>();
	}
	/// <summary>
	/// Yes only reports true and leaves the dialog open; No reports false and closes it. Both need
	/// Init to have set the callback first.
	/// </summary>
	public void YesBtnOnlick()
	{
		this._mbtnCallBack(true, this.mObj);
	}
	public void NoBtnOnlick()
	{
		this._mbtnCallBack(false, this.mObj);
		base.Close();
	}
	public bool IsBillboardTrigger()
	{
		return this.mIsBillboardTrigger;
	}
	protected override void Tick()
	{
		base.Tick();
		if (this.mObj != null && !this.mIsBillboardTrigger)
		{
			uint dt = (uint)(UnityEngine.Time.deltaTime * 1000f);
			if (this.mCounter != null && this.mCounter.IncCounter(dt))
			{
				this.mCounter.Reset(false);
				UEWorld cur_world = UEGlobal.GetCurWorld();
				if (cur_world != null && this.mtag != null)
				{
					// mtag must hold a boxed uint here; any other type makes the unboxing cast
					// throw.
					uint reginId = (uint)this.mtag;
					if (!cur_world.CheckInRegionById(reginId))
					{
						this.Close();
					}
				}
			}
		}
	}
}
