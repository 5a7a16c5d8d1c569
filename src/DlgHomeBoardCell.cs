/*
 * Renders one visitor message with the writer's head icon, gift marker, name and text, and offers
 * add-friend and visit actions on messages written by others.
 */
using UnityEngine;
using GNET;
using GNET.Rpcdata;

public class DlgHomeBoardCell : DlgScrollCell {

	public UISprite        _profSp;
	public GameObject      _gift;
	public UILabel         _nameLabel;
	public UILabel         _msg;
	public DlgButton       addFriendBtn;
	public DlgButton       visitBtn;

	VisitorMessage         m_message;

	/// <summary>
	/// A null message returns before anything is set, so the cell keeps what it showed before.
	/// </summary>
	public void Init(VisitorMessage message)
	{
		if (message == null)
			return;

		m_message = message;

		if (addFriendBtn != null)
		{
			addFriendBtn.SetOnClickCallback(AddFriendBtnOnClick);
		}

		if (visitBtn != null)
		{
			visitBtn.SetOnClickCallback(VisitBtnOnClick);
		}

		if (_profSp != null)
		{
			UEUITools.SetSpriteName(_profSp,UEPlayerUtil.GetHeadIcon(message.prof, message.gender));
			_profSp.alpha = 1.0f;
		}

		if (_gift != null)
		{
			_gift.SetActive(message.is_have_gift > 0);
		}

		if (_nameLabel != null)
		{
			_nameLabel.text = UEDataUtil.UnmarshalString(message.name);
		}

		if (_msg != null)
		{
			_msg.text = UEDataUtil.UnmarshalString(message.content);
		}

		// Own messages hide both actions; inside a house instance only visiting is hidden. Buttons
		// are shown first here, so a reused cell does not keep earlier hiding.
		visitBtn.Show(true);
		addFriendBtn.Show(true);
		if (message.roleid == UEGlobal.GetHostPlayerID())
		{
			visitBtn.Show(false);
			addFriendBtn.Show(false);
		}
		else if (UEGlobal.isInHomeHouseInstance())
		{
			visitBtn.Show(false);
		}
	}

	/// <summary>
	/// Sends a friend request to the message's writer, using the message stored by Init.
	/// </summary>
	public void AddFriendBtnOnClick()
	{
		UEC2SDlv.AddFriend(m_message.roleid);
	}

	/// <summary>
	/// Navigates to the message's house id and world and closes all panels. A negative house id or
	/// a missing homeland manager shows an error notice instead.
	/// </summary>
	public void VisitBtnOnClick()
	{
		UEHomeLandMan homeLankMan = UEGlobal.GetHomelandMan();
		if ((homeLankMan != null) && (m_message.house_id >= 0))
		{
			homeLankMan.NavToHome((uint)m_message.house_id, m_message.world_id);
			DlgPanel.CloseAll();
		}
		else
		{
			UEGlobal.ShowNotify(UEGlobal.GetString("HOME_VISIT_BACK_HOUSE_ERR"),
				DlgTipMan.MessageType.ERROR);
		}
	}
}
