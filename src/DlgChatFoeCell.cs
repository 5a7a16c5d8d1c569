/*
 * List cell for a recently killed foe. It adds to the shared role cell the time of the kill:
 * pktime is converted to a server DateTime and shown as year-month-day hour:minute after a
 * localized prefix.
 */
using System;
using UnityEngine;
using UEStock;

//////////////////////////////////////////////////////////////////////////
// 最近击杀列表单元

public class DlgChatFoeCell : DlgChatRoleCellBase
{
	#region virtual function
	/// <summary>
	/// 初始化显示
	/// </summary>
	public override void Init(UEFriendMan.ROLE_BASE roleBase)
	{
		base.Init(roleBase);

		// The role is expected to be an ENEMY, since its pktime is read below.
		UEFriendMan.ENEMY foe = roleBase as UEFriendMan.ENEMY;
		if (NewMsg != null)
        {
            UEGame game = UEGlobal.GetGame();
            // Without a game object, the label keeps whatever the base Init left in it.
            if (game != null)
            {
                DateTime dt = game.GetServDateTime(foe.pktime);
                NewMsg.gameObject.SetActive(true);
                NewMsg.text = UEGlobal.GetString("CHAT_FOE_RECENT_KILL_TIME") + dt.ToString("yyyy-MM-dd HH:mm");
            }
        }
	}
	#endregion	//virtual function
};
