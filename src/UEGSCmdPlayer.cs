/*
 * Handles server-to-client player commands by turning each incoming UEGSCmd into changes on local
 * player objects, managers and open dialogs. RegistGSCmdPlayer binds every handler to its Cmd id
 * on a UEGSCmdHandler, and each handler casts the generic command to its concrete message type
 * before reading fields. Players are looked up by id through UEGlobal, and most handlers do
 * nothing when the player or manager is absent locally. The host player often takes an extra
 * branch that updates progress bars, tips or red points. Shared state lives in the UEGlobal
 * managers and in each player's States bit mask, which the spec-state, path-move and invader
 * handlers set and clear. Every handler returns 0 except the level-up handler's early exit, which
 * returns 2.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ProtoBuf;

public class UEGSCmdPlayer
{
	/// <summary>
	/// Death is applied only to a player found through GetElsePlayer; if that lookup returns null
	/// the command changes nothing. The killer id is passed on so the player object can react to
	/// who killed it.
	/// </summary>
	public static int On_GSCmd_PLAYER_DIED(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerDied t = gsCmd as UEGSS2CPlayerDied;

		UEElsePlayer e = UEGlobal.GetElsePlayer(t.idPlayer);
		if (e != null)
		{
			e.Killed(t.idKiller);
		}
		return 0;
	}

	/// <summary>
	/// Splits on whether the revived id is the host player, another player id accepted by
	/// UENetDef.IsPlayerID, or neither; in the last case nothing happens.
	/// </summary>
	public static int On_GSCmd_PLAYER_REVIVE(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerRevive t = gsCmd as UEGSS2CPlayerRevive;
			
		if (t.idPlayer == UEGlobal.GetHostPlayerID())
		{
			UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
			if (hostPlayer != null)
			{
				// The effect is attached to the host's active entity before Revive runs, so it
				// plays on the entity as it exists at the moment of revival.
				BelraVex.EffectParam param = new BelraVex.EffectParam();
				param.Name = "Effect&Program&Prefabs&CHUANSONG00&CHUANSONG_LiKai00";
				param.CanRelease = true;
				UEGlobal.AddEntityEffect(hostPlayer.GetActiveEntity(), param);

                // The fight power manager's open type is set to REVIVE with the server's revive
                // type unless the central server is in use and the current dungeon is BATTLE or
                // CHAOS_WAR; in that case the empty branch skips the call.
                if (UEGlobal.IsServerCentral() 
                    && (UEGlobal.GetDungeon() != null && (UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.BATTLE
                    || UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.CHAOS_WAR)))
                {
                }
                else if(UEGlobal.GetFightPowerMan() != null)
                {
                    UEGlobal.GetFightPowerMan().setOpenType(UEFightPowerMan.OpenType.REVIVE, t.sReviveType);
                }
				// The revive dialog is closed only after Revive has been applied, and only if it
				// exists and is currently shown.
				hostPlayer.Revive(t);
                
                DlgRevive revive = UEGlobal.GetUIMan().GetDialog<DlgRevive>();
                if (revive != null && revive.IsShow())
                {
                    revive.Close();
                }
			}
		}
		else if (UENetDef.IsPlayerID(t.idPlayer))
		{
			// Other players only get Revive; they get no effect, fight power or dialog work.
			UEElsePlayer player = UEGlobal.GetElsePlayer(t.idPlayer);
			if (player != null)
			{
				player.Revive(t);
			}
		}

		return 0;
	}

	/// <summary>
	/// Applies a level change to the host player only; commands for other players fall through to
	/// return 0 with no change.
	/// </summary>
	public static int On_GSCmd_LEVEL_UP(UEGSCmd gsCmd)
	{
		UEGSS2CLevelUp t = gsCmd as UEGSS2CLevelUp;

		UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
		if (t.idPlayer == hostPlayer.CID)
		{
            UEHostTask hTask = UEGlobal.GetHostTaskMan();
            // When the task manager exists and reports that the task UI cannot refresh, the
            // handler returns 2 before anything is applied, so no effect, level change or event
            // occurs for this command.
            if (hTask != null && !hTask.canRefreshTaskUI)
            {
                return 2;
            }

			BelraVex.EffectParam param = new BelraVex.EffectParam();
			param.Name = "Effect&CommonEffect&BUFF&Prefabs&PLAY_ShengJi";
			param.CanRelease = true;
			UEGlobal.AddEntityEffect(hostPlayer.GetActiveEntity(), param);

			// GetNewOpen is called with hostPlayer.Level before it is reassigned further down, so
			// it compares the old level with t.LV; moving the assignment above this block would
			// make both levels equal.
			if (UEGlobal.GetRedPointMan() != null && UEGlobal.GetActivityMan() != null)
			{
				UEGlobal.GetActivityMan().SetNewActivityRedPoint(UEGlobal.GetActivityMan().GetNewOpen(hostPlayer.Level, t.LV, ACTIVITY_PARENT_TYPE.NORMAL));
				UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.Activity, UEGlobal.GetActivityMan().RedPointActivity.Count > 0 ? true : false);
				UEGlobal.GetActivityMan().SetNewPVPActivityRedPoint(UEGlobal.GetActivityMan().GetNewOpen(hostPlayer.Level, t.LV, ACTIVITY_PARENT_TYPE.PVP));
				UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.PVPActivity, UEGlobal.GetActivityMan().RedPointPVPActivity.Count > 0 ? true : false);
			}
            // The three flags record IsLimited for battle, chaos war and horcrux before the level
            // is assigned; each ends up false only when the first entry of the red point level
            // list exists and its limit check returns true at this point.
            bool bBattlelocked = true;
            List<UIDataRedPointLevel> lstRedPointLevel = UIDataUtil.GetLstRedPointLevel();
            if (lstRedPointLevel != null && lstRedPointLevel.Count > 0)
            {
                if (UEGlobal.IsLimited(lstRedPointLevel[0].battle_limit))
                {
                    bBattlelocked = false;
                }
            }

            bool bChaosWarlocked = true;
            if (lstRedPointLevel != null && lstRedPointLevel.Count > 0)
            {
                if (UEGlobal.IsLimited(lstRedPointLevel[0].ChaosWar_limit))
                {
                    bChaosWarlocked = false;
                }
            }

            bool bHorcrux = true;
            if (lstRedPointLevel != null && lstRedPointLevel.Count > 0)
            {
                if (UEGlobal.IsLimited(lstRedPointLevel[0].horcrux_limit))
                {
                    bHorcrux = false;
                }
            }

            // The new level is stored only after the old-level checks above, so the checks below
            // run against the new level.
            hostPlayer.Level = t.LV;

            if (UEGlobal.GetTipTweenMan() != null)
            {
                UEGlobal.GetTipTweenMan().AddTween(UETipTweenMan.TipTweenType.LvlUp);
            }

            // A red point is shown only when the same limit check returned true before the level
            // assignment and false after it, i.e. the check flipped because of this level change.
            // With an empty or null list no red point is shown.
            if (UEGlobal.GetRedPointMan() != null && !bBattlelocked)
            {
                if (lstRedPointLevel != null && lstRedPointLevel.Count > 0 && !UEGlobal.IsLimited(lstRedPointLevel[0].battle_limit))
                    UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.Battle, true);
            }

            if (UEGlobal.GetRedPointMan() != null && !bChaosWarlocked)
            {
                if (lstRedPointLevel != null && lstRedPointLevel.Count > 0 && !UEGlobal.IsLimited(lstRedPointLevel[0].ChaosWar_limit))
                    UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.ChaosWar, true);
            }

            if (UEGlobal.GetRedPointMan() != null && !bHorcrux)
            {
                if (lstRedPointLevel != null && lstRedPointLevel.Count > 0 && !UEGlobal.IsLimited(lstRedPointLevel[0].horcrux_limit))
                    UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.Horcrux, true);
            }

            // Skill unlocking, the unlock check, help events and fight power cooldown all run
            // after Level is updated, so they see the new level.
            UESkillRuneMan skillRuneMan = UEGlobal.GetSkillRuneMan();
            if (skillRuneMan != null)
            {
                skillRuneMan.UnlockSkills();
            }

            UIUnlockMan.GetInstance().CheckLock();
            if (UEGlobal.GetHelpMan() != null)
            {
                UEGlobal.GetHelpMan().OnHelpEvent(HELP_EVENT_TYPE.PLAYER_LEVEL, t.LV);
            }

            UEFightPowerMan fightMan = UEGlobal.GetFightPowerMan();
            if (fightMan != null)
            {
                fightMan.SetCoolDownFightPower();
            }

            UEGameRun game = UEGlobal.GetGameRun();

            if (UEGlobal.IsUseChannelSDK() && (game != null))
            {
                // Convert.ToByte throws an OverflowException for a level above 255, so the role
                // info call only succeeds for levels 0 to 255.
                SDKMan.GetInstance().LoginRoleInfo(RoleInfoSendType.INFO_CHANGE, game.SelRoleInfo.id, UEDataUtil.UnmarshalString(game.SelRoleInfo.name), Convert.ToByte(hostPlayer.Level), game.SelRoleInfo.league_id, string.Empty, UETimeUtil.GetServerTimeInTen());
            }
            // Builds an item event describing the level change, with the new level carried as a
            // string in STR2, and sends it, followed by a character info report.
            UEItemParam param1;
            param1 = new UEItemParam();
            param1.TAG = GROWTHY_ITEM_TAG.CHANGE;
            param1.CAT = GROWTHY_ITEM_ICAT.CHARACTER;
            param1.RSLT = GROWTHY_ITEM_RSLT.SUCCESS;
            param1.RSN = GROWTHY_ITEM_RSN.G_MISSION_QUEST_REWARD;
            param1.ITEM_ID = string.Empty;
            param1.ITEM_NM = "UPGRADE";
            param1.ILV = string.Empty;
            param1.ILV_S = string.Empty;
            param1.ITEM_C = 1;
            param1.STR2 = hostPlayer.Level.ToString();
            UEGrowthyMan.SendGrowthyItemEvent(param1);

            UEGrowthyMan.SendUserCharInfo(GROWTHY_USERCHAR_STAT.OWN );
            // Only the exact levels listed send an event; for example, reaching 25 sends one,
            // while reaching 26 or skipping over 25 sends none.
            switch (t.LV)
            {
                case 10:
                    SDKMan.GetInstance().SendTuneSDKEvent("user_level10");
                    break;
                case 25:
                    SDKMan.GetInstance().SendTuneSDKEvent("user_level25");
                    break;
                case 30:
                    SDKMan.GetInstance().SendTuneSDKEvent("user_level30");
                    break;
                case 40:
                    SDKMan.GetInstance().SendTuneSDKEvent("user_level40");
                    break;
                case 45:
                    SDKMan.GetInstance().SendTuneSDKEvent("user_level45");
                    break;
                case 50:
                    SDKMan.GetInstance().SendTuneSDKEvent("user_level50");
                    break;
                default:
                    break;
            }
		}

		return 0;
	}

	/// <summary>
	/// Marks both sides of a cure: the dying player records who cures it and the doctor records
	/// whom it cures, each with the same duration. Either side may be missing locally and is then
	/// skipped.
	/// </summary>
	public static int On_GSCmd_PLAYER_CURE_START(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerCureStart t = gsCmd as UEGSS2CPlayerCureStart;

		long idDoctor = t.idDoctor;
		long idDyingPlayer = t.idDyingPlayer;
		// The seconds value is multiplied by 1000 before the cast, so 5 seconds gives 5000; the
		// progress bar below still receives the original seconds value.
		uint useTime = (uint)(t.use_time_in_sec * 1000);

		UEPlayer dyingPlayer = null;
		UEPlayer doctor = null;

		dyingPlayer = UEGlobal.GetPlayer(idDyingPlayer);
		if (dyingPlayer != null)
		{
			dyingPlayer.SetBeingCured(idDoctor, useTime);
		}

		doctor = UEGlobal.GetPlayer(idDoctor);
		if (doctor != null)
		{
			doctor.SetCuringDying(idDyingPlayer, useTime);
		}

		// The progress bar is shown when the host is either the doctor or the patient.
		long iHostPlayerID = UEGlobal.GetHostPlayerID();
		if (iHostPlayerID == t.idDoctor || iHostPlayerID == t.idDyingPlayer)
		{
			UEProgressMan progerssMan = UEGlobal.GetProgerssMan();
			if (progerssMan != null)
			{
				progerssMan.Show(UEProgressMan.DlgProgressType.Operateing, 0, t.use_time_in_sec, UEGlobal.GetString("PROGRESS_CURE"));
			}
		}

		return 0;
	}

	/// <summary>
	/// Hides the host's cure progress bar first, then stops the doctor and, depending on the
	/// reason, clears the patient's cure state.
	/// </summary>
	public static int On_GSCmd_PLAYER_CURE_STOP(UEGSCmd gsCmd)
	{		
		UEGSS2CPlayerCureStop t = gsCmd as UEGSS2CPlayerCureStop;

		long idDoctor = t.idDoctor;
		long idDyingPlayer = t.idDyingPlayer;

		if (UEGlobal.GetHostPlayerID() == t.idDoctor || UEGlobal.GetHostPlayerID() == t.idDyingPlayer)
		{
			UEProgressMan progerssMan = UEGlobal.GetProgerssMan();
			if (progerssMan != null)
			{
				progerssMan.Hide(UEProgressMan.DlgProgressType.Operateing);
			}
		}

		// The raw reason is cast directly; any value other than NORMAL takes the else branch
		// below.
		UENetDef.CURE_STOP_REASON reason = (UENetDef.CURE_STOP_REASON)t.reason;

		UEPlayer patient = null;
		UEPlayer doctor = null;

		patient = UEGlobal.GetPlayer(idDyingPlayer);
		// When the command carries no positive doctor id, the doctor is taken from the patient's
		// stored CureParam.idDoctorPlayer, so the doctor can still be stopped as long as the
		// patient is known.
		if (idDoctor > 0)
		{
			doctor = UEGlobal.GetPlayer(idDoctor);
		}
		else if (patient != null)
		{
			doctor = UEGlobal.GetPlayer(patient.CureParam.idDoctorPlayer);
		}

		if (doctor != null)
		{
			doctor.StopCuringDying();
		}

		// On a normal stop the patient's cure is ended through StopBeingCured and its state
		// machine is told the dying state changed, using the host or other-player FSM as
		// appropriate.
		if (reason == UENetDef.CURE_STOP_REASON.NORMAL)
		{
			if (patient != null)
			{
				patient.StopBeingCured();
				if (patient.IsHostPlayer())
				{
					UEHostPlayer hostPlayer = patient as UEHostPlayer;
					if (hostPlayer != null && hostPlayer.FSM != null)
					{
						hostPlayer.FSM.OnDyingStateChanged();
					}
				}
				else
				{
                    UEElsePlayer elsePlayer = patient as UEElsePlayer;
                    if (elsePlayer != null && elsePlayer.FSM != null)
                    {
					    elsePlayer.FSM.OnDyingStateChanged();
                    }
				}
			}
		}
		else
		{
			// On any other reason the patient's cure record is cleared only if it names the same
			// doctor as the command; for example, with idDoctor 42 and a stored doctor 42 it
			// resets to not cured and -1, but with a stored doctor 17 it is left alone.
			if (patient != null && idDoctor == patient.CureParam.idDoctorPlayer)
			{
				patient.CureParam.isBeingCured = false;
				patient.CureParam.idDoctorPlayer = -1;
			}
		}

		return 0;
	}

	/// <summary>
	/// Sets one special state on a player by OR-ing its bit into States and, for some states,
	/// notifies the player's FSM or other components. Unknown players are ignored.
	/// </summary>
	public static int On_GSCmd_PLAYER_ENTER_SPEC_STATE(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerEnterSpecState t = gsCmd as UEGSS2CPlayerEnterSpecState;

		UEPlayer player = UEGlobal.GetPlayer(t.playerId);
		if (player != null)
		{
			UENetDef.SPEC_STATE state = (UENetDef.SPEC_STATE)t.state;
			// State values not listed in the switch change nothing.
			switch (state)
			{
				case UENetDef.SPEC_STATE.DYING:
					{
						// The bit is set before the FSM is notified, so the FSM sees DYING already
						// present in States.
						player.States |= (ulong)EntityStates.DYING;
						if (player.IsHostPlayer())
						{
							UEHostPlayer hostPlayer = player as UEHostPlayer;
                            if (hostPlayer != null && hostPlayer.FSM != null)
							{
							    hostPlayer.FSM.OnDyingStateChanged();
                            }

                            // Only for the host, the instance time dialog, if open, counts this
                            // dying event.
                            DlgInstanceTime dlg = UEGlobal.GetUIMan().GetDialog<DlgInstanceTime>();
                            if (dlg != null)
                            {
                                dlg.DyingTimeInc();
                            }
						}
						else
						{
                            UEElsePlayer elsePlayer = player as UEElsePlayer;
                            if (elsePlayer != null && elsePlayer.FSM != null)
                            {
							    elsePlayer.FSM.OnDyingStateChanged();
                            }
						}
					}
					break;
				case UENetDef.SPEC_STATE.FLOATING:
					{
						player.States |= (ulong)EntityStates.FLOATING;
						if (player.IsHostPlayer())
						{
							UEHostPlayer hostPlayer = player as UEHostPlayer;
                            if (hostPlayer != null && hostPlayer.FSM != null)
                            {
							    hostPlayer.FSM.OnFloatingStateChanged();
                            }
						}
						else
						{
                            UEElsePlayer elsePlayer = player as UEElsePlayer;
                            if (elsePlayer != null && elsePlayer.FSM != null)
                            {
							    elsePlayer.FSM.OnFloatingStateChanged();
                            }
						}
					}
					break;
				case UENetDef.SPEC_STATE.LEAGUE_WAR:
					{
						player.States |= (ulong)EntityStates.LEAGUE_WAR;
					}
					break;
				case UENetDef.SPEC_STATE.DART:
					{
						player.States |= (ulong)EntityStates.DART_TRANSPORT;
						// The command's param is cast to uint and used as the entity to follow
						// while the transport state lasts.
						player.SetFollowing((uint)t.param);
					}
					break;
				case UENetDef.SPEC_STATE.COMBAT:
					{
						// Combat entry is handled only for other players that have an
						// out-of-fighting counter; the host player and players without a counter
						// are unaffected.
						if (player.IsElsePlayer() && player.CntOutOfFighting != null)
						{
							UEElsePlayer Elseplayer = player as UEElsePlayer;
							if (Elseplayer != null)
							{
							    // The counter is reset and paused so it cannot run out while the
							    // server reports combat.
							    player.CntOutOfFighting.Reset(false);
							    player.CntOutOfFighting.pause = true;
							    // Fighting is set and the FSM notified only on the transition from
							    // not fighting, so repeated combat commands do not notify again.
							    if (!Elseplayer.Fighting)
							    {
								    Elseplayer.Fighting = true;								
								    if (Elseplayer.FSM != null)
								    {
									    Elseplayer.FSM.OnFighingStateChanged();
								    }
							    }
                            }
						}
					}
					break;
				case UENetDef.SPEC_STATE.LEAGUE_WAR_SCORE:
                    {
                        player.States |= (ulong)EntityStates.LEAGUE_WAR_SCORE;
                    }
                    break;
			}
		}

		return 0;
	}

	/// <summary>
	/// Mirrors the enter handler by clearing the state's bit with AND NOT; clearing a bit that is
	/// not set leaves States unchanged.
	/// </summary>
	public static int On_GSCmd_PLAYER_LEAVE_SPEC_STATE(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerLeaveSpecState t = gsCmd as UEGSS2CPlayerLeaveSpecState;

		UEPlayer player = UEGlobal.GetPlayer(t.playerId);
		if (player != null)
		{
			UENetDef.SPEC_STATE state = (UENetDef.SPEC_STATE)t.state;
			switch (state)
			{
				case UENetDef.SPEC_STATE.DYING:
					{
						// Any ongoing cure is stopped before the DYING bit is cleared and the FSM
						// is notified last, so the FSM sees both the ended cure and the cleared
						// bit.
						player.StopBeingCured();
						player.States &= ~(ulong)EntityStates.DYING;
						if (player.IsHostPlayer())
						{
							UEHostPlayer hostPlayer = player as UEHostPlayer;
                            if (hostPlayer != null && hostPlayer.FSM != null)
                            {
							    hostPlayer.FSM.OnDyingStateChanged();
                            }
						}
						else
						{
                            UEElsePlayer elsePlayer = player as UEElsePlayer;
                            if (elsePlayer != null && elsePlayer.FSM != null)
                            {
							    elsePlayer.FSM.OnDyingStateChanged();
                            }
						}
					}
					break;
				case UENetDef.SPEC_STATE.FLOATING:
					{
						player.States &= ~(ulong)EntityStates.FLOATING;
						if (player.IsHostPlayer())
						{
							UEHostPlayer hostPlayer = player as UEHostPlayer;
                            if (hostPlayer != null && hostPlayer.FSM != null)
                            {
							    hostPlayer.FSM.OnFloatingStateChanged();
                            }
						}
						else
						{
                            UEElsePlayer elsePlayer = player as UEElsePlayer;
                            if (elsePlayer != null && elsePlayer.FSM != null)
                            {
							    elsePlayer.FSM.OnFloatingStateChanged();
                            }
						}
					}
					break;
				case UENetDef.SPEC_STATE.LEAGUE_WAR:
					{
						player.States &= ~(ulong)EntityStates.LEAGUE_WAR;
					}
					break;
				case UENetDef.SPEC_STATE.DART:
					{
						player.States &= ~(ulong)EntityStates.DART_TRANSPORT;
						// Following is cleared with 0 when the transport state ends.
						player.SetFollowing(0);
					}
					break;
				case UENetDef.SPEC_STATE.COMBAT:
					{
						// Leaving combat resets the counter and unpauses it; Fighting itself is
						// not cleared here, so the counter is left running from a fresh start.
						if (player.IsElsePlayer() && player.CntOutOfFighting != null)
						{
							player.CntOutOfFighting.Reset(false);
							player.CntOutOfFighting.pause = false;
						}
					}
                    break;
                case UENetDef.SPEC_STATE.LEAGUE_WAR_SCORE:
                    {
                        player.States &= ~(ulong)EntityStates.LEAGUE_WAR_SCORE;
                    }
                    break;
			}
		}

		return 0;
	}

	/// <summary>
	/// Starts a gather operation on a mine matter for the given player and, for the host, shows a
	/// gather progress bar. The matter must exist locally; nothing happens otherwise.
	/// </summary>
	public static int On_GSCmd_PLAYER_GATHER_OP_START(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerGatherOpStart t = gsCmd as UEGSS2CPlayerGatherOpStart;

		UEMatter mp = UEGlobal.GetMatter(t.mid);
		if (mp != null)
		{
			UEMatterMine mine = (UEMatterMine)mp;
			if (mine != null)
			{
				MINE_CONFIG conf = mine.MineConf;				

				UEPlayer player = UEGlobal.GetPlayer(t.pid);
				if (player != null)
				{
					player.StartGatherOperation(t.mid, 2000, conf.player_action);

					if (player.CID == UEGlobal.GetHostPlayerID())
					{
						// The progress label comes from the mine configuration's text id, looked
						// up through the data manager.
						string target_name = UEGlobal.GetDataMan().GetTextByID(conf.progress_text_id);
						UEProgressMan progerssMan = UEGlobal.GetProgerssMan();
						if (progerssMan != null)
						{
							// When the lookup yields null or an empty string, the bar is shown
							// without a label.
							if (string.IsNullOrEmpty(target_name))
							{
								progerssMan.Show(UEProgressMan.DlgProgressType.Gather, 0, t.use_time_in_sec);
							}
							else
							{
								progerssMan.Show(UEProgressMan.DlgProgressType.Gather, 0, t.use_time_in_sec, target_name);
							}
						}
					}
				}
			}
		}

		return 0;
	}

	/// <summary>
	/// Stops the player's gather and hides the host's gather bar; unlike the end handler this calls
	/// StopGatherOperation.
	/// </summary>
	public static int On_GSCmd_PLAYER_GATHER_OP_STOP(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerGatherOpStop t = gsCmd as UEGSS2CPlayerGatherOpStop;

		UEPlayer player = UEGlobal.GetPlayer(t.pid);
		if (player != null)
		{
			player.StopGatherOperation();

			if (player.CID == UEGlobal.GetHostPlayerID())
			{
				UEProgressMan progerssMan = UEGlobal.GetProgerssMan();
				if (progerssMan != null)
				{
					progerssMan.Hide(UEProgressMan.DlgProgressType.Gather);
				}
			}
		}

		return 0;
	}

	/// <summary>
	/// Ends the player's gather through EndGatherOperation and hides the host's gather bar the same
	/// way the stop handler does.
	/// </summary>
	public static int On_GSCmd_PLAYER_GATHER_END(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerGatherEnd t = gsCmd as UEGSS2CPlayerGatherEnd;
		
		UEPlayer player = UEGlobal.GetPlayer(t.pid);
		if (player != null)
		{
			player.EndGatherOperation();

			if (player.CID == UEGlobal.GetHostPlayerID())
			{
				UEProgressMan progerssMan = UEGlobal.GetProgerssMan();
				if (progerssMan != null)
				{
					progerssMan.Hide(UEProgressMan.DlgProgressType.Gather);
				}
			}
		}

		return 0;
	}

	/// <summary>
	/// Applies the new skin id to the player; when that player is the host, the host onlooker demo
	/// player, if present, is given the same skin.
	/// </summary>
	public static int On_GSCmd_PLAYER_SWITCH_SKIN_RE(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerSwitchSkinRe t = gsCmd as UEGSS2CPlayerSwitchSkinRe;

		UEPlayer player = UEGlobal.GetPlayer(t.player_id);
        if (player != null)
        {
            player.SetNewSkin(t.skin_id);

            // After the host player's skin changes, the host onlooker demo player gets the same skin
            // id, read back through player.SkinID.
            UEDemoPlayer demoPlayer = UEGlobal.GetDemoPlayerMan() != null ? UEGlobal.GetDemoPlayerMan().GetDemoPlayer((int)UEDemoPlayerDef.DEMOPLAYER_ID.HOST_ONLOOKER) : null;
            if (demoPlayer != null && player.IsHostPlayer())
            {
                demoPlayer.SetNewSkin(player.SkinID);
            }
        }
        

		return 0;
	}

	/// <summary>
	/// The host starts its own path move from the path and segment, while another player, found
	/// through SeekOutElsePlayer, only has its next segment set; both get the PATH_MOVE bit.
	/// </summary>
	public static int On_GSCmd_PLAYER_PATHMOVE_START(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerPathmoveStart t = gsCmd as UEGSS2CPlayerPathmoveStart;

		if (t.pid == UEGlobal.GetHostPlayerID())
		{
			UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
			if (hostPlayer != null)
			{
				hostPlayer.StartPathMove(t.path_tid, t.path_segment);
				hostPlayer.States |= (ulong)EntityStates.PATH_MOVE;
			}
		}
		else
		{
			UEElsePlayer elsePlayer = UEGlobal.SeekOutElsePlayer(t.pid);
			if (elsePlayer != null)
			{
				elsePlayer.SetPathMoveNextSeg(t.path_tid, t.path_segment);
				elsePlayer.States |= (ulong)EntityStates.PATH_MOVE;
			}
		}

		return 0;
	}

	/// <summary>
	/// Ends a path segment. For the host the current path-move state is force-ended if the FSM is
	/// in it, and the bit is cleared only when the FSM exists.
	/// </summary>
	public static int On_GSCmd_PLAYER_PATHMOVE_SEGMENT_END(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerPathmoveSegmentEnd t = gsCmd as UEGSS2CPlayerPathmoveSegmentEnd;

		if (t.pid == UEGlobal.GetHostPlayerID())
		{
			UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
			UEHostFSM fsm = hostPlayer != null ? hostPlayer.FSM : null;
			if (fsm != null)
			{
				UEHostStatePathMove pathMove = fsm.GetCurStateAs_PathMove();
				if (pathMove != null)
				{
					pathMove.ForceEndPathMove();
				}

				hostPlayer.States &= ~(ulong)EntityStates.PATH_MOVE;
			}
		}
		else
		{
			UEElsePlayer elsePlayer = UEGlobal.SeekOutElsePlayer(t.pid);
			if (elsePlayer != null)
			{
				// The other player is pointed at the following segment, so a finished segment 3
				// becomes 4, and the PATH_MOVE bit is cleared.
				elsePlayer.SetPathMoveNextSeg(t.path_tid, t.path_segment + 1);
				elsePlayer.States &= ~(ulong)EntityStates.PATH_MOVE;
			}
		}

		return 0;
	}

	/// <summary>
	/// Only the host's path move is corrected, using the path, segment and time value from the
	/// server; other players' corrections are ignored.
	/// </summary>
	public static int On_GSCmd_PLAYER_PATHMOVE_CORRECT(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerPathmoveCorrect t = gsCmd as UEGSS2CPlayerPathmoveCorrect;

		if (t.pid == UEGlobal.GetHostPlayerID())
		{
			UEGlobal.GetHostPlayer().CorrectPathMove(t.path_tid, t.path_segment, t.time_acc);
		}

		return 0;
	}

	/// <summary>
	/// Renames only a player found through GetElsePlayer. The name is updated on the object, in the
	/// player info cache if present, and on the head label if present.
	/// </summary>
	public static int On_GSCmd_PLAYER_RENAME(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerRename t = gsCmd as UEGSS2CPlayerRename;

		UEElsePlayer elsePlayer = UEGlobal.GetElsePlayer(t.playerID);
		if (elsePlayer != null)
		{
			elsePlayer.Name = t.newName;
			// Each rename received increases RenameTime by one.
			elsePlayer.RenameTime++;

            if (UEGlobal.GetPlayerInfoCache() != null)
            {
                UEGlobal.GetPlayerInfoCache().CachePlayerName(t.playerID, t.newName);
            }

			if (elsePlayer.HeadDlgMan != null)
			{
				elsePlayer.HeadDlgMan.SetText(UEHeadDlgMan.HeadDlgType.Name, t.newName);
			}

            SDKMan.GetInstance().LineSequentialEvent("NICKNAME_E", "INFLOW_SEQUENTIAL");
		}

		return 0;
	}

	/// <summary>
	/// Stores the server's achievement point total on the player and, for the host, shows a tip
	/// with the gain.
	/// </summary>
	public static int On_GSCmd_PLAYER_ACHIEVEMENTPOINT(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerAchievementPoint t = gsCmd as UEGSS2CPlayerAchievementPoint;

        int increase = 0;
		UEPlayer player = UEGlobal.GetPlayer(t.playerID);
        if (player != null)
        {
            // The gain is the difference from the stored value; for example, 120 stored and 150
            // received gives 30.
            increase = t.achievementPoint - player.Achievement;
            
            // No tip is shown on the first sync, which only sets the stored value, nor for a zero
            // or negative difference.
            if (player.IsHostPlayer() && increase > 0 && !player.isFirstAchievementSyn)
            {
                DlgTipMan tipMan = UEGlobal.GetUIMan().OpenDialog<DlgTipMan>(false);
                if (tipMan != null)
                {
                    tipMan.ShowAchievePointTip(increase);
                }
            }

            player.Achievement = t.achievementPoint;
            // The first-sync flag is cleared after every update, so any later positive change
            // shows a tip.
            player.isFirstAchievementSyn = false;
        }

		// The adventure dialog refreshes its points even when the player was not found locally.
		DlgAdventureMain Achievement = UEGlobal.GetUIMan().GetDialog<DlgAdventureMain>();
		if (Achievement != null)
		{
			Achievement.RefreshAchievementPoint();
		}
		return 0;
	}

	/// <summary>
	/// Records the host's fight power components in the fight power manager and recomputes the
	/// host's total, showing a tween when the total changes.
	/// </summary>
	public static int On_GSCmd_SELF_POWER(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerFightValue t = gsCmd as UEGSS2CPlayerFightValue;

		UEFightPowerMan refresher = UEGlobal.GetFightPowerMan();

		if (refresher != null)
		{
			// Six components are stored by type; the SKILL slot receives skill_power_for_helper,
			// while the total below adds skill_power.
			refresher.mFightPower[UEFightPowerMan.FPType.EQUIP] = t.equip_power;
			refresher.mFightPower[UEFightPowerMan.FPType.SERVANT] = t.servant_power;
			refresher.mFightPower[UEFightPowerMan.FPType.GEM] = t.gem_power;
            refresher.mFightPower[UEFightPowerMan.FPType.SKILL] = t.skill_power_for_helper;
			refresher.mFightPower[UEFightPowerMan.FPType.WING] = t.wing_power;
            refresher.mFightPower[UEFightPowerMan.FPType.MOUNT] = t.mount_power;

            // Called after all six components are written, so the difference list is built from
            // the updated values.
            refresher.setFPDifferList();
		}

		UEPlayer player = UEGlobal.GetHostPlayer();
        if (player != null && refresher != null)
        {
            // The total adds eight fields, including self and horcrux power that are not stored in
            // the table above; for example, 100 + 200 + 50 + 30 + 40 + 10 + 20 + 0 gives 450.
            int newFightPower = t.self_power + t.equip_power + t.servant_power + t.gem_power + t.skill_power + t.mount_power + t.wing_power + t.horcrux_power;
            // A stored power of 0 counts as no previous value, so the first total is stored
            // without a tween, as is an unchanged total.
            if (player.FightPower != 0 && player.FightPower != newFightPower)
            {
                UEHomeLandMan home = UEGlobal.GetHomelandMan();
                // Tweens are suppressed while inside the home instance and when no home or tip
                // manager exists.
                if (home != null && !home.IsInHomeInstance() && UEGlobal.GetTipTweenMan() != null)
                {
                    if (player.FightPower > newFightPower)
                    {
                        UEClientSpecialConf special = UEGlobal.GetClientSpecialConf();
                        if (special != null)
                        {
                            int iLevel = UEGlobal.GetHostPlayerLevel();
                            int iUnlockLevel = special.FightPowerDecShowLvLimit;
                            // A drop is shown only when the limit is positive and the host level
                            // has reached it; with a limit of 30, a drop at level 20 is silent. A
                            // rise is always shown.
                            if (iLevel >= iUnlockLevel && iUnlockLevel > 0)
                            {
                                UEGlobal.GetTipTweenMan().AddTween(UETipTweenMan.TipTweenType.FightPoint, player.FightPower, newFightPower);
                            }
                        }
                    }
                    else
                    {
                        UEGlobal.GetTipTweenMan().AddTween(UETipTweenMan.TipTweenType.FightPoint, player.FightPower, newFightPower);
                    }
                }
            }

            // The total is stored only when the fight power manager exists; without it the host's
            // FightPower is not updated.
            player.FightPower = newFightPower;
        }
        

		return 0;
	}

	public static int On_GSCmd_BROAD_FIGHT_VALUE(UEGSCmd gsCmd)
	{
        return 0;
	}

	/// <summary>
	/// Sets or clears the INVADER bit from the command's boolean; unknown players are ignored.
	/// </summary>
	public static int On_GSCmd_PLAYER_INVADER_STATE(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerInvaderState t = gsCmd as UEGSS2CPlayerInvaderState;
		UEPlayer player = UEGlobal.GetPlayer(t.who);
		if (player != null)
		{
			if (t.bState)
			{
				player.States |= (ulong)EntityStates.INVADER;
			}
			else
			{
				player.States &= ~(ulong)EntityStates.INVADER;
			}
		}

		return 0;
	}

	/// <summary>
	/// Records the host's new maximum active effect level, then redraws the flash dialog if open
	/// and shows a notification.
	/// </summary>
	public static int On_GSCmd_PLAYER_UNLOCK_EFFECT_LV(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerUnlockEffectLVLRe t = gsCmd as UEGSS2CPlayerUnlockEffectLVLRe;

		UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
		if (hostPlayer != null)
		{
			hostPlayer.SetMaxActiveEffectLv(t.maxActiveEffectLV);
		}

		DlgFlash ui = UEGlobal.GetUIMan().GetDialog<DlgFlash>();
		if (ui != null)
		{
			// Every cell of the scroll view is redrawn before RefreshUI, so each reflects the new
			// maximum level.
			for (int i = 0; i < ui._scrollView.GetCellCount(); i++)
			{
				DlgGridCell temp = ui._scrollView.GetCell(i);
				ui.UpdateScrollViewCell(temp, i);
			}
			ui.RefreshUI();
		}
		// The notification is shown even when the host player or dialog is absent.
		UEGlobal.ShowNotify(UEGlobal.GetString("SKIN_EQUIP_GET"), DlgTipMan.MessageType.SPECIAL, false);

		return 0;
	}

	/// <summary>
	/// Sets the effect level the server reports as current for any known player.
	/// </summary>
	public static int On_GSCmd_PLAYER_SWITCH_EFFECT_LV(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerSwitchEffectLVLRe t = gsCmd as UEGSS2CPlayerSwitchEffectLVLRe;

		UEPlayer player = UEGlobal.GetPlayer(t.playerID);
		if (player != null)
		{
			player.SetServerEffectLv(t.curEffectLV);
		}

		return 0;
	}

	/// <summary>
	/// Stores the PK level on the player if known.
	/// </summary>
	public static int On_GSCmd_PK_Level_Notify(UEGSCmd gsCmd)
	{
		UEGSS2CPK_LEVEL_NOTIFY t = gsCmd as UEGSS2CPK_LEVEL_NOTIFY;

		UEPlayer player = UEGlobal.GetPlayer(t.roleId);
        if (player != null)
        {
            player.PKLevel = t.pkLevel;
        }
        

		return 0;
	}

	/// <summary>
	/// Stores the PK value and, for the host, refreshes the info dialog's PK display if open.
	/// </summary>
	public static int On_GSCmd_PK_Value_Notify(UEGSCmd gsCmd)
	{
		UEGSS2CPK_VALUE_NOTIFY t = gsCmd as UEGSS2CPK_VALUE_NOTIFY;

		UEPlayer player = UEGlobal.GetPlayer(t.roleId);
		if (player != null)
		{
			player.PKValue = t.pkValue;
			if (player.IsHostPlayer())
			{
				DlgHostInfo hostInfo = UEGlobal.GetUIMan().GetDialog<DlgHostInfo>();
				if (hostInfo != null)
				{
					hostInfo.RefreshPkValue();
				}
			}
		}

		return 0;
	}
    
	/// <summary>
	/// Updates a player's league. Without a league manager the command is dropped entirely,
	/// including the cache update.
	/// </summary>
	private static int On_GSCmd_League_info_Notify(UEGSCmd gsCmd)
	{
		UEGSS2CLeagueInfoNotify t = gsCmd as UEGSS2CLeagueInfoNotify;

        if (UEGlobal.GetLeagueMan() == null)
        {
            return 0;
        }

		UEPlayer player = UEGlobal.GetPlayer(t.pid);
		if (player != null)
		{
            // The cached player info gets the new league id even when it is 0 or the league is
            // unknown.
            if (UEGlobal.GetPlayerInfoCache() != null)
            {
                UEPlayerInfo playerInfo = UEGlobal.GetPlayerInfoCache().GetPlayerInfo(t.pid);
                if (playerInfo != null)
                {
                    playerInfo.leagueID = t.league_id;
                }
            }

            // A non-zero id is applied only if the league exists locally; when it does not, the
            // player's league and rank are left unchanged. If the league's brief is not ready, it
            // is requested from the server.
            if (t.league_id != 0)
			{
				UELeague League = UEGlobal.GetLeagueMan().GetLeague(t.league_id);
				if (League != null)
				{
					player.SetLeague(League);
					player.LeagueCaste = (LEAGUE_CASTES)t.league_rank;
					if (!League.IsBriefReady())
					{
						UEGlobal.GetLeagueMan().RequestElsePlayerLeague(t.league_id);
					}
				}
			}
			else
			{
				player.SetLeague(null);
			}

            // For the host, the league war task eligibility is rechecked after the league change.
            if (player.IsHostPlayer())
            {
                UEPlayerUtil.CheckCanReceiveLeagueWarTask();
            }
		}

		return 0;
	}

    /// <summary>
    /// Stores extended properties for observing another player; the observe dialog opens once the
    /// observe manager reports all parts received.
    /// </summary>
    private static int On_GSCmd_Player_Prop(UEGSCmd gsCmd)
    {
        UEGSS2CPlayerExtProp t = gsCmd as UEGSS2CPlayerExtProp;
        UEObserveMan.Get().setExtPropInfo(t);
        if (UEObserveMan.Get().is_getAllInfo())
        {
            DlgObserveMain dlg = UEGlobal.GetUIMan().OpenDialog<DlgObserveMain>(false);
        }
        return 0;
    }

    /// <summary>
    /// The same completeness check runs here, so whichever of the two observe commands arrives last
    /// opens the dialog.
    /// </summary>
    private static int On_GSCmd_Player_ObserveInfo(UEGSCmd gsCmd)
    {
        UEGSS2CPlayerInfoForObserve t = gsCmd as UEGSS2CPlayerInfoForObserve;
        UEObserveMan.Get().setDemoPlayerInfo(t);
        if (UEObserveMan.Get().is_getAllInfo())
        {
            DlgObserveMain dlg = UEGlobal.GetUIMan().OpenDialog<DlgObserveMain>(false);
        }
        return 0;
    }
	/// <summary>
	/// Replaces the title list in the title manager and redraws the title dialog if open; the add
	/// and delete handlers follow the same pattern.
	/// </summary>
	private static int On_GSCmd_PLAYER_TITLE_LIST(UEGSCmd gsCmd)
	{
		UEGSS2CTitleList t = gsCmd as UEGSS2CTitleList;
        UETitleMan.Get().getList(t);
        DlgAdventureName a = UEGlobal.GetUIMan().GetDialog<DlgAdventureName>();
        if (a != null)
        {
            a.UpdateView();
        }
		return 0;
	}

	private static int On_GSCmd_PLAYER_ADD_TITLE(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerAddTitle t = gsCmd as UEGSS2CPlayerAddTitle;
		UETitleMan.Get().AddTitle(t);
		DlgAdventureName a = UEGlobal.GetUIMan().GetDialog<DlgAdventureName>();
		if (a != null)
		{
			a.UpdateView();
		}
		return 0;
	}

	private static int On_GSCmd_PLAYER_DEL_TITLE(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerDelTitle t = gsCmd as UEGSS2CPlayerDelTitle;
		UETitleMan.Get().DeleteTitle(t);
		DlgAdventureName a = UEGlobal.GetUIMan().GetDialog<DlgAdventureName>();
		if (a != null)
		{
			a.UpdateView();
		}
		return 0;
	}

	/// <summary>
	/// Sets the displayed title info on any known player; only for the host is the current title
	/// also stored in the title manager and the dialog redrawn.
	/// </summary>
	private static int On_GSCmd_PLAYER_CHANGE_TITLE(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerChangeTitle t = gsCmd as UEGSS2CPlayerChangeTitle;
		UEPlayer user = UEGlobal.GetPlayer(t.who);
		if(user != null)
		{
			UETitleInfo targetTitle = UETitleMan.Get().getTitleInfo(t.title);
			user.mTitleInfo = targetTitle;
			if(t.who == UEGlobal.GetHostPlayerID())
			{
				UETitleMan.Get().setCurTitle(t.title);
                DlgAdventureName a = UEGlobal.GetUIMan().GetDialog<DlgAdventureName>();
                if (a != null)
                {
                    a.UpdateView();
                }
			}
		}
		return 0;
	}

	/// <summary>
	/// Starts a wedding parade through the car manager if it exists.
	/// </summary>
	private static int On_GSCmd_Player_Cruise_Start(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerCruiseStart t = gsCmd as UEGSS2CPlayerCruiseStart;
		UEWeddingCarMan carMan = UEGlobal.GetWeddingCarMan();
		if (carMan != null)
		{
			carMan.Parade(t.BrideId, t.GroomId, t.StartTime, t.WeddingIndex);
		}
		return 0;
	}

	/// <summary>
	/// A position update calls the same Parade method with the same fields as a start, so the
	/// parade state is driven by the start time each command carries.
	/// </summary>
	private static int On_GSCmd_Player_Cruise_Pos(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerCruisePos t = gsCmd as UEGSS2CPlayerCruisePos;
		UEWeddingCarMan carMan = UEGlobal.GetWeddingCarMan();
		if (carMan != null)
		{
			carMan.Parade(t.BrideId, t.GroomId, t.StartTime, t.WeddingIndex);
		}
		return 0;
	}

	/// <summary>
	/// Ends the parade for the given pair if the car manager exists.
	/// </summary>
	private static int On_GSCmd_Player_Cruise_End(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerCruiseEnd t = gsCmd as UEGSS2CPlayerCruiseEnd;
		UEWeddingCarMan carMan = UEGlobal.GetWeddingCarMan();
		if (carMan != null)
		{
			carMan.EndParade(t.BrideId, t.GroomId);
		}
		return 0;
	}

	/// <summary>
	/// Passes random store data to the exchange manager when it exists; otherwise the data is
	/// dropped.
	/// </summary>
	private static int On_GSCmd_RANDOM_STORE_DATA(UEGSCmd gsCmd)
	{
		UEGSS2CRandomStoreData t = gsCmd as UEGSS2CRandomStoreData;
        if (UEGlobal.GetExchangeRandomMan() != null)
        {
            UEGlobal.GetExchangeRandomMan().On_GSCmd_RANDOM_STORE_DATA(t);
        }
		return 0;
	}

	/// <summary>
	/// Logs the command, then applies the same marriage state to both players; each side is updated
	/// independently, so one missing player does not block the other.
	/// </summary>
	private static int On_GSCmd_BROAD_BECOME_COUPLE(UEGSCmd gsCmd)
	{
		UEGSS2CBROADBECOMECOUPLE p = gsCmd as UEGSS2CBROADBECOMECOUPLE;
		BelraVex.UELogMan.LogError("On_GSCmd_BROAD_BECOME_COUPLE husband=" + p.husband + " wife=" + p.wife + " state=" + p.status + "", BelraVex.LoggerFile.LF_DEFAULT);
		UEPlayer husband = UEGlobal.GetPlayer(p.husband);
		UEPlayer wife = UEGlobal.GetPlayer(p.wife);
		if (husband != null)
		{
			husband.MarriageState = (UEPlayerDef.MARRIAGE_STATE)p.status;
			// DIVORCE clears the spouse id to 0; any other state stores the partner's id.
			if (husband.MarriageState == UEPlayerDef.MARRIAGE_STATE.DIVORCE)
			{
				husband.SpouseId = 0;
			}
			else
			{
				husband.SpouseId = p.wife;
			}
		}
		if (wife != null)
		{
			wife.MarriageState = (UEPlayerDef.MARRIAGE_STATE)p.status;
			if (wife.MarriageState == UEPlayerDef.MARRIAGE_STATE.DIVORCE)
			{
				wife.SpouseId = 0;
			}
			else
			{
				wife.SpouseId = p.husband;
			}
		}
		return 0;
	}
	/// <summary>
	/// The faction value is cast to uint and stored as the player's camp mask.
	/// </summary>
	private static int On_GSCmd_PLAYER_INFO_CHANGE(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerInfoChange p = gsCmd as UEGSS2CPlayerInfoChange;
		UEPlayer player = UEGlobal.GetPlayer(p.roleId);
		if (player != null)
		{
			player.CampMask = (uint)p.faction;
		}
		return 0;
	}

	/// <summary>
	/// Maps camp index 0 to camp A and 1 to camp B; any other index means no camp. The host's camp
	/// is set before the dialogs are swapped.
	/// </summary>
	private static int On_GSCmd_CAMP_WAR_SELF_INFO(UEGSCmd gsCmd)
	{
		UEGSS2CCampWarSelfInfo p = gsCmd as UEGSS2CCampWarSelfInfo;

		UECampBattleMan.CAMP_ENUM camp = UECampBattleMan.CAMP_ENUM.NONE_CAMP;
		if (p.camp_index == 0) camp = UECampBattleMan.CAMP_ENUM.CAMP_A;
		if (p.camp_index == 1) camp = UECampBattleMan.CAMP_ENUM.CAMP_B;
		
        UECampBattleMan.SetHostCamp(UEGlobal.GetHostPlayer(), camp);

		// With no camp, an open camp dialog is replaced by the join dialog; with a camp, an open
		// join dialog is replaced by the camp dialog. If neither is open, no dialog is opened.
		if (camp == UECampBattleMan.CAMP_ENUM.NONE_CAMP)
		{
			var dialog = UEGlobal.GetUIMan().GetDialog<DlgTheCamp>();
			if (dialog != null)
			{
				UEGlobal.GetUIMan().CloseDialog<DlgTheCamp>();
				UEGlobal.GetUIMan().OpenDialog<DlgJoinTheCamp>(false);
			}
		}
		else
		{
			var dialog = UEGlobal.GetUIMan().GetDialog<DlgJoinTheCamp>();
			if (dialog != null)
			{
				UEGlobal.GetUIMan().CloseDialog<DlgJoinTheCamp>();
				UEGlobal.GetUIMan().OpenDialog<DlgTheCamp>(false);
			}
		}

		return 0;
	}
	/// <summary>
	/// Binds each handler to its Cmd id; private handlers are reachable only through these
	/// registrations. A null handler registers nothing.
	/// </summary>
	public static void RegistGSCmdPlayer(UEGSCmdHandler handler)
	{
		if (handler == null)
		{
			return;
		}

		handler.RegisterCmdHandler((int)Cmd.eCmdPlayerDied, UEGSCmdPlayer.On_GSCmd_PLAYER_DIED);
		handler.RegisterCmdHandler((int)Cmd.eCmdPlayerRevive, UEGSCmdPlayer.On_GSCmd_PLAYER_REVIVE);
		handler.RegisterCmdHandler((int)Cmd.eCmdPlayerLevelUp, UEGSCmdPlayer.On_GSCmd_LEVEL_UP);
		handler.RegisterCmdHandler((int)Cmd.eCmdPlayerCureStart, UEGSCmdPlayer.On_GSCmd_PLAYER_CURE_START);
		handler.RegisterCmdHandler((int)Cmd.eCmdPlayerCureStop, UEGSCmdPlayer.On_GSCmd_PLAYER_CURE_STOP);
		handler.RegisterCmdHandler((int)Cmd.eCmdPlayerEnterSpecState, UEGSCmdPlayer.On_GSCmd_PLAYER_ENTER_SPEC_STATE);
		handler.RegisterCmdHandler((int)Cmd.eCmdPlayerLeaveSpecState, UEGSCmdPlayer.On_GSCmd_PLAYER_LEAVE_SPEC_STATE);
		handler.RegisterCmdHandler((int)Cmd.eCmdPlayerGatherOpStart, UEGSCmdPlayer.On_GSCmd_PLAYER_GATHER_OP_START);
		handler.RegisterCmdHandler((int)Cmd.eCmdPlayerGatherOpStop, UEGSCmdPlayer.On_GSCmd_PLAYER_GATHER_OP_STOP);
		handler.RegisterCmdHandler((int)Cmd.eCmdPlayerGatherEnd, UEGSCmdPlayer.On_GSCmd_PLAYER_GATHER_END);

		handler.RegisterCmdHandler((int)Cmd.eCmdPlayerSwitchSkinRe, UEGSCmdPlayer.On_GSCmd_PLAYER_SWITCH_SKIN_RE);

		handler.RegisterCmdHandler((int)Cmd.eCmdPlayerPathmoveStart, UEGSCmdPlayer.On_GSCmd_PLAYER_PATHMOVE_START);
		handler.RegisterCmdHandler((int)Cmd.eCmdPlayerPathmoveSegmentEnd, UEGSCmdPlayer.On_GSCmd_PLAYER_PATHMOVE_SEGMENT_END);
		handler.RegisterCmdHandler((int)Cmd.eCmdPlayerPathmoveCorrect, UEGSCmdPlayer.On_GSCmd_PLAYER_PATHMOVE_CORRECT);

		handler.RegisterCmdHandler((int)Cmd.eCmdPlayerRename, UEGSCmdPlayer.On_GSCmd_PLAYER_RENAME);
		handler.RegisterCmdHandler((int)Cmd.eCmdPlayerAchievementPointSyn, UEGSCmdPlayer.On_GSCmd_PLAYER_ACHIEVEMENTPOINT);

		handler.RegisterCmdHandler((int)Cmd.eCmdSelfPower, UEGSCmdPlayer.On_GSCmd_SELF_POWER);
		handler.RegisterCmdHandler((int)Cmd.eCmdBroadFightValue, UEGSCmdPlayer.On_GSCmd_BROAD_FIGHT_VALUE);

		handler.RegisterCmdHandler((int)Cmd.eCmdPlayerInvaderState, UEGSCmdPlayer.On_GSCmd_PLAYER_INVADER_STATE);

		handler.RegisterCmdHandler((int)Cmd.eCmdPlayerEffectUnlockResult, UEGSCmdPlayer.On_GSCmd_PLAYER_UNLOCK_EFFECT_LV);
		handler.RegisterCmdHandler((int)Cmd.eCmdPlayerSwitchEffectLVLRe, UEGSCmdPlayer.On_GSCmd_PLAYER_SWITCH_EFFECT_LV);

        handler.RegisterCmdHandler((int)Cmd.eCmdPKLevelNotify, UEGSCmdPlayer.On_GSCmd_PK_Level_Notify);
        handler.RegisterCmdHandler((int)Cmd.eCmdPKValueNotify, UEGSCmdPlayer.On_GSCmd_PK_Value_Notify);

        handler.RegisterCmdHandler((int)Cmd.eCmdLeagueInfoNotify, UEGSCmdPlayer.On_GSCmd_League_info_Notify);
        handler.RegisterCmdHandler((int)Cmd.eCmdPlayerExtProp, UEGSCmdPlayer.On_GSCmd_Player_Prop);
        handler.RegisterCmdHandler((int)Cmd.eCmdPlayerInfoForObserve, UEGSCmdPlayer.On_GSCmd_Player_ObserveInfo);


		// title
		handler.RegisterCmdHandler((int)Cmd.eCmdPlayerTitleList, UEGSCmdPlayer.On_GSCmd_PLAYER_TITLE_LIST);
		handler.RegisterCmdHandler((int)Cmd.eCmdPlayerAddTitle, UEGSCmdPlayer.On_GSCmd_PLAYER_ADD_TITLE);
		handler.RegisterCmdHandler((int)Cmd.eCmdPlayerDelTitle, UEGSCmdPlayer.On_GSCmd_PLAYER_DEL_TITLE);
		handler.RegisterCmdHandler((int)Cmd.eCmdPlayerChangeTitle, UEGSCmdPlayer.On_GSCmd_PLAYER_CHANGE_TITLE);

		handler.RegisterCmdHandler((int)Cmd.eCmdPlayerCruiseStart, UEGSCmdPlayer.On_GSCmd_Player_Cruise_Start);
		handler.RegisterCmdHandler((int)Cmd.eCmdPlayerCruisePos, UEGSCmdPlayer.On_GSCmd_Player_Cruise_Pos);
		handler.RegisterCmdHandler((int)Cmd.eCmdPlayerCruiseEnd, UEGSCmdPlayer.On_GSCmd_Player_Cruise_End);

		handler.RegisterCmdHandler((int)Cmd.eCmdPlayerRandomStoreData, On_GSCmd_RANDOM_STORE_DATA);

		handler.RegisterCmdHandler((int)Cmd.eCmdBroadBecomeCouple, On_GSCmd_BROAD_BECOME_COUPLE);
		handler.RegisterCmdHandler((int)Cmd.eCmdPlayerInfoChanged, On_GSCmd_PLAYER_INFO_CHANGE);
		handler.RegisterCmdHandler((int)Cmd.eCmdCampWarSelfInfo, On_GSCmd_CAMP_WAR_SELF_INFO);
    }
}
