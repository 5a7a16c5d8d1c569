/*
 * A static facade for reaching the running client's game objects through one chain: the main
 * frame's game, then its run state and session, then the run's host player, host user and world,
 * and from those the many per-feature managers. Most accessors test the previous link and return
 * null, 0 or an empty string when any link is absent. Callers can therefore ask at any time,
 * before a run starts or after logout, but must check what comes back. The class also holds shared
 * helpers: string and error lookup that falls back to the key, tip and popup helpers, bad-word
 * checks and masking, and bounty and adventure task tallies. It further covers limit checks, gates
 * on loading effects, textures and UI models driven by the system settings, logout handling and
 * scene-change checks. Its only mutable static state is a lazily filled list of fake bounty tasks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GNET;
using GNET.Rpcdata;
using UEPlatform;
using BelraVex;
using UnityEngine;
using pbchat;
using System.Text.RegularExpressions;
using UEditSpace;

/// <summary>
/// All members are static, and the class keeps no per-instance state.
/// </summary>
public class UEGlobal
{
	/// <summary>
	/// One float written to all three axes of INVALID_POS, so the whole vector can be tested
	/// against a single shared value.
	/// </summary>
	public const float		INVALID_POSVALUE = 9e6f;
	public static readonly Vector3 INVALID_POS = new Vector3( INVALID_POSVALUE, INVALID_POSVALUE, INVALID_POSVALUE );
	public const bool		g_bAppActive = true;
	
	#region Performance
	/// <summary>
	/// Filled on the first IsFakeBountyTask call and not cleared anywhere in this class; it stays
	/// null, and is fetched again on the next call, while the data source returns null.
	/// </summary>
	private static List<UIDataBountyTaskFake> bountyFakeData = null;
	#endregion
	
	public static UEGame GetGame()
	{
		// UEMainFrame.Get() is called twice. The result is null before the main frame exists, and
		// otherwise its Game, which may itself be null.
		return UEMainFrame.Get() == null ? null : UEMainFrame.Get().Game;
	}
	public static UEGameRun GetGameRun()
	{
		UEGame game = GetGame();
		return game != null ? game.GameRun : null;
	}
	public static UESession GetSession()
	{
		UEGame game = GetGame();
		return game != null ? game.GameSession : null;
	}
	public static UEHostPlayer GetHostPlayer()
	{
		// The host player hangs off the game run, not the session, so this is null whenever no
		// game run is active.
		UEGameRun gameRun = GetGameRun();
		return gameRun != null ? gameRun.HostPlayer : null;
	}
	public static string GetHostPlayerName()
	{
		UEHostPlayer hostPlayer = GetHostPlayer();
		return hostPlayer != null ? hostPlayer.Name : string.Empty;
	}
	
	public static long GetHostPlayerID()
	{
		UEHostPlayer hostPlayer = GetHostPlayer();
		// 0 stands for "no host player". Because of that, a cid of 0 compares equal to the host ID
		// when nobody is logged in.
		return hostPlayer != null ? hostPlayer.CID : 0L;
	}
	public static int GetHostPlayerLevel()
	{
		UEHostPlayer hostPlayer = GetHostPlayer();
		return hostPlayer != null ? hostPlayer.Level : 0;
	}
	public static float GetHostPlayerExpRatio()
	{
		UEHostPlayer hostPlayer = GetHostPlayer();
		return hostPlayer != null ? hostPlayer.ServerExpRatio : 0f;
	}
	
	public static int GetServerStage()
	{
		UEHostPlayer hostPlayer = GetHostPlayer();
		return hostPlayer != null ? hostPlayer.ServerStage : 0;
	}
	public static UEConfig GetConfig()
	{
		UEGame game = GetGame();
		return game != null ? game.Config : null;
	}
	public static UEPlayerMan GetPlayerMan()
	{
		// World-scoped managers resolve to null until the game run has a GameWorld.
		UEWorld world = GetCurWorld();
		return world != null ? world.GetPlayerMan() : null;
	}
	public static UENPCMan GetNPCMan()
	{
		UEWorld world = GetCurWorld();
		return world != null ? world.GetNPCMan() : null;
	}
	public static UEMatterMan GetMatterMan()
	{
		UEWorld world = GetCurWorld();
		return world != null ? world.GetMatterMan() : null;
	}
	public static UESubObjMan GetSubObjMan()
	{
		UEWorld world = GetCurWorld();
		return world != null ? world.GetSubObjMan() : null;
	}
	
	public static UEWeddingCarMan GetWeddingCarMan()
	{
		UEWorld world = GetCurWorld();
		return world != null ? world.GetWeddingCarMan() : null;
	}
	public static UEHomeFurnitureMan GetFurnitureMan()
	{
		UEWorld world = GetCurWorld();
		return world != null ? world.GetHomeFurnitureMan() : null;
	}
	public static UEMaidObjMan GetMaidObjMan()
	{
		UEWorld world = GetCurWorld();
		return world != null ? world.GetMaidMan() : null;
	}
	public static UEHomeLandObjMan GetHomeLandObjMan()
	{
		UEWorld world = GetCurWorld();
		return world != null ? world.GetHomeLandObjMan() : null;
	}
	
	public static UEWorld GetCurWorld()
	{
		UEGameRun gameRun = GetGameRun();
		return gameRun != null ? gameRun.GameWorld : null;
	}
	public static UEObject GetObject( long idobj, uint bornStamp = 0, bool onlyAlive = false )
	{
		UEWorld world = GetCurWorld();
		// bornStamp and onlyAlive are passed unchanged to the world's lookup.
		return world != null ? world.GetObject( idobj, bornStamp, onlyAlive ) : null;
	}
	
	public static UENPC GetNPC( long nid, uint bornStamp = 0, bool onlyAlive = false )
	{
		UENPCMan npcMan = GetNPCMan();
		return npcMan != null ? npcMan.GetNPC( nid, bornStamp, onlyAlive ) : null;
	}
	public static UENPC SeekOutNPC( long nid )
	{
		UENPCMan npcMan = GetNPCMan();
		return npcMan != null ? npcMan.SeekOutNPC( nid ) : null;
	}
	public static UEHostUser GetHostUser()
	{
		UEGameRun gameRun = GetGameRun();
		// Most per-feature managers below hang off the host user, and each of them resolves to
		// null while this is null.
		return gameRun != null ? gameRun.HostUser : null;
	}
	public static UEHostInteratorMan GetHostInteratorMan()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.InteratorMan : null;
	}
	public static UEHostCoolTime GetCoolTimeMan()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.CoolTimeMan : null;
	}
	public static SkillsMan GetSkillMan()
	{
		// Skill data lives on the game itself, not on the host user, so it is available as soon as
		// the game exists.
		UEGame gameRun = GetGame();
		return gameRun != null ? gameRun.SkillDataMan : null;
	}
	public static SkillExpressionMan GetSkillExpMan()
	{
		// A process-wide singleton, returned whatever the game state.
		return SkillExpressionMan.Instance;
	}
	public static DataMan GetDataMan()
	{
		UEGame game = GetGame();
		return game != null ? game.DataMan : null;
	}
	public static UIDataMan GetUIDataMan()
	{
		UEGame game = GetGame();
		return game != null ? game.UIDataMan : null;
	}
	public static UEPlayer GetPlayer( long cid,uint bornStamp = 0, bool onlyAlive = false )
	{
		UEPlayerMan playerMan = GetPlayerMan();
		return playerMan != null ? playerMan.GetPlayer( cid, bornStamp, onlyAlive ) :null;
	}
	public static UEElsePlayer GetElsePlayer( long cid, uint bornStamp = 0, bool onlyAlive = false )
	{
		UEPlayerMan playerMan = GetPlayerMan();
		return playerMan != null ? playerMan.GetElsePlayer( cid, bornStamp, onlyAlive ) : null;
	}
	public static UEElsePlayer SeekOutElsePlayer( long cid )
	{
		UEPlayerMan playerMan = GetPlayerMan();
		return playerMan != null ? playerMan.SeekOutElsePlayer( cid ) : null;
	}
	public static UEHostUserSkill GetHostUserSkill()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.UserSkillMan : null;
	}
	
	public static UEMatter GetMatter( long mid,uint bornStamp = 0 )
	{
		UEMatterMan matterMan = GetMatterMan();
		return matterMan != null ? matterMan.GetMatter( mid, bornStamp ) : null;
	}
	public static UEMessageCenterMan GetMessageCenter()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.MessageCenterMan : null;
	}
	public static UEProgressMan GetProgerssMan()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.ProgressMan : null;
	}
	public static UESubObj GetSubObj( long sid, uint bornStamp = 0 )
	{
		UESubObjMan soMan = GetSubObjMan();
		return soMan != null ? soMan.GetSubObj( sid, bornStamp ) : null;
	}
	
	/// <summary>
	/// 根据id查询一个对象(不算宠物,如果是主角返回主角)
	/// </summary>
	
	public static UEObject GetObj( long id, uint bornStamp = 0 )
	{
		// The manager is chosen by testing the ID class in this order: player, NPC, matter,
		// sub-object. An ID in none of these classes gives null. Every lookup uses a born stamp of
		// 0 whatever bornStamp holds, and the player and NPC lookups also pass onlyAlive as false.
		UEObject obj = null;
		if ( UENetDef.IsPlayerID( id ) )
		{
			obj = GetPlayer( id, 0, false );
		}
		else if ( UENetDef.IsNPCID( id ) )
		{
			obj = GetNPC( id, 0, false );
		}
		else if ( UENetDef.IsMatterID( id ) )
		{
			obj = GetMatter( id, 0 );
		}
		else if ( UENetDef.IsSubObjID( id ) )
		{
			obj = GetSubObj( id,0 );
		}
		
		return obj;
	}
	
	public static UEObject GetHostPlayerTarget()
	{
		UEHostPlayer hostPlayer = GetHostPlayer();
		UEObject target = null;
		if( hostPlayer != null )
		{
			long idSelTarget = hostPlayer.GetSelTarget();
			// Only a positive selected ID is looked up; 0 or a negative value means the host has
			// no target and null is returned.
			if( idSelTarget > 0L )
			{
				target = GetObject( idSelTarget );
			}
		}
		
		return target;
	}
	
	public static bool				ApplySkillShortcut( int idSkill, bool showHint )
	{
		UEHostUserSkill hostUserSkill = GetHostUserSkill();
		// Without a host user the shortcut isn't applied and false is returned.
		if( hostUserSkill == null ) return false;
		
		return hostUserSkill.ApplySkillShortcut( idSkill, showHint );
	}
	public static UEInventory		GetHostEquipPack()
	{
		UEHostPackSet hostPackSet = GetHostPackSet();
		return hostPackSet != null ? hostPackSet.EquipPack : null;
	}
	
	public static string			GetString( string str )
	{
		string retStr = null;
		UEGame game = GetGame();
		if( game != null && game.GlobalStrMap != null )
		{
			// The lookup key is the string itself.
			retStr = game.GlobalStrMap.GetString( str );
		}
		// When there is no game, no string map or no entry, the key is returned as-is, so a
		// missing translation shows the raw key instead of null.
		if( retStr == null )
			retStr = str;//most be setted or crashed;
		return retStr;
	}
	
	public static string			GetLuaTableString( string str )
	{
		string retStr = null;
		UEGame game = GetGame();
		if(game!=null && game.LuaTableMap != null )
		{
			retStr = game.LuaTableMap.GetString( str );
		}
		if( retStr == null )
		{
			// Same fallback as GetString: an unmapped key is returned unchanged.
			retStr = str;
		}
		return retStr;
	}
	
	public static string			GetNetErrorMsg( GNET.NET_ERROR error )
	{
		string retStr = null;
		UEGame game = GetGame();
		// The key is the enum member's name from ToString, and an unmapped error falls back to
		// showing that name.
		if( game != null && game.NetErrorMsgMap != null ) retStr = game.NetErrorMsgMap.GetString( error.ToString() );
		if( retStr == null ) retStr = error.ToString();//most be setted or crashed;
		return retStr;
	}
	
	public static string GetGSErrorMsg( GNET.GS_ERROR error )
	{
		string retStr = null;
		UEGame game = GetGame();
		// Same scheme as GetNetErrorMsg, using the game-server error map.
		if(game != null && game.GSErrorMsgMap != null ) retStr = game.GSErrorMsgMap.GetString( error.ToString() );
		if(retStr == null) retStr = error.ToString();//most be setted or crashed;
		return retStr;
	}
	
	public static void				ShowNotify( string msg, DlgTipMan.MessageType tyep = DlgTipMan.MessageType.SYSTEM, bool showImmediately = false )
	{
		UETipMan.Instance.ShowNotify( msg, tyep, showImmediately );
	}
	
	public static void				NotifyGetStrength( long amount )
	{
		DlgTipMan dlg = GetUIMan().OpenDialog<DlgTipMan>(false);
		if( dlg != null ) dlg.ShowStrengthTip( amount );
	}
	
	public static void				NotifyGetItem( UEIvtrItem item, int count = 1 )
	{
		DlgTipMan dlg = GetUIMan().OpenDialog<DlgTipMan>(false);
		if( dlg != null ) dlg.ShowItemTip( item, count );
	}
	
	public static void				NotifyNetError( GNET.NET_ERROR error, bool popup = false )
	{
		// A non-popup error is shown as an ERROR tip. A popup error also ends the login wait and
		// shows an OK-only box.
		if( popup == false )
		{
			ShowNotify( GetNetErrorMsg( error ), DlgTipMan.MessageType.ERROR, false );
		}	
		else 
		{
			UELogin.Get().EndLoginWait();
			// The message is the error text followed by the localized COMMA and
			// CLICK_BACK_TO_LOGIN strings.
			string str = GetNetErrorMsg( error ) + GetString( "COMMA" ) + GetString( "CLICK_BACK_TO_LOGIN" );
			PopupMsgBox( DlgMsgBox.MB_STYLE.OK, str, string.Empty, (DlgMsgBox.MB_BUTTON whichBtn, object info1, object info2, object info3 )=>{ 
				// The session is fetched when the button is pressed, not when the box opens, so a
				// session closed in the meantime is simply skipped.
				UESession session = GetSession();
                if (session != null)
                {
                    session.DoBackToLogin();
                }
                    
			}, null, null, null);
		}
	}
	public static void NotifyGSError(GNET.GS_ERROR error, int[] arrParam = null, bool popup = false, DlgMsgBox.MB_STYLE style = DlgMsgBox.MB_STYLE.OK, DlgMsgBox.DelegateMsgBox callback = null, object info1 = null, object info2 = null, object info3 = null)
	{
		string str = GetGSErrorMsg( error );
		// arrParam fills the {0}, {1}, … placeholders in the localized message. A null or empty
		// array leaves the message unformatted.
		if (arrParam != null && arrParam.Length > 0)
		{
			try
			{
				// The ints are boxed into a separate object array so that string.Format sees one
				// argument per element, instead of the whole int[] as a single argument.
				object[] arrObj = new object[arrParam.Length];
				for (int i = 0; i < arrParam.Length; i++)
				{
					arrObj[i] = new object();
					arrObj[i] = arrParam[i];
				}
				str = string.Format(str, arrObj);
			}
			catch (Exception e)
			{
				// When formatting throws, for example because the template asks for more
				// placeholders than arrParam supplies, the unformatted message is shown instead
				// and the exception is logged.
				str = GetGSErrorMsg(error);
				UELogMan.LogError("NotifyGSError error, " + e.ToString());
			}
		}

		if( popup == false )
		{
			ShowNotify( str , DlgTipMan.MessageType.ERROR, false );
		}
		else
		{
			// A popup passes the caller's style, callback and the three info objects through to
			// the message box unchanged.
			PopupMsgBox(style, str, string.Empty, callback, info1, info2, info3);
		}
	}
	
	#region Pack
	
	public static UEIvtrItem GetPackItem( IVTR_TYPE packType, int slot )
	{
		// Null when the pack type has no pack or there is no host user; otherwise the pack's own
		// GetItem decides what an empty or out-of-range slot gives.
		UEInventory pack = GetHostPack( packType );
		
		return pack != null ? pack.GetItem( slot ) : null;
	}
	
	public static UEInventory		GetHostEquipment()
	{
		UEHostPackSet hostPackSet = GetHostPackSet();
		return hostPackSet != null ? hostPackSet.Equipment : null;
	}
	
	public static UEHostPackSet GetHostPackSet()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.PackSet : null;
		
	}
	
	public static UEInventory GetHostPack( IVTR_TYPE packType )
	{
		UEHostPackSet hostPackSet = GetHostPackSet();
		return hostPackSet != null ? hostPackSet.GetPack( packType ) : null;
		
	}
	#endregion
	
	public static UEDungeon			GetDungeon()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.Dungeon : null;
	}

	public static UESkillRuneMan GetSkillRuneMan()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.SkillRuneMan : null;
	}
	
	public static UEPassiveSkillMan GetPassiveSkillMan()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.PassiveSkillMan : null;
	}
	
	public static UEHostServant GetHostServant()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.HostServant : null;
	}
	
	public static UEHostMount GetHostMount()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.HostMount : null;
	}
	
	public static UEMountMan GetMountMan()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.MountMan : null;
	}
	
	public static UEMountSealMan GetMountSealMan()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.MountSealMan : null;
	}

	public static UEHelpHintMan GetHelpMan()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.HelpHintMan : null;
	}

	/// <summary>
	/// 获取阵营战的管理器
	/// </summary>
	/// <returns>The camp battle man.</returns>
	
	public static UECampBattleMan GetCampBattleMan()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.CampBattle : null;
	}
	
	#region HomeLand
	public static UEHomeLandMan GetHomelandMan()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.HomeLandMan : null;
	}

	public static UEHomeCellMan GetHomeCellMan()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.HomeCellMan : null;
	}
	public static UEHomeMaidMan GetHomeMaidMan()
    {
        UEHostUser hostUser = GetHostUser();
        return hostUser != null ? hostUser.HomeMaidMan : null;
    }
	public static UEHomeSuitMan GetHomeSuitMan()
    {
        UEHostUser hostUser = GetHostUser();
        return hostUser != null ? hostUser.HomeSuitMan : null;
    }
	public static UEHomeFunitureUpgradeMan GetHomeFunitureUpgradeMan()
    {
        UEHostUser hostUser = GetHostUser();
        return hostUser != null ? hostUser.HomeFunitureUpgradeMan : null;
    }
	#endregion
	#region UI
	
	public static UIManager GetUIMan()
	{
		return UIManager.Instance;
	}	
	
	public static uint		GetTickTime()
	{
		UEGame game = GetGame();
		return game != null ? game.TickTime : 0U;
	}
	
	public static uint		GetRealTickTime()
	{
		UEGame game = GetGame();
		return game != null ? game.RealTickTime : 0U;
	}
	
	public static UEHostUserSkin GetUserSkin()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.UserSkin : null;
	}
    public static UEHostHorcrux GetHostHorcruxMan()
    {
        UEHostUser hostUser = GetHostUser();
        return hostUser != null ? hostUser.HorcruxMan : null;
    }
	public static UEImageEffect GetCurImageEffect()
	{
		// The scene, the camera wrapper and the Unity camera must all exist, or null is returned.
		if( BelraVexRoot.Scene != null &&
		   BelraVexRoot.UECamera != null &&
		   BelraVexRoot.UECamera.Camera != null )
		{
			UEImageEffect imageEffect = BelraVexRoot.UECamera.Camera.gameObject.GetComponent<UEImageEffect>();
			// The component is attached on the first request and reused after that, so calling
			// this getter can add a component to the camera object.
			if( imageEffect == null ) imageEffect = BelraVexRoot.UECamera.Camera.gameObject.AddComponent<UEImageEffect>();
			return imageEffect;
		}
		
		return null;
	}
	#endregion
	#region 弹窗界面
	public static void PopupMsgBox(DlgMsgBox.MB_STYLE type, string text, string tittle, DlgMsgBox.DelegateMsgBox msgBoxCallBack=null,object info1=null,object info2=null, object info3=null, bool btnPosChange = false, bool isTopest = false, bool showImmediately = false)
	{
		UEMsgBoxMan.Instance.PopupMsgBox(type,text,tittle,msgBoxCallBack,info1,info2,info3,btnPosChange,isTopest, showImmediately);
	}
	#endregion
	
	public static UEAutoMoveAgent GetAutoMoveAgent()
	{
		UEHostUser hostUser = GetHostUser();
		if( hostUser == null ) return null;
		return hostUser.AutoMoveAgent;
	}
	
	public static UEHostTask GetHostTaskMan()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.UserTask : null;
	}
	
	public static UETaskUIMan GetTaskUIMan()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.UITask : null;
	}
	
	public static UETaskMan GetTaskMan()
	{
		UEGame game = GetGame();
		return game != null ? game.TaskMan : null;
	}
	
	public static UEXmlConfigMan GetXmlConfigMan()
	{
		return UEXmlConfigMan.GetInstance();
	}
	
	public static UEClientSpecialConf GetClientSpecialConf()
	{
		// The config manager is fetched again for the actual lookup after the null test.
		if(UEGlobal.GetXmlConfigMan()!=null)
		{
			return UEGlobal.GetXmlConfigMan().GetConfig<UEClientSpecialConf>(UEXmlConfigMan.ConfigType.UEClientSpecialConf);
		}
		return null;
	}
	
	public static UEUIMiscConf GetUIMiscConf()
	{
		if(UEGlobal.GetXmlConfigMan()!=null)
		{
			return UEGlobal.GetXmlConfigMan().GetConfig<UEUIMiscConf>(UEXmlConfigMan.ConfigType.UIMiscConf);
		}
		return null;
	}
	
	public static UEActionNames	GetActionNames()
	{
		UEGame game = GetGame();
		return game != null ? game.ActionNames : null;
	}
	
	public static UEDialogMan GetDialogMan()
	{
		UEGameRun gameRun = GetGameRun();
		return gameRun != null ? gameRun.DialogMan : null;
	}
		
	public static UECamera GetCamera()
	{
		UECamera camera = BelraVexRoot.UECamera;
		return camera;
	}	
	
	public static UESkill GetActiveSkillID(int btnID, int skillSetType = 0)
	{
		UESkill skill = null;
		UEShortcutSet shortcutSet = null;
		// skillSetType 0 reads the normal shortcut set and 1 the changed set. Any other value
		// finds no set and returns null.
		if ( skillSetType == 0 )
		{
			shortcutSet = UEShortcutMan.Get().GetNormalSCSet();
		}
		else if ( skillSetType == 1 )
		{
			shortcutSet = UEShortcutMan.Get().GetChangedSCSet();
		}
		
		// The as cast gives null for a shortcut in that slot that isn't a skill shortcut, so the
		// method returns null in that case too.
		UEShortcutSkill scSkill = shortcutSet != null ? shortcutSet.GetShortcut( btnID ) as UEShortcutSkill : null;
		if( scSkill != null ) return scSkill.GetSkill();

		return skill;
	}
	
	public static void SetShadowLv( int lv )
	{
		UEWorld world = GetCurWorld();
		// The level is stored in the system settings even when no world is loaded, and is applied
		// to the world only if one exists.
		if (UEGlobal.GetConfig() != null)
		{
			UEGlobal.GetConfig().SysSet.ShadowLevel = lv;
		}
		if ( world != null )
		{
			world.SetShadowLv( lv );
		}
	}
	
	public static UECamCtrlMan GetCamCtrlMan()
	{
		UEGameRun gameRun = GetGameRun();
		return gameRun != null ? gameRun.CamCtrlMan : null;
	}
	
	public static UEChatMan GetChatMan()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.ChatMan : null;
	}
	
	public static UEFriendMan GetFriendMan()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.FriendMan : null;
	}
	
	public static UEMailMan GetMailMan()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.MailMan : null;
	}
	
	public static UEDemoPlayerMan GetDemoPlayerMan()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.DemoPlayerMan : null;
	}
	
	public static UELottery GetLottery()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.LuckyDraw : null;
	}
	
	public static UELeagueMan GetLeagueMan()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.LeagueMan : null;
	}
	
	public static UEHostTreasure GetHostTreasure()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.HostTreasure : null;
	}
	
	public static UETeamMan GetTeamMan()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.TeamMan : null;
	}
	
	/// <summary>
	/// 获取快速前往的管理器
	/// </summary>
	/// <returns>The quick goto.</returns>
	
	public static UEQuickGoto GetQuickGoto()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.QuickGoto : null;
	}
	
	/// <summary>
	/// 获取竞技场的管理器
	/// </summary>
	/// <returns>The arena man.</returns>
	
	public static UEArenaMan GetArenaMan()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.ArenaMan : null;
	}
	
	/// <summary>
	/// 获取战场的管理器
	/// </summary>
	/// <returns>The battle man.</returns>
	
	public static UEBattleMan	GetBattleMan()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.BattleMan : null;
	}
	
	/// <summary>
	/// 获取七魂之争管理器
	/// Get the chaors war man 
	/// </summary>
	/// <returns>The chaors war man.</returns>
	
	public static UEChaorsWarMan GetChaorsWarMan()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.ChaorsWarMan : null;
	}
	
	/// <summary>
	/// 获取组队副本管理器
	/// </summary>
	/// <returns>The team dungeon man.</returns>
	
	public static UETeamDungeonMan GetTeamDungeonMan()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.TeamDungeonMan : null;
	}
	
	public static UEBloodArenaMan GetBloodArenaMan()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.BloodArenaMan : null;
	}

	public static int GetHostVipLevel()
	{
		UEHostVip vipInfo = GetVipInfo();
		return vipInfo != null ? vipInfo.VipLevel : 0;
	}
	
	public static UEHostVip GetVipInfo()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.VipInfo : null;
	}
	
	/// <summary>
	/// 获取推广信息
	/// </summary>
	public static UeHostSpread GetSpreadInfo()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.HostSpread : null;
	}
	
	public static UEServerMan	GetServerListMan()
	{
		UELogin login = UELogin.Get();
		return login != null ? login.ServerListMan : null;
	}
	
	public static string  GetCurServerName ()
	{
		string serverName = string.Empty;
		UEServerMan serverMan = GetServerListMan();
		// An empty string comes back when there is no server list or no selected server.
		if(serverMan != null && serverMan.SelectInfo!=null)
			serverName = serverMan.SelectInfo.ServerName;
		return serverName;
	}
	
	/// <summary>
	/// 其他玩家发送来的缓存名字
	/// </summary>
	/// <param name="cid"></param>
	/// <returns></returns>
	public static string GetPlayerName( long cid ,bool autoGen = true)
	{
		//对自己，返回自己的名字
		if ( cid == UEGlobal.GetHostPlayerID() )
		{
			// A cid equal to the host's ID short-circuits to the host's own name. With no host
			// player both IDs are 0, so a cid of 0 returns the empty host name.
			return UEGlobal.GetHostPlayerName();
		}
		if (GetPlayerInfoCache()!=null)
		{
			// Other players' names come from the cache, with autoGen passed through. Without a
			// host user there is no cache and the result is null.
			return GetPlayerInfoCache().GetPlayerName(cid,autoGen);
		}
		
		return null;
	}
	
	public static void AddChannelMsgByKey(UENetDef.ChatChannel channel, string key, params object[] args)
	{
		// An empty key is ignored and nothing is posted.
		if ( string.IsNullOrEmpty( key ) ) return;
		
		// The key's localized text is the format template, or the key itself when it has no
		// translation. args fill its placeholders, and the message is posted with no sender, -1 as
		// player ID and default flags and time.
		string str = string.Format( UEGlobal.GetString(key), args );
		UEGlobal.AddChatMessage( str, channel, -1, null, 0, 0, null, -1 , 0);
	}
	
	public static void AddChatMessage( string msg, 
									  UENetDef.ChatChannel channel, 
									  long idPlayer = -1, 
									  string playerName = null, 
									  byte flag = 0, 
									  byte caste = 0,
									  UEIvtrItem item = null ,
									  long time = -1 ,
									  int vip = 0)
	{
		if( string.IsNullOrEmpty( msg ) ) return;
		
		// LOCAL channel messages are dropped unless the debug setting showLocalChat is on.
		if( !GetConfig().DebugSet.showLocalChat && channel == UENetDef.ChatChannel.LOCAL ) return;
		
		// For the host's own messages, any message whose embedded edit-item URL decodes to a Voice
		// item is dropped before it reaches the chat manager.
		if (idPlayer == GetHostPlayerID())
		{
			string url = UEEditItemBase.GetUrl(msg);
			if (!string.IsNullOrEmpty(url))
			{
				UEEditItemType itemType = UEEditItemBase.UnserializeItemType(url);
				if (itemType == UEEditItemType.Voice)
				{
					return;
				}
			}
		}
		
		UEChatMan.AddChatMessage( msg, channel, idPlayer, playerName, flag, caste, item, time, vip );
	}
	
	/// <summary>
	/// 添加好友聊天消息.
	/// </summary>
	/// <param name="msg"></param>
	/// <param name="dir"></param>
	/// <param name="idPlayer"></param>
	/// <param name="isLastSavedMsg"></param>
	/// <param name="emotion"></param>
	/// <param name="item"></param>
	/// <param name="time"></param>
	/// <param name="vip"></param>
	/// <returns> chatMessage </returns>
	public static ChatMsg AddFriendChatMessage( string msg, MsgOrientation dir, long idPlayer = -1,
			bool isLastSavedMsg = false, byte emotion = 0, UEIvtrItem item = null ,long time = -1, int vip = 0 )
	{
		// Empty text returns null, and nothing is added to the friend chat.
		if( string.IsNullOrEmpty( msg ) ) return null;
			
		return UEChatMan.AddFriendChatMessage( msg, dir, idPlayer, isLastSavedMsg, emotion, item, time, vip );
	}
	
	/// <summary>
	/// 获取副本列表
	/// </summary>
	/// <returns></returns>
	public static UEInstance GetInsanceConf()
	{
		// The config manager result is used without a null test, unlike GetClientSpecialConf.
		return GetXmlConfigMan().GetConfig<UEInstance>(UEXmlConfigMan.ConfigType.Instance);
	}
	
	public static InstanceInfo GetInstanceInfo(int instanceId)
	{
		UEInstance conf = GetInsanceConf();
		// Null when the instance config is missing or has no entry for instanceId.
		return conf != null ? conf.GetInstanceInfo(instanceId) : null;
	}
	//获取物品价格列表（商城，摆摊用）
	public static UEItemPriceConf GetItemPriceConf()
	{
		return GetXmlConfigMan().GetConfig<UEItemPriceConf>(UEXmlConfigMan.ConfigType.ItemPrice);
	}
	//取得物品单价(商城，摆摊用)
	public static int GetItemPrice(int itemID)
	{
		// 0 when the price config is missing; otherwise whatever the config returns for the ID.
		int price = 0;
		UEItemPriceConf itemPriceConf = GetItemPriceConf();
		if(itemPriceConf != null)
		{
			price = itemPriceConf.GetPrice(itemID);
		}
		return price;
	}
	//获取物品最大数量(商城，摆摊用)
	public static int GetItemMaxCount(int itemID)
	{
		// 0 when the price config is missing, same as GetItemPrice.
		int maxCount = 0;
		UEItemPriceConf itemPriceConf = GetItemPriceConf();
		if(itemPriceConf != null)
		{
			maxCount = itemPriceConf.GetMaxCount(itemID);
		}
		return maxCount;
	}
	
	/// <summary>
	/// 获取武器强化对应职业等级的数值.
	/// </summary>
	/// <returns> NULL when noexit </returns>
	public static UEWeaponEnhanceConf.WeaponEnhanceSetting GetWeaponEnhanceSetting(int prof, int lv)
	{
		// Both the config and the setting for this profession and level can be null, and either
		// case gives null.
		UEWeaponEnhanceConf conf = GetXmlConfigMan().GetConfig<UEWeaponEnhanceConf>(UEXmlConfigMan.ConfigType.WeaponEnhance);
		if(conf != null)
		{
			UEWeaponEnhanceConf.WeaponEnhanceSetting setting = conf.GetSettingByProfAndLv( prof, lv );
			return setting;
		}
		return null;
	}
	/// <summary>
	/// 获取本职业全部武器强化等级的数值.
	/// </summary>
	/// <returns> NULL when noexit </returns>
	public static List<UEWeaponEnhanceConf.WeaponEnhanceSetting> GetProfWeaponEnhanceSetting(int prof)
	{
		UEWeaponEnhanceConf conf = GetXmlConfigMan().GetConfig<UEWeaponEnhanceConf>(UEXmlConfigMan.ConfigType.WeaponEnhance);
		if(conf != null)
		{
			// Returns the config's own list for the profession, or null when the weapon-enhance
			// config isn't loaded.
			List<UEWeaponEnhanceConf.WeaponEnhanceSetting> setting = conf.GetProfEnhanceSettings( prof );
			return setting;
		}
		return null;
	}
	
	/// <summary>
	/// 检查字符串是否含敏感字.
	/// </summary>
	/// <param name="name"> 输入字符串 </param>
	/// <returns> false if is contain the bad word </returns>
	public static bool CheckNameBadWords(string name)
	{
		// The result means acceptable: true only if the name is non-empty, has no character from
		// the set below and contains no listed bad word.
		if (string.IsNullOrEmpty(name))
		{
			return false;
		}
		
		#region 优化后的正则匹配
		// Value is the first character of the name that falls in the class (space, several control
		// characters, newline, carriage return, tab and a few punctuation marks), or an empty
		// string when none does.
		string firstBadName = Regex.Match( name, "[ \u000B\u0007\u0008\u000C\\n\\r\\t%+%-%.%?%^]" ).Value;
		// Only a space as the first rejected character shows the blank-name tip; any other
		// rejected character returns false with no message.
		if (firstBadName == " ")
		{
			UEGlobal.ShowNotify( UEGlobal.GetString( "INVALID_NAME_BLANK" ), DlgTipMan.MessageType.ERROR );
		}
		
		if (!string.IsNullOrEmpty(firstBadName))
		{
			return false;
		}
		#endregion

		// The bad-name list is checked first and the general bad-word list second. Each entry is
		// an ordinal, case-sensitive substring test, so "ab" rejects "xaby".
		List<string> badNames = UEGlobal.GetGame() != null ? UEGlobal.GetGame().LstBadNames : null;
		if (badNames != null && badNames.Count > 0)
		{
			for (int i = 0; i < badNames.Count; i++)
			{
				// Empty entries are skipped because every string contains the empty string and
				// would reject every name.
				if (string.IsNullOrEmpty(badNames[i]))
				{
					continue;
				}
				if (name.Contains(badNames[i]))
				{
					return false;
				}
			}
		}

		badNames = UEGlobal.GetGame() != null ? UEGlobal.GetGame().LstBadWords : null;
		if (badNames != null && badNames.Count > 0)
		{
			for (int i = 0; i < badNames.Count; i++)
			{
				if (string.IsNullOrEmpty(badNames[i]))
				{
					continue;
				}
				if (name.Contains(badNames[i]))
				{
					return false;
				}
			}
		}

		return true;
	}
	/// <summary>
	/// 解析字符串中的敏感字
	/// </summary>
	public static string FilterBadWords(string input)
	{
		// Returns null, not an empty string, both for empty input and for input that becomes empty
		// once newlines are removed.
		if (string.IsNullOrEmpty(input))
		{
			return null;
		}

		input = UEUITools.RemoveNewLine(input);
		if (string.IsNullOrEmpty(input))
		{
			return null;
		}

		// With no bad-word list the newline-stripped text comes back unmasked.
		List<string> badNames = UEGlobal.GetGame() != null ? UEGlobal.GetGame().LstBadWords : null;
		if (badNames == null || badNames.Count <= 0)
		{
			return input;
		}

		// inputArray gathers the masks of every bad word. Each pass tests the unmasked input, so
		// overlapping words are all masked.
		char[] inputArray = input.ToCharArray();
		string str = string.Empty;
		for (int i = 0; i < badNames.Count; i++)
		{
			if (string.IsNullOrEmpty(badNames[i]))
			{
				continue;
			}
			if (input.Contains(badNames[i]))
			{
				str = string.Empty;
				for (int j = 0; j < badNames[i].Length; j++)
				{
					str += "*"; 
				}
				// The replacement has the same length as the bad word, so str keeps input's length
				// and its '*' positions map one to one onto inputArray. Example: input "abcd" with
				// bad word "bc" gives str "a**d", which marks indexes 1 and 2.
				str = input.Replace(badNames[i], str);
				for (int j = 0; j < str.Length; j++)
				{
					if (str[j] == '*')
						inputArray[j] = '*';
				}
			}
		}
		return new string(inputArray);
	}

	/// <summary>
	/// 是否是假悬赏任务 (成长线悬赏)
	/// </summary>
	/// <param name="taskID"></param>
	/// <returns></returns>
	public static bool IsFakeBountyTask(uint taskID)
	{
		if (bountyFakeData == null)
		{
			bountyFakeData = UIDataUtil.GetLstBountyTaskFake();
		}

		if (bountyFakeData != null)
		{
			for (int n = 0; n < bountyFakeData.Count; n++)
			{
				// taskID is cast to int for the comparison with the config's int IDs.
				if (bountyFakeData[n].taskId == (int)taskID)
				{
					return true;
				}
			}
		}
		
		return false;
	}
	
	public static UERobot GetRobot()
	{
		UEHostUser hostUser = GetHostUser();
		if (hostUser != null)
		{
			return hostUser.Robot;
		}
		return null;
	}
	
	public static bool IsRobotRunning()
	{
		UERobot robot = GetRobot();
		if (robot != null)
		{
			return robot.IsRunning();
		}
		
		return false;
	}
	
	public static UELatestGame GetLatestGame()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.LatestGame : null;
	}
	
	public static UELeague GetHostLeague()
	{
		UEHostPlayer player = GetHostPlayer();
		return player != null ? player.GetLeague() : null;
	}

	//System3
	#region System3 =========================================================
	public static bool IsCamGame2DMode()
	{
		UEGameCamCtrl camState = GetCamCtrlMan() != null ? GetCamCtrlMan().GetCurCtrlAsGame() : null;
		if(camState != null)
			return GetGame().Config.GameSet.isGameCam2DMode;
		else
			return false;
	}

	#endregion
	//System3 END
	#region 法宝强化相关
	public static int GetPlayerLevel()
	{
		UEHostPlayer player = GetHostPlayer();
		if (player == null)
		{
			return -1;
		}
		return player.Level;
	}
	
	public static UEHostDef.HostProp GetHostProp()
	{
		UEHostPlayer player = UEGlobal.GetHostPlayer();
		return player != null ? player.ExtProp : null;
	}

	#endregion
	#region 任务管理界面相关

	public static UEQuickActionMan GetQuickActionMan()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.QuickActionMan : null;
	}

	#endregion
	#region RedPoint

	public static UERedPointMan GetRedPointMan()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.RedPointMan : null;
	}

	#endregion
	#region Link Operate
	public static UELinkOperateMan GetLinkOperateMan()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.LinkOperateMan : null;
	}
	#endregion
	#region Performance
	public static UEExpCompensationMan GetExpCompensation()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.ExpCompensation : null;
	}
	
	public static int GetHostAdventureLv()
	{
		UEHostPlayer hostPlayer = GetHostPlayer();
		if (hostPlayer != null)
		{
			return hostPlayer.GetReputaionByIndex(UEHostDef.ReputationIndex.PLAYER_REPU_ADVENTURE_LEVEL);
		}
		return 0;
	}
	
	public static int GetHostUsingContribute()
	{
		UEHostPlayer hostPlayer = GetHostPlayer();
		if (hostPlayer != null)
		{
			return hostPlayer.GetReputaionByIndex(UEHostDef.ReputationIndex.PLAYER_REPU_CONTRIBUTION);
		}
		return 0;
	}
	
	public static string GetBountyTaskFinishState()
	{
		// Builds the task set from the fake bounty tasks whose adventureLV equals the host's
		// adventure level. When none match, it uses every regular bounty task instead;
		// IsBountyTaskFinished repeats the same selection.
		List<uint> values = new List<uint>();
		int advLv = GetHostAdventureLv();

		List<UIDataBountyTaskFake> fakeList = UIDataUtil.GetLstBountyTaskFake();
		if (fakeList != null)
		{
			for (int i = 0; i < fakeList.Count; i++)
			{
				if (fakeList[i].adventureLV == advLv)
				{
					values.Add((uint)fakeList[i].taskId);
				}
			}
		}

		if (values.Count < 1)
		{
			List<UIDataBountyTask> orgList = UIDataUtil.GetLstBountyTask();
			if (orgList != null)
			{
				for (int i = 0; i < orgList.Count; i++)
				{
					values.Add((uint)orgList[i].taskID);
				}
			}
		}

		// Example: 5 tasks with 2 completed gives "2/5". Without a task manager an empty string is
		// returned rather than "0/5".
		UEHostTask hostTask = GetHostTaskMan();
		if (hostTask != null)
		{
			int finishedCount = 0;
			for (int i = 0; i < values.Count; i++)
			{
				if (hostTask.IsTaskComplete(values[i]))
				{
					finishedCount++;
				}
			}
			return finishedCount.ToString() + "/" + values.Count.ToString();
		}
		return string.Empty;
	}
	
	public static bool IsBountyTaskFinished()
	{
		// Uses the same task selection as GetBountyTaskFinishState.
		List<uint> values = new List<uint>();
		int advLv = GetHostAdventureLv();

		List<UIDataBountyTaskFake> fakeList = UIDataUtil.GetLstBountyTaskFake();
		if (fakeList != null)
		{
			for (int i = 0; i < fakeList.Count; i++)
			{
				if (fakeList[i].adventureLV == advLv)
				{
					values.Add((uint)fakeList[i].taskId);
				}
			}
		}

		if (values.Count < 1)
		{
			List<UIDataBountyTask> orgList = UIDataUtil.GetLstBountyTask();
			if (orgList != null)
			{
				for (int i = 0; i < orgList.Count; i++)
				{
					values.Add((uint)orgList[i].taskID);
				}
			}
		}

		UEHostTask hostTask = GetHostTaskMan();
		if (hostTask != null)
		{
			int finishedCount = 0;
			for (int i = 0; i < values.Count; i++)
			{
				if (hostTask.IsTaskComplete(values[i]))
				{
					finishedCount++;
				}
			}
			// An empty task set gives 0 >= 0 and counts as finished, as long as the task manager
			// exists.
			return finishedCount >= values.Count;
		}
		
		return false;
	}

	public static int[] GetAdventureLVFinishedStates()
	{
		// Three counters: [0] entries whose hard task is complete, [1] entries with only the
		// simple task complete, and [2] entries with neither.
		int[] adventureLVs = new int[3];
		for (int i = 0; i < adventureLVs.Length; i++)
		{
			adventureLVs[i] = 0;
		}

		// With no adventure config or no task manager, all three counters stay 0.
		List<UIDataAdventure> configDatas = UIDataUtil.GetLstAdventure();
		if (configDatas == null)
		{
			return adventureLVs;
		}

		UEHostTask hostTask = GetHostTaskMan();
		if (hostTask == null)
		{
			return adventureLVs;
		}

		for (int i = 0; i < configDatas.Count; i++)
		{
			bool simpleComp = hostTask.IsTaskComplete((uint)configDatas[i].simple_id);
			bool hardComp = hostTask.IsTaskComplete((uint)configDatas[i].hard_id);
			// Hard completion is checked first, so each entry lands in exactly one counter.
			// Example: entries (both done), (simple only), (neither), (hard only) give [2, 1, 1].
			if (hardComp)
			{
				adventureLVs[0]++;
			}
			else if (simpleComp)
			{
				adventureLVs[1]++;
			}
			else
			{
				adventureLVs[2]++;
			}

		}

		return adventureLVs;
	}
	
	public static UIAtlasMan GetAtlasMan()
	{
		return UIAtlasMan.Instance;
	}

	public static string GetHostMatsterStr(int branch)
	{
		string str = string.Empty;
		UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
		if (hostPlayer != null)
		{
			// branch must index inside the master array. A negative or too-large branch, or
			// missing property data, gives an empty string.
			if ((hostPlayer.ExtProp != null)&&
				(hostPlayer.ExtProp.master != null)&&
				(branch < hostPlayer.ExtProp.master.Length)&&
				(branch >= 0))
			{
				return GetMasterOrResistString(hostPlayer.ExtProp.master[branch]);
			}
		}

		return str;
	}
	
	public static string GetHostResistStr(int branch)
	{
		string str = string.Empty;
		UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
		if (hostPlayer != null)
		{
			// Same bounds and null rules as GetHostMatsterStr, applied to the resist array.
			if ((hostPlayer.ExtProp != null) &&
			    (hostPlayer.ExtProp.resist != null) &&
			    (branch < hostPlayer.ExtProp.resist.Length) &&
			    (branch >= 0))
			{
				return GetMasterOrResistString(hostPlayer.ExtProp.resist[branch]);
			}
		}
		
		return str;
	}
	
	public static string GetMasterOrResistString(int val)
	{
		// Adds a percent sign to the scaled value, for example 10 becomes "10%".
		return GetMasterOrResistFloat(val).ToString() + "%";
	}
	
	public static float GetMasterOrResistFloat(int val)
	{
		// val * 100 * 0.0005 equals val / 20, rounded to 4 decimal places. Example: 200 becomes
		// 20000, then 10; 37 becomes 1.85.
		val *= 100;
		float f = val * 0.0005f;
		float ret = (float)Math.Round(f, 4);
		return ret;
	}
	
	/// <summary>
	/// 是否是抗性或者特技的学习
	/// </summary>
	/// <returns></returns>
	public static bool IsMasterOrResist(int index)
	{
		// Both ranges are inclusive: 20 through 29 and 62 through 63. Every other index gives
		// false.
		if(index >= 20 && index <= 29) return true;//特技
		if(index >= 62 && index <= 63) return true;//抗性
		return false;
	}

	
	#endregion

    #region platform
    public static void ClearAllPlatformInfo()
    {
        // Each of the three managers is cleared only if it exists, and one missing manager doesn't
        // stop the others.
        UETeamDungeonMan temman = GetTeamDungeonMan();
        if (temman != null)
        {
            temman.ClearAllInfo();
        }

        UEArenaMan arenaMan = GetArenaMan();
        if (arenaMan != null)
        {
            arenaMan.ClearAllInfo();
        }

        UEBloodArenaMan bloodArenaMan = GetBloodArenaMan();
        if (bloodArenaMan != null)
        {
            bloodArenaMan.ClearAllInfo();
        }
    }
    #endregion

    #region target
    public static DlgTarget GetCurTargetUI()
    {
        if (GetUIMan() != null)
        {
            // Returns the target panel currently shown inside the main target dialog, or null when
            // that dialog isn't open.
            DlgTargetMain target = GetUIMan().GetDialog<DlgTargetMain>();
            if (target != null)
            {
                return target.GetCurTarget();
            }
        }

        return null;
    }
	
	public static UETipTweenMan GetTipTweenMan()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.TipTweenMan : null;
	}
	
	public static bool IsSessionGameState()
	{
		UESession session = GetSession();
		if( session != null )
		{
			return session.IsSessionGameState();
		}
		return false;
	}
	
	public static bool IsInBlackList(long playerID)
	{
		// Non-player IDs give false before the friend manager is asked, so NPC or object IDs are
		// never reported as blacklisted.
		if(UENetDef.IsPlayerID(playerID) == false)
			return false;
		UEFriendMan friendMan = GetFriendMan();
		return friendMan != null ? friendMan.IsInBlackList(playerID) : false;
	}
    #endregion

    #region 通用公海

    public static UEAuctionMan GetAuctionMan()
    {
        UEHostUser hostUser = GetHostUser();
        return hostUser != null ? hostUser.AuctionMan : null;
    }

    #endregion

    public static UEWelfareMan GetWelfareMan()
    {
        UEHostUser hostUser = GetHostUser();
        return hostUser != null ? hostUser.WelfareMan : null;
    }

    public static UEActivityMan GetActivityMan()
    {
        UEHostUser hostUser = GetHostUser();
        return hostUser != null ? hostUser.ActivityMan : null;
    }
	
	public static UELeagueActivityMan GetLeagueActivityMan()
    {
        UEHostUser hostUser = GetHostUser();
        return hostUser != null ? hostUser.LeagueActivityMan : null;
    }
	
	public static UESceneInfoMan GetSceneInfoMan()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.SceneInfoMan : null;
	}
	
	public static UEPlayerInfoCache GetPlayerInfoCache()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.PlayerInfoCache : null;
	}
	
	public static UEHelpHintMan GetHelpHintMan()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.HelpHintMan : null;
	}
	
	public static UEHangUpTick GetUEHangUpTick()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.HangupTick : null;
	}
	
	public static UETitleMan GetTitleMan()
	{
		return UETitleMan.Get();
	}
	
	public static UEFightPowerMan GetFightPowerMan()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.FightPower : null;
	}
	
	/// <summary>
	/// Exits the game.(Remove GameObject MainFramework, so will not call client exit to desktop)
	/// </summary>
	public static void ExitGame()
	{
        UELogMan.LogMsg("ExitGame!!!!");
		// Looks the object up by its exact name. DestroyImmediate removes it and its children at
		// once, not at the end of the frame.
		GameObject go = GameObject.Find("MainFramework");
		if (go != null)
		{
            UnityEngine.Object.DestroyImmediate ( go );
            UELogMan.LogError("Mainframe is null!");
        }
        else
        {
            UELogMan.LogError( "Can not find MainFramework obj!" );
        }
	}
	
	/// <summary>
	/// 猜测是否使用了渠道SDK.
	/// </summary>
	/// <returns> True if should be use channel SDK </returns>
	public static bool IsUseChannelSDK()
	{
		// ForceNoSDK overrides the ID test. Otherwise the numeric GameID decides: 99 gives false
		// and 100 gives true.
		if (UEPlatform.Platform.ForceNoSDK)
		{
			return false;
		}
		
		return (int)UEPlatform.Platform.GameID >= 100;
	}
	
	public static void BackToLogin()
	{
		UELogin.Get().SetLoginState(UELogin.LOGIN_STATE.LOGIN);
		UEC2SDlv.ReLogin(false);//need tick
	}
	
	/// <summary>
	/// Determines whether the specified limitId is limited.
	/// </summary>
	/// <returns><c>true</c> if the specified limitId is limited; otherwise, <c>false</c>.</returns>
	/// <param name="limitId">Limit identifier.</param>
	public static bool IsLimited(int limitId)
	{
		// A limit ID with no config entry counts as not limited.
		UIDataGeneralLimit limit = UIDataUtil.GetGeneralLimit(limitId);
		if (limit == null)
		{
			return false;
		}

		return IsLimited(limit);
	}

	/// <summary>
	/// Determines whether the specified limitConfig is limited.
	/// </summary>
	/// <param name="limitConfig">Limit config.</param>
	public static bool IsLimited(UIDataGeneralLimit limitConfig)
	{
		if (limitConfig == null)
		{
			return false;
		}
		
		// Checks run in the order level, prerequisite task, adventure level, and the first one
		// failed returns true. Example: limitLv 30 with host level 25 is limited whatever the
		// other fields say. Without a host player the level reads 0, so any positive limitLv
		// limits.
		if (limitConfig.limitLv > UEGlobal.GetHostPlayerLevel())
		{
			return true;
		}
	
		// limitTask 0 means no task requirement. When the task manager is missing this check is
		// skipped instead of failing.
		if (limitConfig.limitTask != 0 &&
		    UEGlobal.GetHostTaskMan() != null &&
		    !UEGlobal.GetHostTaskMan().IsTaskComplete((uint)limitConfig.limitTask))
		{
			return true;
		}
		
		// A limitAdventureLevel of 0 or less turns this check off, and it is also skipped without
		// a host player.
		if (UEGlobal.GetHostPlayer() != null &&
		    limitConfig.limitAdventureLevel > 0)
		{
			int adventureLV = UEGlobal.GetHostPlayer().GetReputaionByIndex(UEHostDef.ReputationIndex.PLAYER_REPU_ADVENTURE_LEVEL);
			if (limitConfig.limitAdventureLevel > adventureLV)
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// 获取指定限制条件的错误提示.
	/// </summary>
	public static string GetLimitedErrorTip(int limitId)
	{
		// Every unlock entry is scanned without stopping, so when several share the limitId the
		// last one's tip wins. No match gives an empty string.
		string ret = string.Empty;
		List<UIDataUnLock> configs = UIDataUtil.GetLstUnLock();
		for (int i = 0; i < configs.Count; ++i)
		{
			if (configs[i].limitId == limitId)
			{
				ret = configs[i].errorTip;
			}
		}
		
		return ret;
	}

	/// <summary>
	/// Buy the item by itemId.
	/// </summary>
	/// <param name="itemId">Item identifier.</param>
	public static void BuyItem(string itemId)
	{
		// Purchases go only through the channel SDK, so without it the call does nothing.
		if (!IsUseChannelSDK())
		{
			return;
		}
		
		UEWelfareMan welfareMan = GetWelfareMan();
		if (welfareMan == null)
		{
			return;
		}
		
		UEChargeConf.ItemConf itemConf = null;
		// The charge config maps the store item ID to the name, price, cash and rate data passed
		// to the SDK. An unknown ID ends the call here.
		UEChargeConf chargeConf = GetXmlConfigMan().GetConfig<UEChargeConf>(UEXmlConfigMan.ConfigType.Charge);
		if (chargeConf != null)
		{
			itemConf = chargeConf.GetChargeItemData(itemId);
		}
		
		if (itemConf == null)
		{
			return;
		}
		
		//月卡中不能购买月卡、永久卡
		UEWelfareActivity suffActivity = welfareMan.GetActivityByID(itemConf.activityID);
		// While the item's welfare activity is running, a card with 0 or more days left blocks the
		// purchase. A negative day count, or an activity that isn't running, lets the purchase
		// continue.
		if (suffActivity != null &&
			suffActivity.GetState() == UEWelfareActivity.ActivityState.Doing)
		{
			int cardLeftDays = suffActivity.GetCardLeftDays();
			if (cardLeftDays >= 0) //负数为永久卡
			{
				return;
			}
		}
		
		// Session, host player and treasure are all needed for the SDK arguments, and any one
		// missing ends the call silently.
		if (GetSession() == null ||
		    GetHostPlayer() == null ||
		    GetHostTreasure() == null)
		{
			return;
		}
		
		// Every SDK argument is passed as a string: server cluster ID, character ID, current cash
		// and the localized cash name.
		string serverID = GetSession().curSever.ServerClusterId.ToString();
		string roleID = GetSession().CharacterID.ToString();
		string cash = GetHostTreasure().Cash.ToString();
		string cashName = GetString("CASH");
		SDKMan.GetInstance().Purchase(roleID, serverID, itemConf.itemID, itemConf.itemName, itemConf.itemDes, itemConf.itemPrice, itemConf.cashAdd, cashName, itemConf.priceRate, cash);
	}
	
	/// <summary>
	/// 获取当前服是否是中央服.
	/// </summary>
	/// <returns> True if should use autoMove to Central </returns>
	public static bool IsServerCentral()
	{
		UEGame game = GetGame();
		if (game != null)
		{
			// Either of two online types counts as central. Without a game the result is false.
			if (game.OnlineType == UEGame.ONLINE_TYPE.CS_TO_CENTRALCS
				|| game.OnlineType == UEGame.ONLINE_TYPE.DIRECT_TO_CENTRAILCS)
			{
				return true;
			}
			
			return false;
		}
		return false;
	}
	
	public static bool DoLeagueOwnMap(long leagueID)
	{
		UEGameRun gameRun = GetGameRun();
		if (gameRun != null)
        {
            // A linear scan over every occupied map, returning true as soon as any owner's
            // league_id equals leagueID.
            Dictionary<int, GNET.Rpcdata.MapOwnerLeague>.Enumerator it = gameRun.MapIDLeagugeOccupationID.GetEnumerator();
			while(it.MoveNext())
			{
				if(it.Current.Value.league_id == leagueID)
				{
					return true;
				}
			}
		}
		return false;
	}
	
	public static void StopRecordVoice()
	{
		// Each voice recorder is stopped only if its dialog exists; either one may be absent.
		DlgMainSendVoice DlgMainVoice = GetUIMan().GetDialog<DlgMainSendVoice>();
		if (DlgMainVoice != null)
		{
			DlgMainVoice.StopRecording();
		}
		DlgChatInput DlgInput = GetUIMan().GetDialog<DlgChatInput>();
		if (DlgInput != null)
		{
			DlgInput.StopRecording();
		}
	}
	
	public static string GetOccupationLeagueName(int MapId)
	{
		UEGameRun gameRun = GetGameRun();
		GNET.Rpcdata.MapOwnerLeague mapOwnerLeague;
		if (gameRun != null && gameRun.MapIDLeagugeOccupationID != null && gameRun.MapIDLeagugeOccupationID.TryGetValue(MapId, out mapOwnerLeague) && mapOwnerLeague != null)
		{
			// The league name is stored as raw bytes and decoded with the "UNICODE" encoding name.
			// Null means there is no game run, no table or no owner for MapId.
			return mapOwnerLeague.league_name.getString("UNICODE");
		}
		return null;
	}
	
	public static long GetOccupationLeagueID(int MapId)
	{
		UEGameRun gameRun = GetGameRun();
		GNET.Rpcdata.MapOwnerLeague mapOwnerLeague;
		if (gameRun != null && gameRun.MapIDLeagugeOccupationID != null && gameRun.MapIDLeagugeOccupationID.TryGetValue(MapId, out mapOwnerLeague) && mapOwnerLeague != null)
		{
			// 0 means the map has no recorded owner or there is no game run.
			return mapOwnerLeague.league_id;
		}
		return 0L;
	}
	
	public static bool IsLeagueOccupation(long leagueId)
	{
		UEGameRun gameRun = GetGameRun();
		if (gameRun != null && gameRun.MapIDLeagugeOccupationID != null)
		{
            Dictionary<int, GNET.Rpcdata.MapOwnerLeague>.Enumerator it = gameRun.MapIDLeagugeOccupationID.GetEnumerator();
			while(it.MoveNext())
			{
				// Null owner entries are skipped, so they never match a leagueId.
				if(it.Current.Value != null)
				{
					if(it.Current.Value.league_id == leagueId)
					{
						return true;
					}
				}
			}
		}
		
		return false;
	}
	
	public static bool IsLowLevelDevice()
	{
		// Only LEVEL_0 counts as a full-capability device; every other resource load level is
		// reported as low.
		if (UEMainFrame.GetResourceLoadLevel() == UEMainFrame.ResourceLoadLevel.LEVEL_0)
		{
			return false;
		}
		
		return true;
	}
	
	public static bool CanChangeBranch()
	{
		//冒险等级3可以改变武将流派
		return UEGlobal.GetHostAdventureLv() >= 3;
	}
	
	public static bool GetUIAsset(string resPath, Action<string, object> callback)
	{
		// A blocked asset still runs the callback with a null asset, so callers waiting on it are
		// not left hanging, and then false is returned.
		if (!CanLoadAsset(resPath))
		{
			if (callback != null)
			{
				callback(resPath, null);
			}
			return false;
		}
		
		// The localized variant of the path is used when the resource manager has it; otherwise
		// the original path is loaded.
		string localizePath = UELanguage.Get().GetLocalizeFilePath(resPath);
		if (BelraVexRoot.ResMgr.HasAsset(localizePath))
		{
			return UEUITools.GetAsset(localizePath, callback);
		}
		else
		{
			return UEUITools.GetAsset(resPath, callback);
		}
	}
	
	private const string TEXTURES_PATH = "Interface&Atlas&Textures";
	private static bool CanLoadAsset(string resPath)
	{
		// Only paths under TEXTURES_PATH are gated, and only while UI texture loading is off. Such
		// a path then passes only if some ConstTextures entry contains it as a substring. Every
		// other path, including an empty one, is allowed.
		if (!string.IsNullOrEmpty(resPath) && resPath.StartsWith(TEXTURES_PATH) && UEGlobal.GetConfig() != null && !UEGlobal.GetConfig().SysSet.IsLoadUITexture
			&& DetailSetting.ConstTextures != null)
		{
			for (int i = 0; i < DetailSetting.ConstTextures.Count; i++)
			{
				if (!string.IsNullOrEmpty(DetailSetting.ConstTextures[i]) && DetailSetting.ConstTextures[i].Contains(resPath))
				{
					return true;
				}
			}

			return false;
		}

		return true;
	}

	public static bool CanLoadUIModel(UEConfig.UIModelID modelID)
	{
		// Loading is blocked only when the model's flag exists and is false. A negative ID, a
		// missing flag array or an ID beyond its length all allow loading.
		if (UEGlobal.GetConfig() != null && 
			(int)modelID >= 0 && 
			UEGlobal.GetConfig().SysSet.IsLoadUIModels != null &&
			(int)modelID < UEGlobal.GetConfig().SysSet.IsLoadUIModels.Length && 
			!UEGlobal.GetConfig().SysSet.IsLoadUIModels[(int)modelID])
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Adds the UI effect.
	/// </summary>
	/// <param name="name">effect path</param>
	/// <param name="parent">effect parent</param>
	/// <returns> true if can load the effect </returns>
	public static bool AddUIEffect(string name, Transform parent, DelegateAddEffect callback=null, object param=null)
	{
		if (CanLoadEffect(name))
		{
			UEGlobal.GetUIMan().AddEffect(name, parent, callback, param);
			return true;
		}
		
		// A blocked effect still invokes the callback, with a UIEffect built from the same
		// arguments, so the caller's follow-up code runs either way. The false return tells it
		// nothing was loaded.
		if (callback != null)
		{
			callback.Invoke(new UIEffect(name, parent, callback, param));
		}
		return false;
	}
	
	public static UEEffect AddSceneEffect(EffectParam param)
	{
		// Null means the parameter was missing or the effect is switched off in settings.
		if (param != null && CanLoadEffect(param.Name))
		{
			return UEScene.AddSceneEffect(param);
		}
		
		return null;
	}
	
	public static long AddEntityEffect(UEActorEntity entity, EffectParam param)
	{
		// -1 means no effect was added, either because there is no entity or because the effect is
		// switched off.
		if (entity != null && CanLoadEffect(param.Name))
		{
			return entity.AddEffect(param);
		}

		return -1;
	}
	
	private static bool CanLoadEffect(string name)
	{
		// Effects not listed in DetailSetting.EffectList are always allowed; listed ones follow
		// the IsLoadEffects flag at their index.
		int index = GetEffectIndex(name);
		if (index >= 0 && !CanLoadEffectByIndex(index))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Gets the index of the effect.
	/// </summary>
	/// <param name="name">Name.</param>
	private static int GetEffectIndex(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return -1;
		}

		if (DetailSetting.EffectList != null)
		{
			for (int i = 0; i < DetailSetting.EffectList.Count; i++)
			{
				// The first entry that contains name as a substring wins, so a short name can
				// match a longer listed path.
				if (!string.IsNullOrEmpty(DetailSetting.EffectList[i]) && DetailSetting.EffectList[i].Contains(name))
				{
					return i;
				}
			}
		}

		return -1;
	}

	/// <summary>
	/// Determines whether this instance can load effect by index.
	/// </summary>
	/// <returns><c>true</c> if this instance can load effect by index; otherwise, <c>false</c>.</returns>
	/// <param name="effectIndex">Effect index.</param>
	private static bool CanLoadEffectByIndex(int effectIndex)
	{
		// Same bounds rules as CanLoadUIModel: only an existing false flag blocks.
		if (UEGlobal.GetConfig() != null && 
			effectIndex >= 0 && 
			UEGlobal.GetConfig().SysSet.IsLoadEffects != null &&
			effectIndex < UEGlobal.GetConfig().SysSet.IsLoadEffects.Length && 
			!UEGlobal.GetConfig().SysSet.IsLoadEffects[effectIndex])
		{
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// 获得军团名称颜色
	/// </summary>
	/// 
	public static Color32 GetLeagueNameColor(long LeagueId)
	{
		// IsLeagueOccupation scans all maps first. Then GetOccupationLeagueID(9) picks colour 1
		// for the owner of map 9 and colour 2 for any other occupying league; a league with no map
		// gets colour 0.
		if(IsLeagueOccupation(LeagueId))
		{
			//朱雀,如果长安属于占领军团朱雀成立
			if(GetOccupationLeagueID(9) == LeagueId)
			{
				return UEUtility.GetLeagueNameColor(1);
			}else{
				//占领蓝色
				return UEUtility.GetLeagueNameColor(2);
			}
		}
		else
		{
			//非占领白色
			return UEUtility.GetLeagueNameColor(0);
		}
	}

	public static UELeagueBossMan GetLeagueBossMan()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.LeagueBossMan : null;
	}
	public static UESacrificeMan GetSacrificeMan()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.SacrificeMan : null;
	}

    public static UESkillBloodMan GetSkillBloodMan()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.SkillBloodMan : null;
	}
	
	public static UESkillLeagueMan GetSkillLeagueMan()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.SkillLeagueMan : null;
	}

    public static UEHostMarry GetHostMerry()
    {
        UEHostUser hostUser = GetHostUser();
        return hostUser != null ? hostUser.HostMarry : null;
    }
    public static UEPKWatchMan GetPKWatchMan()
    {
        UEHostUser hostUser = GetHostUser();
        return hostUser != null ? hostUser.PKWatchMan : null;
    }

	public static void LogOut(UENetDef.LOGOUT_TYPE type, bool offlineRobot = false)
	{
		// Queued commands are discarded before every logout path, including the early return for a
		// line change.
		UEC2SCmd.GetCmdCache().RemoveAllCmds();
		
		// BACKLOGIN stays in effect for any logout type not handled below.
		UEMainFrame.LOGOUT_TYPE logoutType = UEMainFrame.LOGOUT_TYPE.BACKLOGIN;
		switch (type)
		{
		case UENetDef.LOGOUT_TYPE.LOGOUT_CLIENT_FORCE:
		{
			UESession session = UEGlobal.GetSession();
			if (session != null)
			{
				session.Close();
			}
			logoutType = UEMainFrame.LOGOUT_TYPE.EXIT;
		}break;
		
		case UENetDef.LOGOUT_TYPE.LOGOUT_HALF:
		{
			// A half logout during a line change returns before LogoutGame, ResetChangeLineInfo
			// and the occupation clear, so the change-line state is kept.
			if (GetServerListMan().ChangeLine)//CS跟GS之间的切线登出不需要有任何处理
			{
				return;
			}
			logoutType = UEMainFrame.LOGOUT_TYPE.RESELROLE;
		}break;
		
		case UENetDef.LOGOUT_TYPE.LOGOUT_FULL:
		{
			UESession session = UEGlobal.GetSession();
			if (session != null)
			{
				session.Close();
			}
			// offlineRobot forces EXIT even where third-party account binding is available.
			if (UEDistrictConf.CanBindThirdPartyAccount() && !offlineRobot)
			{
				logoutType = UEMainFrame.LOGOUT_TYPE.DATAMIGRATE;
			}
			else
			{
				logoutType = UEMainFrame.LOGOUT_TYPE.EXIT;
			}
		}break;
		
		default:break;
		}
		
		// Runs on every path except the line-change return. Afterwards the occupation table is
		// emptied, so lookups such as IsLeagueOccupation report no owners until new data arrives.
		UEMainFrame.Get().LogoutGame(logoutType);
		GetServerListMan().ResetChangeLineInfo();

		UEGameRun gameRun = UEGlobal.GetGameRun();
		if (gameRun != null && gameRun.MapIDLeagugeOccupationID != null)
		{
			gameRun.MapIDLeagugeOccupationID.Clear();
		}
	}
	
	public static UEExchangeRandomMan GetExchangeRandomMan()
	{
		UEHostUser hostUser = GetHostUser();
		return hostUser != null ? hostUser.ExchangeRandomMan : null;
	}
	
	public static List<UEIvtrEquip.AddonProp> GetAddonPropsByAddonPackID(uint addonPackID)
	{
		return UEIvtrEquip.GetAddonPropsByAddonPackID(addonPackID);
	}

	/// <summary>
	/// 获得并合并一组属性(如装备属性,传世装备属性),会合并相同的属性类型(整数类型相加,浮点类型相和,注意浮点类型属性类型是100取值还需要转换)
	/// </summary>
	public static List<UEIvtrEquip.AddonProp> GetAddonPropsMergedByAddonPackIDs(List<uint> addonPackIDs)
	{
		// Walks the packs in order and merges properties by type. Example: one pack giving type A
		// 5 and another giving type A 3 yields a single A entry with intValue 8.
		List<UEIvtrEquip.AddonProp> ret = new List<UEIvtrEquip.AddonProp>();

		for (int i = 0; i < addonPackIDs.Count; i++)
		{
			List<UEIvtrEquip.AddonProp> props = GetAddonPropsByAddonPackID(addonPackIDs[i]);
			for (int j = 0; j < props.Count; j++)
			{
				bool exist = false;
				for (int k = 0; k < ret.Count; k++)
				{
					// Each property is compared by type against every merged entry. The existing
					// entry's isInt decides whether intValue or floatValue is summed.
					if (props[j].type == ret[k].type)
					{
						exist = true;
						if (ret[k].isInt)
						{
							ret[k].intValue += props[j].intValue;
						}
						else
						{
							ret[k].floatValue += props[j].floatValue;
						}
					}
				}
				if (!exist)
				{
					// The object itself is stored, not a copy, because AddonProp is updated
					// through the list indexer. Later sums are therefore written into the object
					// that GetAddonPropsByAddonPackID returned.
					ret.Add(props[j]);
				}
			}
		}
			
		return ret;
	}

	public static int GetPlayerMaxLevelLimit()
	{
		int playerMaxLevel = 0;
		UEClientSpecialConf clientSpecialConf = GetClientSpecialConf();
		if(clientSpecialConf != null)
		{
			// Without the client special config, the level cap falls back to 100.
			playerMaxLevel = clientSpecialConf.PlayerMaxLevel;
		}else
		{
			// 客户端特殊配置文件没获取到，返回人物等级默认值
			playerMaxLevel = 100;
		}
		return playerMaxLevel;
	}

	public static bool CheckChangeScene(int sceneId)
	{
		// Checks run in a fixed order and stop at the first failure. The first three (no instance
		// config, unknown scene, no host player) fail silently; the later ones show an error tip.
		UEInstance conf = GetInsanceConf();
		if (conf == null)
		{
			return false;
		}

		InstanceInfo instanceInfo = conf.GetInstanceInfo(sceneId);
		if (instanceInfo == null)
		{
			return false;
		}
		
		UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
		if (hostPlayer == null)
		{
			return false;
		}

        if (hostPlayer.Fighting)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("FIGHTING_NOT_JUMP_MAP"), DlgTipMan.MessageType.ERROR);
            return false;
        }

        // The tip is formatted with the scene's required level.
        if (hostPlayer.Level < instanceInfo.needLv)
		{
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("JUMP_MAP_LV_LESS"), instanceInfo.needLv.ToString()), 
                                       DlgTipMan.MessageType.ERROR);
			return false;
		}
		if(hostPlayer.FSM!=null)
		{
			if(hostPlayer.FSM.curState!=null)
			{
				if(hostPlayer.FSM.curState.idState==STATE_ID.STATE_WEDDINGPARADE)
				{
					UEGlobal.ShowNotify(UEGlobal.GetString("MARRY_PARADE_FORBIT"), DlgTipMan.MessageType.ERROR);
					return false;
				}
			}
		}

		// 检查阵营战地图
		var campMan = UEGlobal.GetCampBattleMan ();
		// Jumping to the camp scene is refused only while the host is already inside a camp battle
		// map.
		if (campMan.IsInCampBattleMap ()) {
			UEClientSpecialConf clientSpecialConf = GetClientSpecialConf();
			if(clientSpecialConf != null && clientSpecialConf.CampSceneId == sceneId)
			{
                UEGlobal.ShowNotify(UEGlobal.GetString("CAMP_MAP_JUMP_ERRO"), DlgTipMan.MessageType.ERROR);
				return false;
			}
		}

		UEHomeLandMan hlMan = UEGlobal.GetHomelandMan ();
		// A home-land scene must also be in the list of open home worlds. The tip names the scene,
		// or is formatted with null when the scene has no instance info.
		if (hlMan != null && hlMan.IsInHomeMap (sceneId)) {
			var homeList = hlMan.GetOpenHomeWorldList ();

			if (!homeList.Contains (sceneId)) {
				InstanceInfo insInfo = UEGlobal.GetInstanceInfo (sceneId);
				string sceneName = null;
				if (insInfo != null) {
					sceneName = insInfo.Name;
				}
				UEGlobal.ShowNotify (string.Format (UEGlobal.GetString ("HOME_NOT_OPEN"), sceneName), DlgTipMan.MessageType.ERROR);
				return false;
			}
		}
		
		return true;
	}
	
	public static UEServerInfo GetServerInfoByPlayerID(long roleID)
	{
		UEServerInfo info = null;
		if (UEGlobal.GetServerListMan() != null)
		{
			// The low 16 bits of the role ID hold the original cluster ID. Example: 0x12340005
			// gives cluster 5.
			int clusterID = (int)(roleID & 0xffff);
			info = UEGlobal.GetServerListMan().GetServerInfoByOriginalClusterID(clusterID);
		}
		return info;
	}

	public static UEServerInfo GetHostPlayerServerInfo()
	{
		// With no host player the ID is 0, which gives cluster 0.
		return GetServerInfoByPlayerID(GetHostPlayerID());
	}

	public static string	GetHostPlayerServerName()
	{
		UEServerInfo serverInfo = GetHostPlayerServerInfo();
		if(serverInfo != null)
		{
			return serverInfo.ServerName;
		}
		
		return null;
	}

	public static int	GetHostPlayerClusterId()
	{
		UEServerInfo serverInfo = GetHostPlayerServerInfo();
		if(serverInfo != null)
		{
			return serverInfo.ServerClusterId;
		}
		
		// -1 means the host's server couldn't be resolved.
		return -1;
	}
	
	public static bool isInHomeLand()
	{
		UEClientSpecialConf specialConf = UEGlobal.GetClientSpecialConf();
		
		// A missing config or ID list gives false.
		if (specialConf ==null || specialConf.homeLandInstanceIds == null)
		{
			return false;
		}
		
		
		if (UEGlobal.GetCurWorld() != null)
		{
			// Compares the current world's instance ID with each configured home-land instance ID;
			// with no world the result is false.
			for (int i = 0; i < specialConf.homeLandInstanceIds.Length; i++)
			{
				if (UEGlobal.GetCurWorld().InstanceID == specialConf.homeLandInstanceIds[i])
				{
					return true;
				}
			}
		}

		return false;
	}
	
	public static bool isInHomeHouseInstance()
	{
		UEClientSpecialConf clientSpecialConf = UEGlobal.GetClientSpecialConf();
		
		if (clientSpecialConf ==null || clientSpecialConf.houseInstanceIds == null)
		{
			return false;
		}
		
		
		if (UEGlobal.GetCurWorld() != null)
		{
			// Same scan as isInHomeLand, but against the house instance IDs.
			for (int i = 0; i < clientSpecialConf.houseInstanceIds.Length; i++)
			{
				if (UEGlobal.GetCurWorld().InstanceID == clientSpecialConf.houseInstanceIds[i])
				{
					return true;
				}
			}
		}
		
		return false;
	}
}
