//////////////////////////////////////////////////////////////////////////
// 表情单元
using UnityEngine;
using UEUI;
/// <summary>
/// Keeps the emotion name that DlgChatEmotion passes to the chat manager on selection.
/// </summary>
public class DlgChatEmotionCell : DlgGridCell
{
	public UISprite        EmotionSprite;
	public string          EmotionName;

	public void Init(string emotionName)
	{
		// The name is stored even when no sprite is assigned, so selection still works.
		EmotionName = emotionName;
		if (EmotionSprite != null)
		{
			UEUITools.SetSpriteName(EmotionSprite, emotionName, UEUITools.SpriteSetType.None);
			// Animates the sprite at 0.2 second frame intervals.
			UEUITools.MakeDynamicSprite(EmotionSprite, DlgChatEmotion.SPRITE_ANIM_DELTA_TIME);
		}
	}
};
