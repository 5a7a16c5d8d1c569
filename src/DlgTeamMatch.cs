/*
 * Ready-check dialog shown while the team dungeon manager holds a match result. RefreshDungeonInfo
 * reads the matched instance's config to set the title, choose among the normal, robot and empty
 * tips, and set the auto-accept delay. It then calls RefreshMemberState and RefreshBtnState to
 * fill the slots and toggle the buttons from the accept and member lists. Tick counts down to the
 * match timeout and closes the dialog once it passes. If both the instance and the player settings
 * allow it, Tick simulates an OK click when the counter fills. OK sends DoMatchEnter(true) and
 * leaves the dialog open; cancel sends false and closes it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GNET;
using GNET.Common;
using GNET.Rpcdata;

public class DlgTeamMatch : DlgPanel 
{
	[Serializable]
	public class ReadItem
	{	
		public GameObject RobotRoot;
		public GameObject NullRoot;
		public GameObject PlayerRoot;
		public GameObject PlayerReady;
		private int mTweenGroupId = 3;
		
		public void SetItemType(ItemType iType)
		{
			if(RobotRoot != null)
				RobotRoot.SetActive(iType == ItemType.Robot);
			if(NullRoot != null)
				NullRoot.SetActive(iType == ItemType.NullPlayer);
			if(PlayerRoot != null)
				PlayerRoot.SetActive(iType == ItemType.Player);
		}
		
		public void Ready(bool isReady)
		{
			if(PlayerReady != null)
			{
				//播放动画
				if( !PlayerReady.activeSelf && isReady )
				{
					PlayerReady.SetActive(true);
					UEUITools.PlayTween(PlayerReady,mTweenGroupId,true,false);
				}
				else
				{
					PlayerReady.SetActive(isReady);
				}
			}
		}
	}
	
	public enum ItemType
	{
		Player = 0,
		Robot,
		NullPlayer,
	}
	
	public DlgButton _okBtn;
	public DlgButton _cancelBtn;
	public UILabel _label;
	public List<ReadItem> _readyList;
	
	public UILabel _dungeonName;
	//已完成
	public GameObject _isReady;
	
	//显示不同的提示
	public GameObject NormalTip;
	public GameObject RobotTip;
	public GameObject NullTip;
	
	/// <summary>
	/// Counts milliseconds toward an automatic OK; the 1000 ms default is replaced by the
	/// instance's autoClickReadyTick.
	/// </summary>
	private UECounter Counter = null;
	private bool autoClickOk = false;
	
	private bool mIsSelfReady = false;
	
	private DYNAMIC_INSTANCE_CONFIG mConfig;
	
	public override void OnInit()
	{
		base.OnInit();
		if(UEGlobal.GetUEHangUpTick() != null)
		{
			// Auto-entry is cleared when the dialog opens and set again only just before a
			// simulated OK click.
			UEGlobal.GetUEHangUpTick().SetBoolAutoIn(false);
		}
		
		_okBtn.SetOnClickCallback(OnOkClickHandler);
		_cancelBtn.SetOnClickCallback(OnCancelClickHandler);
		
		Counter = new UECounter();
		Counter.period = 1000;
		Counter.pause = false;
	}

	public override void OnShow()
	{
		base.OnShow();
		RefreshDungeonInfo();
	}
	
	//刷新副本显示内容
	public void RefreshDungeonInfo()
	{
		if(UEGlobal.GetTeamDungeonMan() == null || UEGlobal.GetTeamDungeonMan().MatchOkInfo == null)
		{
			Close();
			return;
		}
		uint dungeonId = UEGlobal.GetTeamDungeonMan().MatchOkInfo.instanceId;
		mConfig = UEDataUtil.GetDungeonConfig(dungeonId);
		// All config-driven setup, including the tips and the auto-accept delay, is skipped when
		// _dungeonName is not assigned.
		if(_dungeonName != null && mConfig != null)
		{
			//副本名字
			if(mConfig.id_instance > 0)
			{
				InstanceInfo info = UEGlobal.GetInstanceInfo(mConfig.id_instance);
				if(info != null && Counter != null)
				{
					// For example, an autoClickReadyTick of 5 gives a 5000 ms wait before the
					// automatic OK.
					Counter.period = info.autoClickReadyTick*1000;
					
					autoClickOk = info.hangUpTickEnable;
				}
			}
			if(UEGlobal.GetTeamDungeonMan().MatchOkInfo.type == UETeamPlatformBaseMan.ClientPlatformType.RANDOM_INSTANCE)
			{
				_dungeonName.text = UEGlobal.GetString("DUNGEON_RANDOM_MATCH_TITLE");
			}
			else
			{
				_dungeonName.text = (UEGlobal.GetDungeon() != null) ? UEGlobal.GetDungeon().GetNameWithDiffculty(mConfig) : string.Empty;
			}
			
			
			
			bool isTipRobot = false;
			bool isTipNull = false;
			bool isTipNormal = false;
			// For example, with max_team_members 5, 3 members, and both not_full_enter and
			// robot_replacement nonzero, the robot tip shows. If either flag is 0, the empty tip
			// shows. A full team shows the normal tip.
			if( UEGlobal.GetTeamDungeonMan().MatchOkInfo.Memberlist.Count < mConfig.max_team_members)
			{
				isTipNormal = false;
				if(mConfig.not_full_enter != 0 && mConfig.robot_replacement != 0)
				{
					isTipRobot = true;
					isTipNull = false;
				}
				else
				{
					isTipRobot = false;
					isTipNull = true;
				}
			}
			else
			{
				isTipRobot = false;
				isTipNull = false;
				isTipNormal = true;
			}
			
			if(NormalTip != null)
				NormalTip.SetActive(isTipNormal);
			if(RobotTip != null)
				RobotTip.SetActive(isTipRobot);
			if(NullTip != null)
				NullTip.SetActive(isTipNull);
		}
		
		RefreshMemberState();
		
		RefreshBtnState();
	}
	
	//刷新成员显示
	public void RefreshMemberState()
	{
		if(UEGlobal.GetTeamDungeonMan() == null || UEGlobal.GetTeamDungeonMan().MatchOkInfo == null || mConfig == null)
		{
			return;
		}
		
		GNET.Common.RpcDataVector<PlatformMemberInfo> acceptlist = UEGlobal.GetTeamDungeonMan().MatchOkInfo.Acceptlist;
		int readyCount = 0;
		if(acceptlist != null)
			readyCount = acceptlist.Count;
		for(int i=0; i<_readyList.Count;i++)
		{
			if(_readyList[i] == null)
				continue;
			
			// Slots fill in order: accepted count as ready players, then up to the member count as
			// unready players, and the rest as robots or empty slots. For example, with 5 slots, 2
			// accepted and 3 members: slots 0 and 1 are ready, slot 2 is waiting, and slots 3 and
			// 4 are robots or empty.
			if(i < readyCount)
			{
				_readyList[i].SetItemType(ItemType.Player);
				_readyList[i].Ready(true);
			}
			else if(i < UEGlobal.GetTeamDungeonMan().MatchOkInfo.Memberlist.Count)
			{
				_readyList[i].SetItemType(ItemType.Player);
				_readyList[i].Ready(false);
			}
			else
			{
				if(mConfig.not_full_enter != 0 && mConfig.robot_replacement != 0)
				{
					_readyList[i].SetItemType(ItemType.Robot);
				}
				else
				{
					_readyList[i].SetItemType(ItemType.NullPlayer);
				}
			}
		}
	}
	
	//刷新按钮状态
	public void RefreshBtnState()
	{
		if(UEGlobal.GetTeamDungeonMan() == null || UEGlobal.GetTeamDungeonMan().MatchOkInfo == null)
		{
			return;
		}
		
		mIsSelfReady = false;
		
		GNET.Common.RpcDataVector<PlatformMemberInfo> acceptlist = UEGlobal.GetTeamDungeonMan().MatchOkInfo.Acceptlist;
		if(acceptlist != null)
		{
			for(int i=0; i<acceptlist.Count; i++)
			{
				PlatformMemberInfo info = acceptlist[i] as PlatformMemberInfo;
				// The local player counts as ready once their role ID appears in the accept list.
				if(info.roleid == UEGlobal.GetHostPlayerID())
				{
					mIsSelfReady = true;
					break;
				}
			}
		}
		
		// Once ready, OK and cancel are hidden and the ready mark is shown instead.
		if(mIsSelfReady)
		{
			_okBtn.Show(false);
			_isReady.SetActive(true);
			_cancelBtn.Show(false);
		}
		else
		{
			_okBtn.Show(true);
			_isReady.SetActive(false);
			_cancelBtn.Show(true);
		}
		
	}
	
	protected override void Tick()
	{
		base.Tick();
		if(UEGlobal.GetTeamDungeonMan() == null || UEGlobal.GetTeamDungeonMan().MatchOkInfo == null)
		{
			return;
		}
		
		// Elapsed match time in seconds; the millisecond difference is divided by 1000.
		float meessageTime = (float)(UETimeUtil.GetMilliSecond() - UEGlobal.GetTeamDungeonMan().MatchOkInfo.MatchBeginTime) / 1000.0f;
		
		//匹配时长判定
		if(meessageTime > UEGlobal.GetTeamDungeonMan().MatchOkInfo.TimeOut)
		{
			//超时了或者其他玩家放弃了
			Close();
			
			return;
		}
		
		//超时的显示
		int m_time = (int)(UEGlobal.GetTeamDungeonMan().MatchOkInfo.TimeOut - meessageTime);
		if(m_time < 0 )
			m_time = 0;
		_label.text = m_time.ToString();
		
		//自动进入判定
		if(autoClickOk && UEGlobal.GetConfig().GameSet.autoMatchOk)
		{
			// The counter advances by the frame time; the OK is simulated only when IncCounter
			// reports a step and the counter is full.
			if(Counter != null && Counter.IncCounter((uint)(Time.deltaTime*1000.0f)) && Counter.IsFull() )
			{
				if(UEGlobal.GetUEHangUpTick() != null)
				{
					UEGlobal.GetUEHangUpTick().SetBoolAutoIn(true);
				}
				
				//执行点击
				if(_okBtn != null)
				{
					_okBtn.SimulateClick();
				}
				
				// Resetting makes any further automatic click wait a full period again.
				Counter.Reset(false);
			}
		}
		
		
	}
	
	private void OnOkClickHandler()
	{
		// The dialog stays open after accepting; a later refresh shows the ready state, and the
		// timeout closes it.
		enter();
	}
	private void OnCancelClickHandler()
	{
		cancel();
	}
	
	private void cancel()
	{
		if(UEGlobal.GetTeamDungeonMan() != null && UEGlobal.GetTeamDungeonMan().MatchOkInfo != null)
		{
			uint dungeonId = UEGlobal.GetTeamDungeonMan().MatchOkInfo.instanceId;
			long teamId = UEGlobal.GetTeamDungeonMan().MatchOkInfo.TeamId;
			int poolId = UEGlobal.GetTeamDungeonMan().MatchOkInfo.PoolId;
			
			// Sends a decline for this match before closing.
			UEGlobal.GetTeamDungeonMan().DoMatchEnter(false, dungeonId, teamId, poolId);
		}
		
		Close();
	}
	
	private void enter()
	{
		if(UEGlobal.GetTeamDungeonMan() != null && UEGlobal.GetTeamDungeonMan().MatchOkInfo != null)
		{
			uint dungeonId = UEGlobal.GetTeamDungeonMan().MatchOkInfo.instanceId;
			long teamId = UEGlobal.GetTeamDungeonMan().MatchOkInfo.TeamId;
			int poolId = UEGlobal.GetTeamDungeonMan().MatchOkInfo.PoolId;
			
			UEGlobal.GetTeamDungeonMan().DoMatchEnter(true, dungeonId, teamId, poolId);
		}
	}
}
