/*
 * Renders one task-complete notification row. Init resets the widgets and stores the owner's
 * callback. It then fills the task name, type icon and label, animation root and an optional
 * loaded effect, depending on whether the task is an achievement or a daily task. A 10000 ms
 * counter advances in Tick; when it fills, the remove tween plays and calls OnRemoveCallBack by
 * name, which reports the task with isClick false. A button click reports it with isClick true.
 * The owning dialog can also drop the row early through CanBeDeleted.
 */
using UnityEngine;

public class DlgTaskCompleteCell : DlgGridCell
{
	public UISprite _typeIcon;
	public UILabel _typeDes;
	public UILabel _taskName;
	public DlgButton _button;
	public UILabel _achievementPoint;
	public GameObject _dailyAniRoot;
	public GameObject _achievementAniRoot;
	public GameObject _dailyEffectRoot;
	public GameObject _achievementEffectRoot;
	public string _dailyEffectPath;
	public string _achievementEffectPath;

	private uint _taskID;
	private UETaskDef.UETask _taskTempl;
	/// <summary>
	/// Counts the row's remaining lifetime in milliseconds, fed from Tick.
	/// </summary>
	private UECounter _cnt;
	private System.Action<uint, bool> _onClickCallBack;

	private UIEffect _effect = null;
	private bool _playedOnShowAni = false;
	/// <summary>
	/// Tween group IDs: ShowID is the entry animation and RemoveID is the exit animation.
	/// </summary>
	private const int ShowID = 1;
	private const int RemoveID = 2;

	public override bool Show ()
	{
		if(!_playedOnShowAni)
		{
			// The show tween plays on each Show while _playedOnShowAni is false.
			UEUITools.PlayTween(gameObject,ShowID,true,false);
		}
		return base.Show();
	}

	public void Init(uint taskID, System.Action<uint, bool> onClickCallBack)
	{
		_cnt = new UECounter();
		// Tick adds about 16 ms per frame at 60 fps, so the 10000 ms period runs out after about
		// 625 frames, or ten seconds.
		_cnt.period = 10000;
		_cnt.Reset(false);
		_onClickCallBack = onClickCallBack;

		// Clears widgets from any earlier task type before the new type's widgets are switched on.
		ResetUI();

		_taskID = taskID;

		if (_button != null)
		{
			_button.SetOnClickCallback(OnClickCallBack);
		}
		UETaskMan taskMan = UEGlobal.GetTaskMan();
		// An early return leaves the row blank, but the counter and callback are already set, so
		// the row still expires and reports removal.
		if (taskMan == null) return ;
		_taskTempl = taskMan.GetTaskTempByID(_taskID);
		if (_taskTempl == null) return ;
		if (_taskName != null)
		{
			_taskName.text = taskMan.GetTaskNameStringByID(_taskTempl.taskName, _taskTempl.taskId);
		}

		if (_taskTempl.IsAchievement())
		{
			// 成就
			if (_typeIcon != null)
			{
				_typeIcon.alpha = 1.0f;
				_typeIcon.spriteName = "AdventureAchieve_Overview_ico";
			}
			if (_typeDes != null)
			{
				_typeDes.text = UEGlobal.GetString("TASK_COMPLETE_ACHIEVEMENT");
			}
			if (_achievementPoint != null)
			{
				_achievementPoint.gameObject.SetActive(true);
				_achievementPoint.text = _taskTempl.GetAchievementAwardPoint().ToString();
			}
			if (_achievementAniRoot != null)
			{
				_achievementAniRoot.SetActive(true);
			}

			if (_achievementEffectRoot != null && !string.IsNullOrEmpty(_achievementEffectPath))
			{
				UEGlobal.AddUIEffect(_achievementEffectPath, _achievementEffectRoot.transform, EffectLoadedCallBack);
			}
		}
		else if (_taskTempl.IsDaily())
		{
			// 日常
			if (_typeIcon != null)
			{
				_typeIcon.alpha = 1.0f;
				// Daily rows clear the sprite name but keep alpha 1, so the icon slot shows no
				// sprite.
				_typeIcon.spriteName = string.Empty;
			}

			if (_typeDes != null)
			{
				UETaskUIMan taskUIMan = UEGlobal.GetTaskUIMan();
				// A missing task UI manager also skips the daily animation root and effect below.
				if (taskUIMan == null) return ;
				if (taskUIMan.GetTypeByTaskId(taskID) == UETaskUIMan.TASK_DATELY_TYPE.NormalTask)
				{
					_typeDes.text = UEGlobal.GetString("TASK_COMPLETE_DAILY");
				}
				else if (taskUIMan.GetTypeByTaskId(taskID) == UETaskUIMan.TASK_DATELY_TYPE.Weekly)
				{
					_typeDes.text = UEGlobal.GetString("TASK_COMPLETE_WEEKLY");
				}
			}

			if (_dailyAniRoot != null)
			{
				_dailyAniRoot.SetActive(true);
			}

			if (_dailyEffectRoot != null && !string.IsNullOrEmpty(_dailyEffectPath))
			{
				UEGlobal.AddUIEffect(_dailyEffectPath, _dailyEffectRoot.transform, EffectLoadedCallBack);
			}
		}
		
	}

	// 标记已经完成且需要删除的项目
	public bool CanBeDeleted()
	{
		// Returns true when the template or host task manager is missing, or when the task is
		// neither an achievement nor a daily task. The dialog's Tick then removes such rows on the
		// next frame.
		if (_taskTempl != null)
		{
			UEHostTask hostTask = UEGlobal.GetHostTaskMan();
			if (hostTask != null)
			{
				if (_taskTempl.IsAchievement())
				{
					// 成就奖励已经领取结束
					return !hostTask.CanGetTaskAward(_taskTempl.taskId);
				}
				else if (_taskTempl.IsDaily())
				{
					// 日常任务已完成
					return hostTask.IsTaskComplete(_taskTempl.taskId, 1);
				}
			}
		}

		return true;
	}


	/// <summary>
	/// Keeps only the most recently loaded effect and destroys the previous one, so repeated Init
	/// calls do not stack effects.
	/// </summary>
	private void EffectLoadedCallBack(UIEffect effect)
	{
		if (_effect != null)
		{
			_effect.Destory();
			_effect = null;
		}

		_effect = effect;
	}

	private void OnClickCallBack()
	{
		if (_onClickCallBack != null)
		{
			_onClickCallBack(_taskID, true);
		}
	}

	protected override void Tick()
	{
		base.Tick();
		if (_cnt != null && !_cnt.IsFull())
		{
			// Converts seconds to whole milliseconds with truncation, for example 0.0167 s becomes
			// 16 ms.
			uint deltaTime = (uint)(Time.deltaTime * 1000.0f);
			if (_cnt.IncCounter(deltaTime))
			{
				// 播放消失的动画
				UEUITools.PlayTween(this,RemoveID,true,"OnRemoveCallBack",false);
			}
		}
	}

	public uint GetTaskID()
	{
		return _taskID;
	}

	private void ResetUI()
	{
		// The icon is hidden by alpha rather than deactivated; the effect roots are not reset
		// here.
		if (_typeIcon != null) _typeIcon.alpha = 0.0f;
		if (_typeDes != null) _typeDes.text = string.Empty;
		if (_taskName != null) _taskName.text = string.Empty;
		if (_achievementPoint != null) _achievementPoint.gameObject.SetActive(false);
		if (_dailyAniRoot != null) _dailyAniRoot.SetActive(false);
		if (_achievementAniRoot != null) _achievementAniRoot.SetActive(false);
	}

	/// <summary>
	/// Called by the remove tween when it finishes; reports the task with isClick false, so the
	/// dialog only removes the row.
	/// </summary>
	public void OnRemoveCallBack()
	{
		if (_onClickCallBack != null)
		{
			_onClickCallBack(_taskID, false);
		}
	}

    protected override void OnDestroy()
    {
		base.OnDestroy();
		if (_effect != null)
		{
			_effect.Destory();
			_effect = null;
		}
		// Dropping the callback stops a late tween callback from reaching the dialog after
		// destroy.
		_onClickCallBack = null;
    }
}
