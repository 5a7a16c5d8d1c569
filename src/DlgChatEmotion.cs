/*
 * Shows a grid of emotion sprites named by the emotionNames array. Choosing one passes its name to
 * the chat manager's AddEmotionInfo. With CloseOnSelect set, the panel closes after every choice.
 * Otherwise it closes only when the add fails or reports error 3.
 */
using UnityEngine;
using UEUI;

//////////////////////////////////////////////////////////////////////////
// 聊天表情

public class DlgChatEmotion : DlgPanel
{
	/// <summary>
	/// Read by DlgChatEmotionCell as the frame interval of animated sprites.
	/// </summary>
	public const float SPRITE_ANIM_DELTA_TIME = 0.2f;		//动态表情播放时间间隔

	public bool CloseOnSelect = false;
	public string[] emotionNames;

	public DlgGridView	EmotionView;

	/// <summary>
	/// 继承自父类，初始化
	/// </summary>
	public override void OnInit()
	{
		base.OnInit();

		// 初始化状态列表
		if (emotionNames != null)
		{
			// The grid is left uninitialised when no names are assigned.
			EmotionView.Init(emotionNames.Length, OnCreateCell, OnSelectCell);
			EmotionView.UpdateView(-1);
		}
	}

		/// <summary>
	/// 响应创建列表单元回调
	/// </summary>
	/// <param name="item"></param>
	/// <param name="index"></param>
	private void OnCreateCell(DlgGridCell item, int index)
	{
		DlgChatEmotionCell cell = item as DlgChatEmotionCell;
		if (cell != null)
		{
			cell.Init(emotionNames[index]);
		}
	}

	/// <summary>
	/// 响应列表选中回调
	/// </summary>
	private void OnSelectCell(DlgGridCell cell, int index)
	{
		DlgChatEmotionCell emotionCell = cell as DlgChatEmotionCell;
		if (emotionCell != null && UEGlobal.GetChatMan() != null)
		{
			int error; 
			bool success = UEGlobal.GetChatMan().AddEmotionInfo(emotionCell.EmotionName, out error);
			if (CloseOnSelect)
			{
				Close();
				return;
			}
			else
			{
				// Stays open after a successful add unless the error value is 3.
				if (error == 3 || !success)
				{
					Close();
				}
			}
		}
	}
};
