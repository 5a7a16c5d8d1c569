/*
 * Draws one activity button from a UEActivity. SetActivity stores the activity, requests the
 * background texture, fills the fixed labels and then calls Refresh. Refresh recomputes the
 * completion text and the open state. It turns on at most one of the lock, open and finish nodes,
 * and greys the cell when the state is not OPEN. It caches that state in TempOpenState, which the
 * list panel reads on click to detect a change. OnDestroy releases the background asset by the
 * activity's sprite name.
 */
using UnityEngine;

/// <summary>
/// 单个活动按钮
/// </summary>
public class DlgActivityCell : DlgGridCell
{
    public UILabel OpenLevelLabel;//等级开启
    public UILabel ActivityName;//活动名称
    public UILabel CompleteNumLabel;//完成数量
    public UITexture BgTexture;//背景图片

    public UILabel OpenDescLabel;//开放的描述
    public UILabel PrizeDescLabel;//奖励的描述

    public GameObject LockNode;
    public GameObject OpenNode;
    public GameObject FinishNode;

    private UEActivity mActivity;
    private ACTIVITY_OPEN_STATE TempOpenState;
    public UEActivity GetActivity()
    {
        return mActivity;
    }

    //设置单个按钮信息
    public void SetActivity(UEActivity activity)
    {
        mActivity = activity;
        if (null == mActivity)
            return;

        if (BgTexture != null)
        {
            // The texture arrives through TextureLoaded. OnDestroy releases the same name with the
            // same callback.
            UEGlobal.GetUIAsset(mActivity.GetBgSpriteName(), TextureLoaded);
        }
        // 显示开启等级
        if (OpenLevelLabel != null)
        {
            OpenLevelLabel.text = string.Format(UEGlobal.GetString("ACTIVITY_OPENLEVEL"), mActivity.GetOpenLevel());
        }
        // 显示活动名称
        if (ActivityName != null)
        {
            ActivityName.text = mActivity.GetActivityName();
        }
        // 显示开放时间
        if (OpenDescLabel != null)
        {
            OpenDescLabel.text = mActivity.GetOpenDes();
        }
        // 显示奖励回顾
        if (PrizeDescLabel != null)
        {
            PrizeDescLabel.text = mActivity.GetPrizeDes();
        }
        Refresh();
    }
	public void Refresh(){
		UEHostTask taskMan = UEGlobal.GetHostTaskMan ();
		if (taskMan == null) {
			return;
		}
		//显示完成数值
		if (CompleteNumLabel != null)
		{
			// The completion label stays empty unless the activity has a state task with an ID
			// above 0. That task's template must also allow more than zero finishes; only then
			// does the host task manager supply the text.
			uint useTaskId = mActivity.GetUseStateTaskID();
			string countStr = string.Empty;
			if (useTaskId > 0)
			{
				UETaskMan defMan = UEGlobal.GetTaskMan();
				if (defMan != null)
				{
					UETaskDef.UETask headTask = defMan.GetTaskTempByID(useTaskId);
					if (headTask.maxFinishCount > 0)
					{
						countStr = taskMan.GetTaskCompleteDes(useTaskId);
					}
				}
			}
			CompleteNumLabel.text = countStr;
		}
		// This is always evaluated with false here, while the list's click handler may pass true.
		// The result is what GetTempOpenState returns.
		TempOpenState = mActivity.GetActivityOpenState (false);
		//是否开启活动
		if (LockNode != null)
		{
			LockNode.SetActive(TempOpenState == ACTIVITY_OPEN_STATE.LOCK);
		}
		//活动是否结束
		if (FinishNode != null)
		{
			FinishNode.SetActive(TempOpenState == ACTIVITY_OPEN_STATE.FINISH);
		}
		//活动是否进行中
		if (OpenNode != null)
		{
			OpenNode.SetActive (TempOpenState == ACTIVITY_OPEN_STATE.OPEN);
		}
		//设置灰色
		if (BgTexture != null) {
			// The whole cell GameObject is greyed, not only the texture, for every state except
			// OPEN. The BgTexture check only gates whether any greying happens.
			UEUITools.SetGameObjectGray(gameObject, TempOpenState != ACTIVITY_OPEN_STATE.OPEN);
		}
	}
    public ACTIVITY_OPEN_STATE GetTempOpenState()
    {
        return TempOpenState;
    }
    void TextureLoaded(string str, object obj)
    {
        if (null == obj)
            return;

        BgTexture.mainTexture = obj as Texture;
    }

    public int GetActivityId()
    {
        if (mActivity != null)
        {
            return mActivity.ActivityID;
        }
        // -1 is returned for a cell that has no activity yet.
        return -1;
    }

    public ACTIVITY_TYPE GetActivityOpenType()
    {
        if (mActivity != null)
        {
            return mActivity.GetOpenType();
        }

        return ACTIVITY_TYPE.NONE;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (mActivity != null)
        {
            // The release uses the current activity's sprite name and the TextureLoaded callback
            // that SetActivity passed when loading.
            UEUITools.ReleaseAsset(mActivity.GetBgSpriteName(), TextureLoaded, true);
        }
    }
}
