/*
 * Handles server messages about other players, NPCs, the host player's stats, money, experience
 * and the server stage. Each handler casts the generic command to its concrete message type and
 * updates the matching client-side object or dialog. RegistGSCmdInfo binds every handler to its
 * opcode on a UEGSCmdHandler, so it has to run before these messages can be dispatched. The
 * handlers for other players share one flow: skip the host's own id, register the player through
 * the player manager, and copy the faction into CampMask. They then ask the server for base info
 * and equipment only when those are not yet ready. Host updates are skipped when the global host
 * player is absent; every handler returns 0 except the experience handler, which can return
 * GSCmdOper.OPER_CANCEL_NEEDLESS.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using GNET.Common;
using BelraVex;
using GNET;

public class UEGSCmdInfo
{
    public static int On_GSCmd_PLAYER_INFO(UEGSCmd gsCmd)
    {
		// The registration binds this handler only to GSCMD_PLAYER_INFO, so the command arriving
		// here is expected to be a UEGSS2CPlayerInfo.
		UEGSS2CPlayerInfo cmd = gsCmd as UEGSS2CPlayerInfo;
		UEPlayerMan playerMan = UEGlobal.GetPlayerMan();
		if (playerMan == null) return 0; 
		// Entries for the host's own id are ignored here; host data is applied by the self-info
		// handlers.
		if (cmd.info.cid != UEGlobal.GetHostPlayerID()) {
			// Passes false to ElsePlayerEnter, as the list and slice handlers do; only the
			// enter-world handler passes true.
			UEElsePlayer elsePlayer = playerMan.ElsePlayerEnter (cmd.info, false);
			if (elsePlayer != null) {
                elsePlayer.CampMask = cmd.info.faction;
				// Sends one request per player, each holding a single id; the list handler instead
				// batches ids into one request.
				if (!elsePlayer.BaseInfoReady) {
                    LongVector vec = new LongVector();
					vec.Add (elsePlayer.CID);
					UEC2SDlv.GetPlayerBaseInfo (vec);
				}
				if (!elsePlayer.EquipInfoReady) {
                    UEC2SCmd.CmdGetElsePlayerEquip(new List<long>{ elsePlayer.CID });
				}
                // A show_title of 0 means there is no title to show; the stored title info is
                // written only for positive ids, so a 0 leaves any earlier value in place.
                if(cmd.info.infoState.show_title > 0)
                {
                    elsePlayer.mTitleInfo = UETitleMan.Get().getTitleInfo(cmd.info.infoState.show_title);
                }
			}
		}
        return 0;
    }

    public static int On_GSCmd_PLAYER_INFO_LIST(UEGSCmd gsCmd)
    {
		UEGSS2CPlayerInfoList cmd = gsCmd as UEGSS2CPlayerInfoList;
		// An empty list returns before the player manager is looked up.
		if (cmd.count == 0) return 0;
		UEPlayerMan playerMan = UEGlobal.GetPlayerMan();
		if (playerMan == null) return 0; 
                
        // Ids are collected so the whole list costs at most one base-info request and one
        // equipment request, e.g. three players who are not ready give one request carrying three
        // ids instead of three requests.
        List<long> equipIDList = new List<long>();
        List<long> baseIDList = new List<long>();

		for (int i=0; i<cmd.count; i++) {
           
            if (UEGlobal.GetHostPlayerID() == cmd.infoList[i].cid){
                continue;
            }

			UEElsePlayer elsePlayer = playerMan.ElsePlayerEnter (cmd.infoList [i], false);
			if (elsePlayer != null) {
                elsePlayer.CampMask = cmd.infoList[i].faction;
				if (!elsePlayer.BaseInfoReady) {
                    baseIDList.Add(cmd.infoList[i].cid);
				}
				if (!elsePlayer.EquipInfoReady) {
                    equipIDList.Add(cmd.infoList[i].cid);
				}
                if (cmd.infoList[i].infoState.show_title > 0)
                {
                    elsePlayer.mTitleInfo = UETitleMan.Get().getTitleInfo(cmd.infoList[i].infoState.show_title);
                }
                // bindType 1 and 2 call StartHug with the two ids in opposite order: 1 puts this
                // player's id first and the buddy second, 2 puts the buddy first. Any other value,
                // including 0, starts nothing, and only this list handler reads bindType.
                if (cmd.infoList[i].infoState.bindType == 1)
                {
                    elsePlayer.StartHug(elsePlayer.CID, cmd.infoList[i].infoState.idBuddy);
                }
                if (cmd.infoList[i].infoState.bindType == 2)
                {
                    elsePlayer.StartHug(cmd.infoList[i].infoState.idBuddy,elsePlayer.CID);
                }
			}
		}
		// Each request goes out only when at least one player in the list needed it.
		if (baseIDList.Count > 0) {
			LongVector vec = new LongVector();
			vec.AddRange(baseIDList);
			UEC2SDlv.GetPlayerBaseInfo (vec);
		}
		if (equipIDList.Count > 0) {
			UEC2SCmd.CmdGetElsePlayerEquip (equipIDList);
		}
        return 0;
    }

    public static int On_GSCmd_SERVER_STAGE_CHANGE(UEGSCmd gsCmd)
    {
        UEGSS2CServerStageChange cmd = gsCmd as UEGSS2CServerStageChange;
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null)
        {
            // The chat line, tip tween and red point appear only when the stage really changes and
            // online_change is positive; a change with online_change 0 is stored silently.
            if (host.ServerStage != cmd.new_server_stage)
            {
                host.ServerStage = cmd.new_server_stage;
                if (cmd.online_change > 0)
                {
                    UEGlobal.AddChatMessage(UEGlobal.GetString("SERVER_LEVEL_UPDATE"), UENetDef.ChatChannel.WORLD, -1L, null, 0, 0, null, -1L);
                    UEGlobal.GetTipTweenMan().AddTween(UETipTweenMan.TipTweenType.ServerLevelChange);
                    UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.ServerLevel, true);
                }
            }
            //服务器经验倍数
            if (host.ServerExpRatio != cmd.exp_enhance_ratio)
            {
                host.ServerExpRatio = cmd.exp_enhance_ratio;
            }
        }
        // Runs whether or not the host exists and after both stored values are updated, so the
        // speed-up check sees the new exp ratio; it runs only while the main dialog is shown.
        DlgMain dlgMain = UEGlobal.GetUIMan().GetDialog<DlgMain>();
        if(dlgMain!=null && dlgMain.IsShow())
        {
            dlgMain.CheckExpSpeedUp();
        }
        return 0;
    }
 
    public static int On_GSCmd_SELF_INFO(UEGSCmd gsCmd)
    {
        // The timeout check with false and the game-server-enter tag happens before any null
        // check, so it runs even when no host player exists.
        UEGlobal.GetSession().DoOvertimeCheck(false, (int)UETimeOutDef.TimeOutTag.TIMEOUT_GAMESERVER_ENTER, 0U);
        UEGSS2CSelfInfo cmd = gsCmd as UEGSS2CSelfInfo;
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null)
        {
            host.Init(cmd);
        }
        DlgMain dlgMain = UEGlobal.GetUIMan().GetDialog<DlgMain>();
        if (dlgMain != null && dlgMain.IsShow())
        {
            dlgMain.CheckExpSpeedUp();
        }
		// Stores this message's cid as reconnectInfo.roleId and resets the session's reconnect
		// count to 0 each time self info arrives.
		UEGlobal.GetGame ().reconnectInfo.roleId = cmd.cid;
        UEGlobal.GetSession().ReconnectTimes = 0;

        return 0;
    }

    public static int On_GSCmd_PLAYER_ENTER_WORLD(UEGSCmd gsCmd)
    {
		UEGSS2CPlayerEnterWorld cmd = gsCmd as UEGSS2CPlayerEnterWorld;
		UEPlayerMan playerMan = UEGlobal.GetPlayerMan();
		if (playerMan == null) return 0; 
		if (cmd.playerInfo.cid != UEGlobal.GetHostPlayerID()) {
			// Same flow as the per-player info handler, except that true is passed to
			// ElsePlayerEnter.
			UEElsePlayer elsePlayer = playerMan.ElsePlayerEnter (cmd.playerInfo, true);
			if (elsePlayer != null) {
                elsePlayer.CampMask = cmd.playerInfo.faction;
				if (!elsePlayer.BaseInfoReady) {
                    LongVector vec = new LongVector();
					vec.Add (elsePlayer.CID);
					UEC2SDlv.GetPlayerBaseInfo (vec);
				}
				if (!elsePlayer.EquipInfoReady) {
                    UEC2SCmd.CmdGetElsePlayerEquip(new List<long>{ elsePlayer.CID });
				}
                if (cmd.playerInfo.infoState.show_title > 0)
                {
                    elsePlayer.mTitleInfo = UETitleMan.Get().getTitleInfo(cmd.playerInfo.infoState.show_title);
                }
			}
		}
        return 0;
    }

    public static int On_GSCmd_PLAYER_INFO_0(UEGSCmd gsCmd)
    {
        UEGSS2CPlayerInfo0 cmd = gsCmd as UEGSS2CPlayerInfo0;

        // Only a player already known to the client is updated; ids that are not found are
        // dropped.
        UEElsePlayer player = UEGlobal.GetElsePlayer(cmd.idPlayer);
        if (player != null)
        {
            player.Level = cmd.sLevel;
            player.CurHP = cmd.hp;
            player.MaxHP = cmd.maxHp;
            player.CurMP = cmd.mp;
            player.MaxMP = cmd.maxMp;
            player.SetSelTarget(cmd.target);
        }
        return 0;
    }

    public static int On_GSCmd_NPC_INFO_0(UEGSCmd gsCmd)
    {
        UEGSS2CNPCInfo0 cmd = gsCmd as UEGSS2CNPCInfo0;

        // Unknown NPC ids are dropped; for a known NPC the whole message is handed to SetNPCInfo0.
        UENPC npc = UEGlobal.SeekOutNPC(cmd.idNPC);
        if (npc != null)
        {
            npc.SetNPCInfo0(cmd);
        }
        return 0;
    }

    public static int On_GSCmd_SELF_INFO_0(UEGSCmd gsCmd)
    {
        UEGSS2CSelfInfo0 cmd = gsCmd as UEGSS2CSelfInfo0;

        UEHostPlayer host = UEGlobal.GetHostPlayer();
        DlgMainSkill dlgMainSkill = UEGlobal.GetUIMan().GetDialog<DlgMainSkill>();

        // Both checks are needed because the xp values are written into ExtProp.
        if (host != null && host.ExtProp != null)
        {
            host.Level = cmd.level;
            host.CurHP = cmd.hp;
            host.MaxHP = cmd.maxHp;
            host.CurMP = cmd.mp;
            host.MaxMP = cmd.maxMp;
            host.ExtProp.curXP = cmd.xp;
            host.ExtProp.maxXP = cmd.maxXp;
            // The old Fighting value is kept so the counters react only on a transition; e.g.
            // fight equal to 1 in two messages in a row changes the counters only on the first.
            bool bFighting = host.Fighting;
            host.Fighting = (cmd.fight == 0) ? false : true;
            if (bFighting != host.Fighting)
            {
                // On entering combat the out-of-fighting counter is reset, the prepare counter is
                // paused and EnterPrepareFighting is called; on leaving, the out-of-fighting
                // counter is reset and unpaused.
                if (host.Fighting)
                {
                    host.CntOutOfFighting.Reset();
                    host.CntPrepareFighting.pause = true;
                    host.EnterPrepareFighting();
                }
                else
                {
                    host.CntOutOfFighting.Reset();
                    host.CntOutOfFighting.pause = false;
                }
            }

            // SetCoolDownFightPower is called on every message while the host and ExtProp exist,
            // not only on a combat transition.
            UEFightPowerMan fpm = UEGlobal.GetFightPowerMan();
            if (fpm != null)
            {
                fpm.SetCoolDownFightPower();
            }
        }
        return 0;
    }

    public static int On_GSCmd_PLAYER_ENTER_SLICE(UEGSCmd gsCmd)
    {
        UEGSS2CPlayerEnterSlice cmd = gsCmd as UEGSS2CPlayerEnterSlice;
        UEPlayerMan playerMan = UEGlobal.GetPlayerMan();
        if (playerMan == null) return 0;
        if (cmd.info.cid != UEGlobal.GetHostPlayerID())
        {
            UEElsePlayer elsePlayer = playerMan.ElsePlayerEnter(cmd.info, false);
            if (elsePlayer != null)
            {
                elsePlayer.CampMask = cmd.info.faction;
                if (!elsePlayer.BaseInfoReady)
                {
                    LongVector vec = new LongVector();
                    vec.Add(elsePlayer.CID);
                    UEC2SDlv.GetPlayerBaseInfo(vec);
                }
                if (!elsePlayer.EquipInfoReady)
                {
                    UEC2SCmd.CmdGetElsePlayerEquip(new List<long> { elsePlayer.CID });
                }
                if (cmd.info.infoState.show_title > 0)
                {
                    elsePlayer.mTitleInfo = UETitleMan.Get().getTitleInfo(cmd.info.infoState.show_title);
                }
            }
        }
        return 0;
    }

    public static int On_GSCmd_HOST_MONEY(UEGSCmd gsCmd)
    {
        UEGSS2CGetHostMoney cmd = gsCmd as UEGSS2CGetHostMoney;
        UEHostTreasure treasure = UEGlobal.GetHostTreasure();
        if (treasure != null)
        {
            treasure.Money = cmd.amount;
            treasure.MoneyCapacity = cmd.capacity;
        }
        return 0;
    }

    public static int On_GSCmd_HOST_EXP(UEGSCmd gsCmd)
    {
        UEGSS2CHostExp cmd = gsCmd as UEGSS2CHostExp;
        UEHostPlayer host = UEGlobal.GetHostPlayer();

        UEHostTask ht = UEGlobal.GetHostTaskMan();
        // When a task manager exists and canRefreshTaskUI is false, nothing is stored and the
        // dialog is not touched; without a task manager the update goes ahead.
        if (ht != null && !ht.canRefreshTaskUI)
        {
            return GSCmdOper.OPER_CANCEL_NEEDLESS;
        }

        if (host != null && host.ExtProp != null)
        {
            host.ExtProp.exp = cmd.exp;
            host.StoreExp = cmd.storeExp;
        }
        // DisplayExp runs only while the menu is shown, and it runs even when the host was missing
        // and nothing was stored.
        DlgMainMenu dlgMainMenu = UEGlobal.GetUIMan().GetDialog<DlgMainMenu>();
        if(dlgMainMenu!=null && dlgMainMenu.IsShow())
        {
            dlgMainMenu.DisplayExp();
        }
        return 0;
    }

    //----------------------------------------------------
    //注册该文件里面协议相关函数
    //----------------------------------------------------
    public static void RegistGSCmdInfo(UEGSCmdHandler handler)
    {
        // A null handler registers nothing and returns without error.
        if (handler == null)
        {
            return;
        }
        //玩家相关信息处理函数
        handler.RegisterCmdHandler((int)UEGSCmdOpcode.GSCMD_PLAYER_INFO, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_PLAYER_INFO));
		handler.RegisterCmdHandler ((int)UEGSCmdOpcode.GSCMD_PLAYER_INFO_LIST, new UEGSCmdHandler.GSCmdHandler (On_GSCmd_PLAYER_INFO_LIST));
        handler.RegisterCmdHandler((int)UEGSCmdOpcode.GSCMD_SELF_INFO, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_SELF_INFO));
        handler.RegisterCmdHandler((int)UEGSCmdOpcode.GSCMD_PLAYER_ENTER_SLICE, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_PLAYER_ENTER_SLICE));
		handler.RegisterCmdHandler((int)UEGSCmdOpcode.GSCMD_PLAYER_ENTER_WORLD, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_PLAYER_ENTER_WORLD));
		//懒指针信息回复
        handler.RegisterCmdHandler((int)UEGSCmdOpcode.GSCMD_S2C_PLAYER_INFO_0, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_PLAYER_INFO_0));
        handler.RegisterCmdHandler((int)UEGSCmdOpcode.GSCMD_S2C_NPC_INFO_0, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_NPC_INFO_0));
        handler.RegisterCmdHandler((int)UEGSCmdOpcode.GSCMD_S2C_SELF_INFO_0, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_SELF_INFO_0));
        
        handler.RegisterCmdHandler((int)UEGSCmdOpcode.GSCMD_S2C_GET_MONEY, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_HOST_MONEY));
        handler.RegisterCmdHandler((int)UEGSCmdOpcode.GSCMD_S2C_SET_EXP, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_HOST_EXP));
        handler.RegisterCmdHandler((int)UEGSCmdOpcode.GSCMD_S2C_SERVER_STAGE_CHANGE, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_SERVER_STAGE_CHANGE));
    }
}
