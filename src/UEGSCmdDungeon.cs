/*
 * Routes game-server commands about dungeon instances, arenas, battlefields, chaos war, camp
 * battle and the blood arena into the client's managers and dialogs. RegistGSCmdDungeon binds each
 * static handler to a numeric command id. On dispatch, each handler casts the generic UEGSCmd to
 * its concrete type with `as`, copies fields into shared state reached through UEGlobal, opens or
 * closes dialogs, and often reports a play-end event. Several start handlers share one rule: they
 * set the UEDungeon's CountDownTime to the config's last_seconds plus the command's count_down and
 * reset UsedTime. Every handler returns 0, except the instance grade handler while the camera is
 * under animation control.
 */
using System.Collections.Generic;

public class UEGSCmdDungeon
{
	public UEGSCmdDungeon()
	{
	}

	public static int On_GSCmd_INSTANCE_CREATE_RESULT(UEGSCmd gsCmd)
	{
		// The `as` cast gives null for any other command type, and then the whole body is skipped
		// and 0 is returned.
		UEGSS2CInstanceCreateResult cmd = gsCmd as UEGSS2CInstanceCreateResult;
		if (cmd != null)
		{
			// Result 0 closes the arena dialog and counts the host into the dungeon it enters, with the
			// dungeon's time. 377 shows the daily limit text and 378 the weekly
			// limit text. For both, the wording names the member when who is not the host player.
			// 379 is passed to the team dungeon manager. Any other code is ignored.
			if (cmd.result == 0U)
			{
				DlgArenaMain dialog = UEGlobal.GetUIMan().GetDialog<DlgArenaMain>();
				if (dialog != null)
				{
					dialog.Close();
				}
				// The run time comes from the dungeon config's last_seconds. If the dungeon object
				// or its config is missing, the arena dialog is still closed but no entry is
				// recorded.
				DYNAMIC_INSTANCE_CONFIG config = UEDataUtil.GetDungeonConfig(cmd.tid);
				if (UEGlobal.GetDungeon() != null && config != null)
				{
					UEGlobal.GetDungeon().OnEnterDungeon((int)cmd.tid, (uint)config.last_seconds, 0U, 0U);
				}
			}
			else if (cmd.result == 377U)
			{
				long hostPlayerID = UEGlobal.GetHostPlayerID();
				string empty = string.Empty;
				if (cmd.who == hostPlayerID)
				{
					// No format arguments are passed, so the self-limit template must contain no
					// placeholders, since string.Format would throw on one.
					empty = string.Format(UEGlobal.GetString("DUNGEON_SELF_DAY_TIMES_LIMIT"), new object[0]);
				}
				else
				{
					// The member's name is passed as format argument 0.
					empty = string.Format(UEGlobal.GetString("DUNGEON_MEMBER_DAY_TIMES_LIMIT"), UEGlobal.GetPlayerName(cmd.who, true));
				}
				UEGlobal.ShowNotify(empty, DlgTipMan.MessageType.ERROR, false);
			}
			else if (cmd.result == 378U)
			{
				long num = UEGlobal.GetHostPlayerID();
				string str = string.Empty;
				if (cmd.who == num)
				{
					str = string.Format(UEGlobal.GetString("DUNGEON_SELF_WEEK_TIMES_LIMIT"), new object[0]);
				}
				else
				{
					str = string.Format(UEGlobal.GetString("DUNGEON_MEMBER_WEEK_TIMES_LIMIT"), UEGlobal.GetPlayerName(cmd.who, true));
				}
				UEGlobal.ShowNotify(str, DlgTipMan.MessageType.ERROR, false);
			}
			else if (cmd.result == 379U)
			{
				UETeamDungeonMan teamDungeonMan = UEGlobal.GetTeamDungeonMan();
				if (teamDungeonMan != null)
				{
					// The manager receives the dungeon template id and the member id taken from
					// the command.
					teamDungeonMan.PremiseNotEnough(cmd.tid, cmd.who);
				}
			}
		}
		return 0;
	}

	public static int On_GSCmd_INSTANCE_CREATE_ASK(UEGSCmd gsCmd)
	{
		UEGSS2CInstanceCreateAsk cmd = gsCmd as UEGSS2CInstanceCreateAsk;
		return 0;
	}

	public static int On_GSCmd_INSTANCE_CREATE_NOTIFY(UEGSCmd gsCmd)
	{
		UEGSS2CInstanceCreateNotify cmd = gsCmd as UEGSS2CInstanceCreateNotify;
		return 0;
	}

	public static int On_GSCmd_INSTANCE_ENTER_RESULT(UEGSCmd gsCmd)
	{
		UEGSS2CInstanceEnterResult cmd = gsCmd as UEGSS2CInstanceEnterResult;
		return 0;
	}

	public static int On_GSCmd_INSTANCE_LEAVE_TIME_NOTIFY(UEGSCmd gsCmd)
	{
		UEGSS2CInstanceLeaveTimeNotify cmd = gsCmd as UEGSS2CInstanceLeaveTimeNotify;
		// Only a countdown at or below zero ends the dungeon. A positive countdown is ignored by
		// this handler.
		if (cmd.countdown_time <= 0)
		{
			if (UEGlobal.GetDungeon() != null)
			{
				// Reasons 4, 0 and 1 report a play-end event before the dungeon ends, and other
				// reasons skip it. CurTemplID is read before EndDungeon and the re-entry with
				// zeros, so it still names the dungeon being left.
				if (cmd.reason == 4 || cmd.reason == 0 || cmd.reason == 1)
				{
					UEGrowthyMan.SendGrowthyPlayEndEvent(new UEPlayEndParam
					{
						ULV = UEGlobal.GetHostPlayerLevel().ToString(),
						PlayedStage = UEGlobal.GetDungeon().CurTemplID.ToString(),
						LTG = GROWTHY_PLAYEND_TAG.PLAYEND.ToString(),
						Mod = GROWTHY_PLAYEND_GMOD.EVENT,
					});
				}
				// EndDungeon runs first. The OnEnterDungeon call with zeros then clears the
				// current entry.
				UEGlobal.GetDungeon().EndDungeon();
				// The host is out: no dungeon is entered, the one left stays as the last.
				UEGlobal.GetDungeon().OnEnterDungeon(0, 0U, 0U, 0U);
			}
		}
		return 0;
	}

	public static int On_GSCmd_INSTANCE_AWARD(UEGSCmd gsCmd)
	{
		UEGSS2CInstanceAward cmd = gsCmd as UEGSS2CInstanceAward;
		return 0;
	}

	public static int On_GSCmd_INSTANCE_ENTER_FIRSTTIME(UEGSCmd gsCmd)
	{
		UEGSS2CInstanceEnterFirstTime cmd = gsCmd as UEGSS2CInstanceEnterFirstTime;
		return 0;
	}

	public static int On_GSCmd_PLAYER_INSTANCE_INFO(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerInstanceInfo cmd = gsCmd as UEGSS2CPlayerInstanceInfo;
		if (UEGlobal.GetDungeon() != null)
		{
			// Id, countdown, used time and dying times pass straight into the same OnEnterDungeon
			// entry point that create result 0 uses with zero used time.
			UEGlobal.GetDungeon().OnEnterDungeon(cmd.inst_tid, cmd.count_down, cmd.used_time, cmd.dying_times);
		}
		return 0;
	}

	public static int On_GSCmd_INSTANCE_GRADE(UEGSCmd gsCmd)
	{
		// The robot is stopped before anything else, so it stops even when the camera check defers
		// the rest of the grade handling.
		UERobot robot = UEGlobal.GetRobot();
		if (robot != null)
		{
			robot.SetRun(false, UERobot.RobotSourceType.SOURCE_MANNUAL);
		}
		UECamCtrlMan camCtrlMan = UEGlobal.GetGameRun().CamCtrlMan;
		// While the camera is under animation control this returns 2 and skips all grade
		// processing, including the cast below.
		if (camCtrlMan != null && camCtrlMan.GetCurCtrlAsAnim() != null)
		{
			return 2;
		}
		UEGSS2CInstanceGrade cmd = gsCmd as UEGSS2CInstanceGrade;
		DATA_TYPE dataType = DATA_TYPE.DT_INVALID;
		// The config is looked up by inst_id in the config id space. A missing data manager or
		// config returns 0 with no result shown and no event sent.
		DYNAMIC_INSTANCE_CONFIG instanceConfig = (UEGlobal.GetDataMan() == null) ? null : ((DYNAMIC_INSTANCE_CONFIG)UEGlobal.GetDataMan().GetData(cmd.inst_id, ID_SPACE.ID_SPACE_CONFIG, out dataType));
		if (instanceConfig == null)
		{
			return 0;
		}
		bool flag = false;
		// The flag records whether this instance appears in the UI dungeon lists under either
		// sp_id or mp_id, and it gates the fight power prompt. The scan visits every entry without
		// stopping early and skips null ones.
		List<List<UIDataDungeon>> lstDungeons = UIDataUtil.GetLstDungeons();
		for (int i = 0; i < lstDungeons.Count; i++)
		{
			for (int j = 0; j < lstDungeons[i].Count; j++)
			{
				UIDataDungeon uidataDungeon = lstDungeons[i][j];
				if (uidataDungeon != null)
				{
					if (instanceConfig.id_instance == uidataDungeon.sp_id || instanceConfig.id_instance == uidataDungeon.mp_id)
					{
						flag = true;
					}
				}
			}
		}
		DlgInstanceTime dialog = UEGlobal.GetUIMan().GetDialog<DlgInstanceTime>();
		// Grade 0 is the failure path: tween 2 is stopped and tween 1 is restarted. Any other
		// grade counts as a pass.
		if (cmd.grade == 0U)
		{
			if (dialog != null)
			{
				dialog._passTween[2].StopAll();
				dialog._passTween[1].ResetTween(true, false);
				dialog._passTween[1].Play(true, false);
			}
			if (flag && UEGlobal.GetFightPowerMan() != null)
			{
				UEGlobal.GetFightPowerMan().setOpenType(UEFightPowerMan.OpenType.DUNGEON, null);
			}
			BelraVex.UELogMan.LogError("fail...", BelraVex.LoggerFile.LF_DEFAULT);
		}
		else
		{
			// The end-of-dungeon UI effect is precached before the pass tween and the result are
			// shown.
			UEPreCacheMan.PreCacheInGame(GAME_PRECACHE_DEFINE.DUNGEON_END_UI_EFFECT_ID);
			if (dialog != null)
			{
				dialog._passTween[0].ResetTween(true, false);
				dialog._passTween[0].Play(true, false);
				dialog.ShowResult();
			}
			if (instanceConfig != null)
			{
				if (instanceConfig.type == (int)UEDungeon.DUNGEON_TYPE.SINGLE || instanceConfig.type == (int)UEDungeon.DUNGEON_TYPE.TEAM)
				{
					// Victory and result dialogs open only for single or team dungeons whose first
					// two evaluation entries both have nonzero params. Within that case a grade
					// below 3, e.g. 2, still prompts the fight power panel for listed dungeons,
					// and grade 3 does not.
					if (instanceConfig.eva_entry[0].eva_param != 0 && instanceConfig.eva_entry[1].eva_param != 0)
					{
						UEGlobal.GetUIMan().OpenDialog<DlgDungeonVictory>(false);
						DlgInstanceResult dlgInstanceResult = UEGlobal.GetUIMan().OpenDialog<DlgInstanceResult>(false);
						if (dlgInstanceResult != null)
						{
							dlgInstanceResult.SetInfo(cmd);
						}
						if (cmd.grade < 3U && flag && UEGlobal.GetFightPowerMan() != null)
						{
							UEGlobal.GetFightPowerMan().setOpenType(UEFightPowerMan.OpenType.DUNGEON, null);
						}
						// Events are sent only on a first three-star clear, and only for three
						// pairs of instance ids, each pair mapped to one event name.
						if (cmd.is_first_3star == 1)
						{
							if (cmd.inst_id == 1011U || cmd.inst_id == 4147U)
							{
								SDKMan.GetInstance().SendTuneSDKEvent("clear_dungeon1");
							}
							else if (cmd.inst_id == 805U || cmd.inst_id == 4138U)
							{
								SDKMan.GetInstance().SendTuneSDKEvent("clear_dungeon2");
							}
							else if (cmd.inst_id == 63U || cmd.inst_id == 4141U)
							{
								SDKMan.GetInstance().SendTuneSDKEvent("clear_dungeon3");
							}
						}
					}
				}
			}
			if (UEGlobal.GetDungeon() != null)
			{
				// Counter info for the instance is set only on the pass path.
				UEGlobal.GetDungeon().SetCounterInfo(true, cmd.inst_id);
			}
		}
		// The dungeon event is sent for both failure and pass once the config was found.
		UEGrowthyMan.SendSingleDungeonEvent(cmd, instanceConfig);
		return 0;
	}

	public static int On_GSCmd_PLAYER_INSTANCE_GRADES_DATA(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerInstanceGradesData cmd = gsCmd as UEGSS2CPlayerInstanceGradesData;
		if (UEGlobal.GetDungeon() != null)
		{
			UEGlobal.GetDungeon().SetInstanceStarMap(cmd);
		}
		return 0;
	}

	public static int On_GSCmd_PLAYER_INSTANCE_TIMES_DATA(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerInstanceTimesData cmd = gsCmd as UEGSS2CPlayerInstanceTimesData;
		if (UEGlobal.GetDungeon() != null)
		{
			UEGlobal.GetDungeon().OnDataReceived(cmd);
		}
		return 0;
	}

	public static int On_GSCmd_INSTANCE_WIPEOUT_RE(UEGSCmd gsCmd)
	{
		UEGSS2CInstanceWipeoutRe cmd = gsCmd as UEGSS2CInstanceWipeoutRe;
		DlgDungeon dialog = UEGlobal.GetUIMan().GetDialog<DlgDungeon>();
		// The wipeout result goes to the selected cell only when the dungeon dialog exists and is
		// active. The play-end event below is sent either way.
		if (dialog != null && dialog.gameObject.activeSelf)
		{
			DlgDungeonCell currentSelectCell = dialog.GetCurrentSelectCell();
			if (currentSelectCell != null)
			{
				currentSelectCell.ResultOfWipeout(cmd);
			}
		}
		// Experience and gold each sum the battle and evaluation parts, e.g. battle_exp 120 plus
		// evaluate_exp 30 gives EXPR 150.
		UEGrowthyMan.SendGrowthyPlayEndEvent(new UEPlayEndParam
		{
			PID = cmd.wipeout_tid.ToString(),
			EXPR = cmd.result.battle_exp + cmd.result.evaluate_exp,
			GOLD = cmd.result.battle_money + cmd.result.evaluate_money,
			ULV = UEGlobal.GetHostPlayerLevel().ToString(),
			LTG = GROWTHY_PLAYEND_TAG.PLAYEND.ToString(),
			Mod = GROWTHY_PLAYEND_GMOD.DUNGEUN,
			PlayedStage = UEDungeon.DUNGEON_TYPE.SINGLE.ToString(),
			WinDtl = GROWTHY_PLAYEND_PWIN_DTL.MOPUP1,
			Win = GROWTHY_PLAYEND_PWIN.WIN
		});
		return 0;
	}

	public static int On_GSCmd_PVP_INSTANCE_AWARD(UEGSCmd gsCmd)
	{
		UEGSS2CPvpladderChallengeAward cmd = gsCmd as UEGSS2CPvpladderChallengeAward;
		// iswin 0 is a loss, and only a loss prompts the fight power panel for PvP.
		if (cmd.iswin == 0 && UEGlobal.GetFightPowerMan() != null)
		{
			UEGlobal.GetFightPowerMan().setOpenType(UEFightPowerMan.OpenType.PKLOSEPVP, null);
		}
		UERobot robot = UEGlobal.GetRobot();
		if (robot != null)
		{
			robot.SetRun(false, UERobot.RobotSourceType.SOURCE_MANNUAL);
		}
		DlgArenaResult dlgArenaResult = UEGlobal.GetUIMan().OpenDialog<DlgArenaResult>(false);
		if (dlgArenaResult != null)
		{
			dlgArenaResult.Init(cmd.iswin != 0);
		}
		// A lower rank number is better. With last_high_rank 50 and defender_rank 30, a win opens
		// the best-ranking dialog with 30 and bind_cash. An equal or higher defender rank opens
		// nothing.
		if (cmd.iswin != 0 && cmd.last_high_rank > cmd.defender_rank)
		{
			DlgArenaBestRanking dlgArenaBestRanking = UEGlobal.GetUIMan().OpenDialog<DlgArenaBestRanking>(false);
			if (dlgArenaBestRanking != null)
			{
				dlgArenaBestRanking.Init(cmd.defender_rank, cmd.bind_cash);
			}
		}
		UEGrowthyMan.SendChaosBattleDungeonEvent((cmd.iswin == 0) ? GROWTHY_PLAYEND_PWIN.LOST : GROWTHY_PLAYEND_PWIN.WIN, UEDungeon.DUNGEON_TYPE.PVP);
		return 0;
	}

	public static int On_GSCmd_INSTANCE_BATTLE_INFO(UEGSCmd gsCmd)
	{
		UEGSS2CInstanceBattleInfo cmd = gsCmd as UEGSS2CInstanceBattleInfo;
		if (UEGlobal.GetDungeon() != null)
		{
			UEGlobal.GetDungeon().SetBattleResultDPSInfo(cmd);
		}
		return 0;
	}

	public static int On_GSCmd_Arena_Info(UEGSCmd gsCmd)
	{
		UEGSS2CArenaInfo cmd = gsCmd as UEGSS2CArenaInfo;
		UEArenaMan arenaMan = UEGlobal.GetArenaMan();
		if (arenaMan != null)
		{
			arenaMan.SetArenaStatus(cmd.status);
			arenaMan.TodayWinNum = cmd.day_win_times;
			// Fail counts are totals minus wins, e.g. 7 day battles with 4 wins give TodayFailNum
			// 3. The week counts work the same way.
			arenaMan.TodayFailNum = cmd.day_total_times - cmd.day_win_times;
			arenaMan.WeekWinNum = cmd.week_win_times;
			arenaMan.WeekFailNum = cmd.week_total_times - cmd.week_win_times;
			arenaMan.ResetTimes = cmd.reset_times;
			DlgArena3V3 dialog = UEGlobal.GetUIMan().GetDialog<DlgArena3V3>();
			if (dialog != null && dialog.IsShow())
			{
				dialog.UpdateArenaInfo();
			}
			// The ticket dialog is closed whenever the arena manager exists, whether or not the
			// 3v3 dialog is showing.
			UEGlobal.GetUIMan().CloseDialog<DlgArena3V3Ticket>();
		}
		return 0;
	}

	public static int On_GSCmd_ARENA_BATTLE_START(UEGSCmd gsCmd)
	{
		UEGSS2CArenaStart cmd = gsCmd as UEGSS2CArenaStart;
		UEDungeon dungeon = UEGlobal.GetDungeon();
		if (dungeon != null)
		{
			// The countdown config comes from the fixed instance id 4301, not from the command.
			DYNAMIC_INSTANCE_CONFIG dungeonConfig = UEDataUtil.GetDungeonConfig(4301U);
			if (dungeonConfig != null)
			{
				// For example, last_seconds 300 and count_down 5 give CountDownTime 305. UsedTime
				// restarts at 0.
				dungeon.CountDownTime = (uint)(dungeonConfig.last_seconds + cmd.count_down);
				dungeon.UsedTime = 0f;
			}
		}
		// An existing start dialog is reused, and a new one is opened only when none exists.
		DlgArena3V3Start dlgArena3V3Start = UEGlobal.GetUIMan().GetDialog<DlgArena3V3Start>();
		if (dlgArena3V3Start == null)
		{
			dlgArena3V3Start = UEGlobal.GetUIMan().OpenDialog<DlgArena3V3Start>(false);
		}
		if (dlgArena3V3Start != null)
		{
			dlgArena3V3Start.UpdataInfo(cmd.info, cmd.count_down);
		}
		return 0;
	}

	public static int On_GSCmd_ARENA_BATTLE_RESULT(UEGSCmd gsCmd)
	{
		UEGSS2CArenaResult cmd = gsCmd as UEGSS2CArenaResult;
		// win_faction 0 is handled as a loss by prompting the fight power panel.
		if (cmd.win_faction == 0 && UEGlobal.GetFightPowerMan() != null)
		{
			UEGlobal.GetFightPowerMan().setOpenType(UEFightPowerMan.OpenType.PKLOSE3V3, null);
		}
		DlgArena3V3Result dlgArena3V3Result = UEGlobal.GetUIMan().OpenDialog<DlgArena3V3Result>(false);
		if (dlgArena3V3Result != null)
		{
			dlgArena3V3Result.Init(cmd);
		}
		UEGrowthyMan.Send3V3DungeonEvent(cmd);
		return 0;
	}

	public static int On_GSCmd_BATTLE_START(UEGSCmd gsCmd)
	{
		UEGSS2CBattleStart cmd = gsCmd as UEGSS2CBattleStart;
		// The instance id comes from the current world and is 0 when there is no world, so the
		// config lookup then uses id 0.
		uint num = (uint)((UEGlobal.GetCurWorld() != null) ? UEGlobal.GetCurWorld().InstanceID : 0);
		UEDungeon dungeon = UEGlobal.GetDungeon();
		DYNAMIC_INSTANCE_CONFIG battleInstanceConfig = (UEGlobal.GetBattleMan() == null) ? null : UEGlobal.GetBattleMan().GetBattleInstanceConfig(num);
		if (dungeon != null && battleInstanceConfig != null)
		{
			dungeon.CountDownTime = (uint)(battleInstanceConfig.last_seconds + cmd.count_down);
			dungeon.UsedTime = 0f;
		}
		DlgBattleStart dlgBattleStart = UEGlobal.GetUIMan().OpenDialog<DlgBattleStart>(false);
		if (dlgBattleStart != null)
		{
			dlgBattleStart.SetCutDownTime(cmd.count_down);
		}
		return 0;
	}

	public static int On_GSCmd_BATTLE_RESULT(UEGSCmd gsCmd)
	{
		UEGSS2CBattleResult cmd = gsCmd as UEGSS2CBattleResult;
		// win_faction -1 opens the rank dialog. Any other value sets counter info for the fixed id
		// 6779 and opens the result dialog.
		if (cmd.win_faction == -1)
		{
			DlgBattleRank dlgBattleRank = UEGlobal.GetUIMan().OpenDialog<DlgBattleRank>(false);
			if (dlgBattleRank != null)
			{
				dlgBattleRank.RefreshInfo(cmd);
			}
		}
		else
		{
			if (UEGlobal.GetDungeon() != null)
			{
				UEGlobal.GetDungeon().SetCounterInfo(true, 6779U);
			}
			DlgBattleResult dlgBattleResult = UEGlobal.GetUIMan().OpenDialog<DlgBattleResult>(false);
			if (dlgBattleResult != null)
			{
				dlgBattleResult.Init(cmd);
			}
		}
		UEGrowthyMan.SendBattleDungeonEvent(cmd);
		return 0;
	}

	public static int On_GSCmd_BATTLE_BRIEF_INFO(UEGSCmd gsCmd)
	{
		UEGSS2CBattleBriefInfo cmd = gsCmd as UEGSS2CBattleBriefInfo;
		UEBattleMan battleMan = UEGlobal.GetBattleMan();
		if (battleMan != null)
		{
			battleMan.MyFaction = cmd.myFaction;
			battleMan.Score = cmd.score;
			battleMan.Mine_num = cmd.mine_num;
			battleMan.Kill_npc_num = cmd.kill_npc_num;
			battleMan.Kill_player_num = cmd.kill_player_num;
			battleMan.Death_num = cmd.death_num;
			// Faction 0 fills the attacker fields and faction 1 the defender fields, while other
			// faction values are ignored. If a faction appears twice, the later entry overwrites
			// the earlier one.
			for (int i = 0; i < cmd.info.Length; i++)
			{
				if (cmd.info[i].battle_faction == 0)
				{
					battleMan.AttackerScore = cmd.info[i].scores;
					battleMan.AttackerKillPlayerNum = cmd.info[i].kill_player_num;
				}
				else if (cmd.info[i].battle_faction == 1)
				{
					battleMan.DefencerScore = cmd.info[i].scores;
					battleMan.DefencerKillPlayerNum = cmd.info[i].kill_player_num;
				}
			}
		}
		// The record dialog is refreshed even when there is no battle manager to update.
		DlgBattleRecord dialog = UEGlobal.GetUIMan().GetDialog<DlgBattleRecord>();
		if (dialog != null)
		{
			dialog.UpdateInfo();
		}
		return 0;
	}

	public static int On_GSCmd_CHAOS_WAR_START(UEGSCmd gsCmd)
	{
		UEGSS2CChaosWarStart cmd = gsCmd as UEGSS2CChaosWarStart;
		UEDungeon dungeon = UEGlobal.GetDungeon();
		// The chaos war manager supplies the instance config. The countdown then follows the same
		// last_seconds plus count_down rule.
		DYNAMIC_INSTANCE_CONFIG instanceConfig = (UEGlobal.GetBattleMan() == null) ? null : UEGlobal.GetChaorsWarMan().GetChaorsWarInstanceConfig();
		if (dungeon != null && instanceConfig != null)
		{
			dungeon.CountDownTime = (uint)(instanceConfig.last_seconds + cmd.count_down);
			dungeon.UsedTime = 0f;
		}
		DlgBattleStart dlgBattleStart = UEGlobal.GetUIMan().OpenDialog<DlgBattleStart>(false);
		if (dlgBattleStart != null)
		{
			dlgBattleStart.SetCutDownTime(cmd.count_down);
		}
		return 0;
	}

	public static int On_GSCmd_CHAOS_WAR_RESULT(UEGSCmd gsCmd)
	{
		UEGSS2CChaosWarResult cmd = gsCmd as UEGSS2CChaosWarResult;
		if (UEGlobal.GetChaorsWarMan() != null)
		{
			UEGlobal.GetChaorsWarMan().todayGetItemRemain = cmd.item_remain_num1;
			// The result is stored on the manager with the delay flag set instead of being shown
			// here.
			UEGlobal.GetChaorsWarMan().startResultDelay = true;
			UEGlobal.GetChaorsWarMan().gsChaosWar = cmd;
		}
		// Chaos war is always reported as a draw, whatever the outcome.
		UEGrowthyMan.SendChaosBattleDungeonEvent(GROWTHY_PLAYEND_PWIN.DRAW, UEDungeon.DUNGEON_TYPE.CHAOS_WAR);
		return 0;
	}

	public static int On_GSCmd_CHAOS_WAR_INFO(UEGSCmd gsCmd)
	{
		UEGSS2CChaosWarInfo cmd = gsCmd as UEGSS2CChaosWarInfo;
		if (UEGlobal.GetChaorsWarMan() != null)
		{
			// The second argument is true when the victim is not the host player.
			UEGlobal.GetChaorsWarMan().AddInfo(cmd, cmd.victimInfo.roleId != UEGlobal.GetHostPlayerID());
		}
		return 0;
	}

	public static int On_GSCmd_ARENA_KILL_INFO(UEGSCmd gsCmd)
	{
		UEGSS2CArenaKillInfo cmd = gsCmd as UEGSS2CArenaKillInfo;
		if (UEGlobal.GetArenaMan() != null)
		{
			// Arena kill info is always added with true.
			UEGlobal.GetArenaMan().AddInfo(cmd, true);
		}
		return 0;
	}

	public static int On_GSCmd_BATTLE_KILL_INFO(UEGSCmd gsCmd)
	{
		UEGSS2CBattleKillInfo cmd = gsCmd as UEGSS2CBattleKillInfo;
		if (UEGlobal.GetBattleMan() != null)
		{
			UEGlobal.GetChaorsWarMan().AddInfo(cmd, cmd.victimInfo.roleId != UEGlobal.GetHostPlayerID());
		}
		return 0;
	}

	public static int On_GSCmd_Camp_Battle_Prepare(UEGSCmd gsCmd)
	{
		UEGSS2CCampWarPrepare cmd = gsCmd as UEGSS2CCampWarPrepare;
		UECampBattleMan campBattleMan = UEGlobal.GetCampBattleMan();
		if (UEGlobal.GetGame() != null && campBattleMan != null && campBattleMan.IsInCampBattleMap())
		{
			// The start countdown shows only while the prepare end still lies ahead, e.g.
			// prepare_end_tm 1000 at server time 940 gives 60. The situation dialog opens with the
			// war end time either way.
			int servGMTTime = UEGlobal.GetGame().GetServGMTTime();
			if ((long)servGMTTime < (long)((ulong)cmd.prepare_end_tm))
			{
				DlgBattleStart dlgBattleStart = UEGlobal.GetUIMan().OpenDialog<DlgBattleStart>(false);
				if (dlgBattleStart != null)
				{
					dlgBattleStart.SetCutDownTime((int)cmd.prepare_end_tm - servGMTTime);
				}
			}
			DlgCampSituation dlgCampSituation = UEGlobal.GetUIMan().OpenDialog<DlgCampSituation>(false);
			if (dlgCampSituation != null)
			{
				dlgCampSituation.SetEndTime((int)cmd.war_end_tm);
			}
		}
		return 0;
	}

	public static int On_GsCmd_Camp_Battle_Progress(UEGSCmd gsCmd)
	{
		UEGSS2CCampWarProgress cmd = gsCmd as UEGSS2CCampWarProgress;
		CampBattleConfig campBattleConfig = UEDataUtil.GetCampBattleConfig();
		UECampBattleMan campBattleMan = UEGlobal.GetCampBattleMan();
		DlgMapChild dialog = UEGlobal.GetUIMan().GetDialog<DlgMapChild>();
		List<UIDataCampBattleMapPoint> lstCampBattleMapPoint = UIDataUtil.GetLstCampBattleMapPoint();
		if (dialog != null && campBattleConfig != null && campBattleMan != null)
		{
			string icon = string.Empty;
			UECampBattleMan.CAMP_ENUM camp = UECampBattleMan.CAMP_ENUM.NONE_CAMP;
			// towers row 0 belongs to camp A and row 1 to camp B. Any further row keeps camp B,
			// because camp is only reassigned for i 0 and 1.
			for (int i = 0; i < cmd.towers.Length; i++)
			{
				if (i == 0)
				{
					camp = UECampBattleMan.CAMP_ENUM.CAMP_A;
				}
				if (i == 1)
				{
					camp = UECampBattleMan.CAMP_ENUM.CAMP_B;
				}
				for (int j = 0; j < cmd.towers[i].Length; j++)
				{
					// At most five towers per row are drawn, so tower indices 0 to 4 map to map
					// points with Index 1 to 5.
					if (j >= 5)
					{
						break;
					}
					// A tower value of 1 selects the true variant of the camp's tower icon, and
					// any other value selects the false one.
					icon = campBattleMan.GetTowerIcon(camp, cmd.towers[i][j] == 1);
					if (lstCampBattleMapPoint != null)
					{
						// Camp A towers match map points of type 1 and camp B towers match type 2.
						// Every point with that type and Index gets the icon.
						int num = 0;
						if (camp == UECampBattleMan.CAMP_ENUM.CAMP_A)
						{
							num = 1;
						}
						if (camp == UECampBattleMan.CAMP_ENUM.CAMP_B)
						{
							num = 2;
						}
						for (int k = 0; k < lstCampBattleMapPoint.Count; k++)
						{
							if (lstCampBattleMapPoint[k].PointType == num && lstCampBattleMapPoint[k].Index == j + 1)
							{
								dialog.ReSetSpecailPoint(lstCampBattleMapPoint[k].id, icon, string.Empty);
							}
						}
					}
				}
			}
			int num2 = 2;
			// At least two strongpoint rows are needed. Row 1 is read with the same index as row 0
			// whenever row 0's value is not 1.
			if (cmd.strongpoints.Length >= num2)
			{
				int num3 = cmd.strongpoints[0].Length;
				for (int l = 0; l < num3; l++)
				{
					camp = UECampBattleMan.CAMP_ENUM.NONE_CAMP;
					// Row 0 takes precedence. For example, strongpoints[0][2] = 0 and [1][2] = 1
					// put camp B's icon on the type-3 point with Index 3, and if neither row is 1
					// the no-camp icon is used.
					if (cmd.strongpoints[0][l] == 1)
					{
						camp = UECampBattleMan.CAMP_ENUM.CAMP_A;
					}
					else if (cmd.strongpoints[1][l] == 1)
					{
						camp = UECampBattleMan.CAMP_ENUM.CAMP_B;
					}
					icon = campBattleMan.GetStrongPointIcon(camp);
					if (lstCampBattleMapPoint != null)
					{
						for (int m = 0; m < lstCampBattleMapPoint.Count; m++)
						{
							if (lstCampBattleMapPoint[m].PointType == 3 && lstCampBattleMapPoint[m].Index == l + 1)
							{
								dialog.ReSetSpecailPoint(lstCampBattleMapPoint[m].id, icon, string.Empty);
							}
						}
					}
				}
			}
		}
		return 0;
	}

	public static int On_GsCmd_Camp_Battle_PVP_Point(UEGSCmd gsCmd)
	{
		UEGSS2CCampWarPVPPoint cmd = gsCmd as UEGSS2CCampWarPVPPoint;
		// OpenDialog is used, so the situation dialog is shown and its points are updated even
		// when this same message ends the war.
		DlgCampSituation dlgCampSituation = UEGlobal.GetUIMan().OpenDialog<DlgCampSituation>(false);
		if (dlgCampSituation != null)
		{
			dlgCampSituation.SetPvpPoint(cmd.CampAPoint, cmd.CampBPoint);
		}
		// A WinCamp of 0 or more ends the war. 0 means camp A and 1 means camp B, and any higher
		// value opens the result dialog without setting a camp.
		if (cmd.WinCamp >= 0)
		{
			UEGlobal.GetUIMan().CloseDialog<DlgCampSituation>();
			DlgCampResult dlgCampResult = UEGlobal.GetUIMan().OpenDialog<DlgCampResult>(false);
			if (dlgCampResult != null)
			{
				if (cmd.WinCamp == 0)
				{
					dlgCampResult.SetWinCamp(UECampBattleMan.CAMP_ENUM.CAMP_A);
				}
				else if (cmd.WinCamp == 1)
				{
					dlgCampResult.SetWinCamp(UECampBattleMan.CAMP_ENUM.CAMP_B);
				}
			}
			UEC2SDlv.GetLeagueActivityConfig(2U);
		}
		return 0;
	}

	public static int On_GsCmd_Camp_War_Info_Re(UEGSCmd gsCmd)
	{
		UEGSS2CCampWarCampInfoRe cmd = gsCmd as UEGSS2CCampWarCampInfoRe;
		DlgCampSituation dlgCampSituation = UEGlobal.GetUIMan().OpenDialog<DlgCampSituation>(false);
		if (dlgCampSituation != null)
		{
			dlgCampSituation.SetCampScore(cmd.campAScore, cmd.campBScore);
		}
		return 0;
	}

	public static int On_GsCmd_Gain_Camp_Reward_Item_Re(UEGSCmd gsCmd)
	{
		UEGSS2CGainCampRewardItemRe cmd = gsCmd as UEGSS2CGainCampRewardItemRe;
		// A nonzero result shows the mapped game-server error and returns before any dialog or
		// manager state changes.
		if (cmd.result != 0U)
		{
			UEGlobal.ShowNotify(UEGlobal.GetGSErrorMsg((GNET.GS_ERROR)cmd.result), DlgTipMan.MessageType.ERROR, false);
			return 0;
		}
		DlgTheCamp dialog = UEGlobal.GetUIMan().GetDialog<DlgTheCamp>();
		if (dialog != null)
		{
			dialog.SetAwardState((int)cmd.reward_level, UECampBattleMan.CAMP_PVE_AWARD_STATE.GETTEN);
		}
		UECampBattleMan campBattleMan = UEGlobal.GetCampBattleMan();
		if (campBattleMan != null && campBattleMan.Pve_Award_State != null)
		{
			// reward_level is 1-based in the manager's array, so level 2 writes slot 1. The dialog
			// receives the raw level.
			campBattleMan.Pve_Award_State[(int)(cmd.reward_level - 1U)] = UECampBattleMan.CAMP_PVE_AWARD_STATE.GETTEN;
		}
		UEGlobal.ShowNotify(UEGlobal.GetString("CAMP_GET_PVE_LV_AWAED"), DlgTipMan.MessageType.ERROR, false);
		return 0;
	}

	public static int On_GSCmd_BloodArena_BuffInfo(UEGSCmd gsCmd)
	{
		UEGSS2CBloodArenaBuffChoose cmd = gsCmd as UEGSS2CBloodArenaBuffChoose;
		// This cleanup runs before the null check, so the dialogs close and the manager's info is
		// cleared even when the cast fails.
		DlgVision3V3Death dialog = UIManager.Instance.GetDialog<DlgVision3V3Death>();
		if (dialog != null)
		{
			dialog.Close();
		}
		DlgVision3V3Result dialog2 = UIManager.Instance.GetDialog<DlgVision3V3Result>();
		if (dialog2 != null)
		{
			dialog2.Close();
		}
		DlgVision3V3Start dialog3 = UIManager.Instance.GetDialog<DlgVision3V3Start>();
		if (dialog3 != null)
		{
			dialog3.Close();
		}
		UEBloodArenaMan bloodArenaMan = UEGlobal.GetBloodArenaMan();
		if (bloodArenaMan != null)
		{
			bloodArenaMan.ClearAllInfo();
		}
		if (cmd == null)
		{
			return 0;
		}
		// Time-outs above 20 are split. For example, 35 opens the win dialog with 15, and
		// cmd.time_out is rewritten to 20 before it is passed on. A time_out of 20 or less goes
		// straight to the buff dialog.
		if (cmd.time_out > 20U)
		{
			uint time = cmd.time_out - 20U;
			cmd.time_out = 20U;
			DlgVision3V3Win dlgVision3V3Win = UIManager.Instance.OpenDialog<DlgVision3V3Win>(false);
			if (dlgVision3V3Win != null)
			{
				dlgVision3V3Win.SetInfo(cmd, time);
			}
		}
		else
		{
			DlgVision3V3Buff dlgVision3V3Buff = UIManager.Instance.OpenDialog<DlgVision3V3Buff>(false);
			if (dlgVision3V3Buff != null)
			{
				dlgVision3V3Buff.UpdateBuff(cmd);
			}
		}
		return 0;
	}

	public static int On_GSCmd_BloodArena_Start(UEGSCmd gsCmd)
	{
		UEGSS2CBloodArenaStart cmd = gsCmd as UEGSS2CBloodArenaStart;
		if (cmd == null)
		{
			return 0;
		}
		UEDungeon dungeon = UEGlobal.GetDungeon();
		if (dungeon != null)
		{
			DYNAMIC_INSTANCE_CONFIG dungeonConfig = UEDataUtil.GetDungeonConfig(UEBloodArenaMan.BLOOD_INSTANCE_ID);
			if (dungeonConfig != null)
			{
				// The blood arena's fixed instance config gives last_seconds, and CountDownTime
				// follows the same sum as the other start handlers.
				dungeon.CountDownTime = (uint)(dungeonConfig.last_seconds + cmd.count_down);
				dungeon.UsedTime = 0f;
			}
		}
		DlgVision3V3Start dlgVision3V3Start = UEGlobal.GetUIMan().OpenDialog<DlgVision3V3Start>(false);
		if (dlgVision3V3Start != null)
		{
			dlgVision3V3Start.UpdataInfo(cmd, cmd.count_down);
		}
		// The death, buff, result and message-box dialogs are closed only after the start dialog
		// has been opened and filled.
		DlgVision3V3Death dialog = UIManager.Instance.GetDialog<DlgVision3V3Death>();
		if (dialog != null)
		{
			dialog.Close();
		}
		DlgVision3V3Buff dialog2 = UIManager.Instance.GetDialog<DlgVision3V3Buff>();
		if (dialog2 != null)
		{
			dialog2.Close();
		}
		DlgVision3V3Result dialog3 = UIManager.Instance.GetDialog<DlgVision3V3Result>();
		if (dialog3 != null)
		{
			dialog3.Close();
		}
		DlgMsgBox dialog4 = UIManager.Instance.GetDialog<DlgMsgBox>();
		if (dialog4 != null)
		{
			dialog4.Close();
		}
		return 0;
	}

	public static int On_GSCmd_BloodArena_Result(UEGSCmd gsCmd)
	{
		UEGSS2CBloodArenaResult cmd = gsCmd as UEGSS2CBloodArenaResult;
		if (cmd == null)
		{
			return 0;
		}
		BLOOD_ARENA_CONFIG bloodArenaConfig = UEBloodArenaMan.GetBloodArenaConfig();
		if (bloodArenaConfig == null)
		{
			return 0;
		}
		// A full clear means pass equals the config's section_num. For example, 5 of 5 is a win
		// and 4 of 5 is a loss, and this one flag drives both the result dialog and the reported
		// outcome.
		bool flag = bloodArenaConfig.section_num == (long)((ulong)cmd.pass);
		DlgVision3V3Result dlgVision3V3Result = UIManager.Instance.OpenDialog<DlgVision3V3Result>(false);
		if (dlgVision3V3Result != null)
		{
			dlgVision3V3Result.ShowResult(flag, cmd.pass);
		}
		DlgVision3V3Buff dialog = UIManager.Instance.GetDialog<DlgVision3V3Buff>();
		if (dialog != null)
		{
			dialog.Close();
		}
		DlgVision3V3Start dialog2 = UIManager.Instance.GetDialog<DlgVision3V3Start>();
		if (dialog2 != null)
		{
			dialog2.Close();
		}
		DlgVision3V3Death dialog3 = UIManager.Instance.GetDialog<DlgVision3V3Death>();
		if (dialog3 != null)
		{
			dialog3.Close();
		}
		UEGrowthyMan.SendChaosBattleDungeonEvent(flag ? GROWTHY_PLAYEND_PWIN.WIN : GROWTHY_PLAYEND_PWIN.LOST, UEDungeon.DUNGEON_TYPE.BLOODARENA);
		return 0;
	}

	public static int On_GSCmd_BloodArena_BriefInfo(UEGSCmd gsCmd)
	{
		UEGSS2CBloodArenaBrief_info cmd = gsCmd as UEGSS2CBloodArenaBrief_info;
		if (cmd == null)
		{
			return 0;
		}
		return 0;
	}

	public static int On_GSCmd_BloodArena_BuffBuy(UEGSCmd gsCmd)
	{
		UEGSS2CBloodBuffBuy cmd = gsCmd as UEGSS2CBloodBuffBuy;
		if (cmd == null)
		{
			return 0;
		}
		DlgVision3V3Buff dialog = UIManager.Instance.GetDialog<DlgVision3V3Buff>();
		if (dialog != null)
		{
			dialog.BuffBuyRe(cmd);
		}
		return 0;
	}

	public static int On_GsCmd_BloodArena_PassData(UEGSCmd gsCmd)
	{
		UEGSS2CBloodArenaPASSDATA cmd = gsCmd as UEGSS2CBloodArenaPASSDATA;
		if (cmd == null)
		{
			return 0;
		}
		// The static pass data is updated before the section view is refreshed, so the dialog
		// reads the new values.
		UEBloodArenaMan.UpdatePassData(cmd);
		DlgVision3V3 dialog = UIManager.Instance.GetDialog<DlgVision3V3>();
		if (dialog != null)
		{
			dialog.UpdateSectoinInformation();
		}
		return 0;
	}

	public static int On_GSCmd_BloodArena_KillInfo(UEGSCmd gsCmd)
	{
		UEGSS2CBloodArenaKillInfo cmd = gsCmd as UEGSS2CBloodArenaKillInfo;
		if (UEGlobal.GetBloodArenaMan() != null)
		{
			UEGlobal.GetBloodArenaMan().AddInfo(cmd, true);
		}
		if (cmd != null)
		{
			// The death dialog opens only when the host player is the victim.
			if (cmd.victimplayer.roleid == UEGlobal.GetHostPlayerID())
			{
				UIManager.Instance.OpenDialog<DlgVision3V3Death>(false);
			}
		}
		return 0;
	}

	public static int On_GsCmd_BloodArena_PlayerNotLogin(UEGSCmd gsCmd)
	{
		UEGSS2CBloodPlayerNotLogin cmd = gsCmd as UEGSS2CBloodPlayerNotLogin;
		if (cmd == null)
		{
			return 0;
		}
		// A zero player count returns without a notice.
		if (cmd.player_count == 0)
		{
			return 0;
		}
		string text = null;
		// Names are joined with the first string after each one except the last, and the second
		// string is appended once at the end. For example, names A and B give A, first string, B,
		// second string. Null names are skipped, and if every name is null the text stays null and
		// no notice appears.
		for (int i = 0; i < cmd.player_count; i++)
		{
			if (i == cmd.player_count - 1)
			{
				if (cmd.infos[i].name != null)
				{
					text += cmd.infos[i].name;
				}
			}
			else if (cmd.infos[i].name != null)
			{
				text += cmd.infos[i].name;
				text += UEGlobal.GetString("BLOOD_PLAYER_NOT_LOGIN1");
			}
		}
		if (text != null)
		{
			text += UEGlobal.GetString("BLOOD_PLAYER_NOT_LOGIN2");
			UEGlobal.ShowNotify(text, DlgTipMan.MessageType.ERROR, false);
		}
		return 0;
	}

	/// <summary>
	/// A null handler is ignored. Each command id is bound to one handler, and registration does
	/// not follow id order.
	/// </summary>
	public static void RegistGSCmdDungeon(UEGSCmdHandler handler)
	{
		if (handler == null)
		{
			return;
		}
		handler.RegisterCmdHandler(100, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_INSTANCE_CREATE_RESULT));
		handler.RegisterCmdHandler(101, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_INSTANCE_CREATE_ASK));
		handler.RegisterCmdHandler(102, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_INSTANCE_CREATE_NOTIFY));
		handler.RegisterCmdHandler(103, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_INSTANCE_ENTER_RESULT));
		handler.RegisterCmdHandler(104, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_INSTANCE_LEAVE_TIME_NOTIFY));
		handler.RegisterCmdHandler(105, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_INSTANCE_AWARD));
		handler.RegisterCmdHandler(106, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_INSTANCE_ENTER_FIRSTTIME));
		handler.RegisterCmdHandler(107, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_PLAYER_INSTANCE_INFO));
		handler.RegisterCmdHandler(108, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_INSTANCE_GRADE));
		handler.RegisterCmdHandler(109, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_PLAYER_INSTANCE_GRADES_DATA));
		handler.RegisterCmdHandler(110, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_PLAYER_INSTANCE_TIMES_DATA));
		handler.RegisterCmdHandler(111, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_INSTANCE_WIPEOUT_RE));
		handler.RegisterCmdHandler(241, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_PVP_INSTANCE_AWARD));
		handler.RegisterCmdHandler(166, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_INSTANCE_BATTLE_INFO));
		handler.RegisterCmdHandler(162, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_Arena_Info));
		handler.RegisterCmdHandler(155, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_ARENA_BATTLE_START));
		handler.RegisterCmdHandler(156, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_ARENA_BATTLE_RESULT));
		handler.RegisterCmdHandler(175, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_BATTLE_START));
		handler.RegisterCmdHandler(176, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_BATTLE_RESULT));
		handler.RegisterCmdHandler(174, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_BATTLE_BRIEF_INFO));
		handler.RegisterCmdHandler(180, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_CHAOS_WAR_START));
		handler.RegisterCmdHandler(181, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_CHAOS_WAR_RESULT));
		handler.RegisterCmdHandler(184, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_CHAOS_WAR_INFO));
		handler.RegisterCmdHandler(189, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_ARENA_KILL_INFO));
		handler.RegisterCmdHandler(190, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_BATTLE_KILL_INFO));
		handler.RegisterCmdHandler(271, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_Camp_Battle_Prepare));
		handler.RegisterCmdHandler(272, new UEGSCmdHandler.GSCmdHandler(On_GsCmd_Camp_Battle_Progress));
		handler.RegisterCmdHandler(273, new UEGSCmdHandler.GSCmdHandler(On_GsCmd_Camp_Battle_PVP_Point));
		handler.RegisterCmdHandler(331, new UEGSCmdHandler.GSCmdHandler(On_GsCmd_Camp_War_Info_Re));
		handler.RegisterCmdHandler(285, new UEGSCmdHandler.GSCmdHandler(On_GsCmd_Gain_Camp_Reward_Item_Re));
		handler.RegisterCmdHandler(290, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_BloodArena_BuffInfo));
		handler.RegisterCmdHandler(288, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_BloodArena_Start));
		handler.RegisterCmdHandler(289, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_BloodArena_Result));
		handler.RegisterCmdHandler(286, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_BloodArena_KillInfo));
		handler.RegisterCmdHandler(301, new UEGSCmdHandler.GSCmdHandler(On_GsCmd_BloodArena_PassData));
		handler.RegisterCmdHandler(302, new UEGSCmdHandler.GSCmdHandler(On_GsCmd_BloodArena_PlayerNotLogin));
		handler.RegisterCmdHandler(287, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_BloodArena_BriefInfo));
		handler.RegisterCmdHandler(293, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_BloodArena_BuffBuy));
	}
}
