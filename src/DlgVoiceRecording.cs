/*
 * Fills a slider over one minute of recording by adding each frame's elapsed milliseconds to a
 * counter.
 */
using UnityEngine;
using UEngine;

public class DlgVoiceRecording : DlgPanel
{
	public UISlider _voiceSlider;
	private UECounter _cnt = new UECounter();

	public override void OnInit()
	{
		base.OnInit();
		_cnt.period = 60000U;
		_cnt.Reset(false);

	}

	protected override void Tick()
	{
		base.Tick();
		_cnt.IncCounter((uint)(Time.deltaTime * 1000));
		if(_voiceSlider!=null)
		{
			_voiceSlider.value = (float)_cnt.counter/_cnt.period;
		}
	}
}
