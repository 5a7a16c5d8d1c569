/*
 * Routes each received network protocol to a handler chosen by its protocol ID. Feature classes
 * fill a dictionary of HandlerStub entries through RegisterHandler, starting from
 * RegisterPrtHandler, so that call must run before Process can deliver anything except game data.
 * Process drops every packet while no game run exists. It sends GameDataSend packets down a
 * separate path, which reads a command ID, builds the matching game-server command and passes it
 * to UEGSCmdHandler. For all other IDs it checks the stub's state mask against the client state
 * before calling the stub. Handler exceptions are logged and reported as IGNORED.
 */
using System;
using System.Collections.Generic;
using UEngine;

namespace GNET
{
	/// <summary>
	/// These are bit flags rather than a plain enum: a stub's LogicState is tested with bitwise
	/// AND, so LOGIN | GAME (3) lets one handler run in both phases.
	/// </summary>
	internal class PrtclState
	{
		public const int NONE = 0;
		public const int LOGIN = 1;
		public const int GAME = 2;
	}

	/// <summary>
	/// Return codes for handlers; Process and the game-data path return IGNORED whenever they drop
	/// a packet or a handler throws.
	/// </summary>
	internal class PrtclRet
	{
		public const int DONE = 0;
		public const int IGNORED = 1;
		public const int POSTPONED = 2;
		public const int RPCDONE = 3;
	}

	public class HandlerStub
	{
		public HandlerStub(PrtclHandler h, int state) { this.Handler = h; this.LogicState = state; }

		public PrtclHandler Handler { get; set; }
		public int LogicState { get; set; }
	}

	public class ProtocolHandler
	{
		/// <summary>
		/// Holds the stub found by the latest Process call; it is reset before each lookup so that
		/// a stub from an earlier packet is not invoked.
		/// </summary>
		private HandlerStub mPrtclHandlerStub;
		private readonly System.Collections.Generic.Dictionary<int, HandlerStub> mPrtclHandlerMap = new System.Collections.Generic.Dictionary<int, HandlerStub>();

		private UEGSCmdHandler mGSCmdHandler = new UEGSCmdHandler();

		#region 网络登录 PrtclLogin
		// 密钥
		private static GNET.Common.Octets identity_oct = new GNET.Common.Octets("IDENTITY_PLACEHOLDER");

		private static GNET.Common.Octets passwd_oct = new GNET.Common.Octets("PASSWORD_PLACEHOLDER");

		// 角色ID
		private static long roleid = 0;

		// 随机数
		private static GNET.Common.Octets m_nonce = new GNET.Common.Octets();

		// 计算key
		private static GNET.Common.Octets GenerateKey(GNET.Common.Octets password, GNET.Common.Octets nonce, GNET.Common.Octets key)
		{
			// HMAC-MD5 with the password as the HMAC key and the nonce as the message; Final is
			// given key and its result is returned.
			GNET.Common.Security.HMAC_MD5Hash hmac_md5 = new GNET.Common.Security.HMAC_MD5Hash();
			hmac_md5.SetParameter(password);
			hmac_md5.Update(nonce);
			return hmac_md5.Final(key);
		}

		#endregion // 网络登录 PrtclLogin

		// 注册协议处理函数
		public void RegisterPrtHandler()
		{
			UEPrtclLogin.RegisterPrtclLogin(this);
			UEPrtclChat.RegisterPrtclChat(this);
			UEPrtclFriend.RegisterPrtclFriend(this);
			UEPrtclLeague.RegisterPrtclLeague(this);
			UEPrtclMail.RegisterPrtclMail(this);
			UEPrtclTeam.RegisterPrtclTeam(this);
			UEPrtclMisc.RegisterPrtclMisc(this);
			UEPrtclTeamPlatform.RegisterPrtclPlatform(this);
			UEPrtclAuction.RegisterPrtclPlatform(this);
			UEPrtclLeagueActivity.RegisterLeagueActivity(this);
            UEPrtclMarry.RegisterPrtclMarry(this);
            UEPrtclCampBattle.RegisterPrtclMarry(this);
            UEPrtclHomeLand.RegisterPrtclHomeLand(this);
			// Registered here directly rather than through a feature class; the handler runs only
			// while the client is in the game phase.
			RegisterHandler(GetTopTable_Re.PROTOCOL_TYPE, new HandlerStub(DlgRankingBase.On_Protocol_GetTopTable_Re, PrtclState.GAME));
		}

		// 注册协议
		public void RegisterHandler(int idPrtcl, HandlerStub handler)
		{
			HandlerStub find = null;

			// The first registration wins: a second stub for the same ID is dropped without error,
			// so the order of calls in RegisterPrtHandler decides which handler is kept.
			GetHandler(idPrtcl, out find);

			// 已经有了这个ID的协议
			if (find != null)
			{
				return;
			}

			// 把协议添加到Map中
			mPrtclHandlerMap.Add(idPrtcl, handler);
		}

		// 根据协议ID获取处理函数
		public void GetHandler(int id, out HandlerStub handler)
		{
			// Stays null when the ID has no entry, which callers treat as not registered.
			handler = null;
			// 获取处理函数
			mPrtclHandlerMap.TryGetValue(id, out handler);
		}

		// 接收到GameData协议
		private int On_Protocol_GameDataSend(GNET.Protocol protocol)
		{
			// 强制转换成GameData
			LineData gameData = protocol as LineData;

			// Declared before the try so the exception log can print it; it stays 0 if the failure
			// comes before the ID is read.
			ushort byCmdID = 0;

			// 转换合法性检查
			try
			{
				// 0. 合法性检查
				if (gameData.command_data.size() <= 0)
				{
					BelraVex.UELogMan.LogError("Fatal Error ! gameData.command_data.size() <= 0 , gameData.getProtocolType() == " + gameData.getProtocolType(), BelraVex.LoggerFile.LF_DEFAULT);

					return PrtclRet.IGNORED;
				}

				// The first two bytes of the payload are the command ID; the stream is rewound
				// first so the read does not depend on an earlier position.
				gameData.command_data.position(0);
				byCmdID = gameData.command_data.unmarshal_ushort();

				// 1. 获取游戏运行状态
				UEGameRun gameRun = UEGlobal.GetGameRun();
				// Game-server commands are accepted only in the GAMEGAME client state; packets
				// arriving during the login and reconnect phases are dropped here.
				if (UEMainFrame.Get().ClientState != UEMainFrame.CLIENT_STATE.GAMEGAME)
				{
					BelraVex.UELogMan.LogError("GS cmd(" + byCmdID + ") appears in wrong logic state!", BelraVex.LoggerFile.LF_DEFAULT);
					return PrtclRet.IGNORED;
				}

				// 2. 创建命令
				UEGSCmd gsCmd = UEGSCmd.CreateS2CCmd(byCmdID);
				if (gsCmd == null)
				{
					// An unknown ID at or above SEC_GM_CMD_BEGIN is dropped silently; only lower
					// IDs produce a warning.
					if (byCmdID < (ushort)UENetDef.GS_CMD.SEC_GM_CMD_BEGIN)
					{
						BelraVex.UELogMan.LogWarning("GS cmd(" + byCmdID + ") is not found!", BelraVex.LoggerFile.LF_DEFAULT);
					}
					return PrtclRet.IGNORED;
				}

				// 3. unmarshal
				gameData.command_data.position(0);
				// The stream was rewound again just above, so UnMarshal starts at byte 0, where
				// the command ID lies.
				gsCmd.UnMarshal(gameData.command_data);

				// 4. handler
				return mGSCmdHandler.ProcessCmd(gsCmd);
			}
			// 出现异常
			catch (System.Exception e)
			{
				BelraVex.UELogMan.LogError(e.ToString() + "\nGS cmd(" + byCmdID + ") process exception!", BelraVex.LoggerFile.LF_DEFAULT);
			}

			return PrtclRet.IGNORED;
		}

		// 处理协议函数
		public int Process(GNET.Protocol protocol)
		{
			// 1. 游戏子运行状态
			UEGameRun gameRun = UEGlobal.GetGameRun();
			// Without a game run nothing is dispatched at all, game data included.
			if (gameRun == null)
			{
				return PrtclRet.IGNORED;
			}

			// 2. GameData协议CS
			int id = protocol.getProtocolType();

			// 3. 处理GameData 
			if (id == (int)UEngine.GlobalProtocolDef.GameDataSend)
			{
				// Game data never goes through the handler map or the state-mask check below.
				return On_Protocol_GameDataSend(protocol);
			}

			// 4.根据ID获取注册的协议处理函数
			mPrtclHandlerStub = null;
			GetHandler(id, out mPrtclHandlerStub);
			// 没有注册处理函数
			if (mPrtclHandlerStub == null || mPrtclHandlerStub.Handler == null)
			{
				return PrtclRet.IGNORED;
			}
			// 判断游戏状态
			if (UEMainFrame.Get().ClientState == UEMainFrame.CLIENT_STATE.GAMELOGIN && (mPrtclHandlerStub.LogicState & PrtclState.LOGIN) == 0
				|| (UEMainFrame.Get().ClientState == UEMainFrame.CLIENT_STATE.RECONNECT && (mPrtclHandlerStub.LogicState & PrtclState.LOGIN) == 0)
				|| (UEMainFrame.Get().ClientState == UEMainFrame.CLIENT_STATE.GAMEGAME && (mPrtclHandlerStub.LogicState & PrtclState.GAME) == 0))
			{
				// Reached when the stub's mask lacks the bit for the current phase: GAMELOGIN and
				// RECONNECT need LOGIN, GAMEGAME needs GAME, and any other client state passes.
				// For example, a GAME-only stub (2) arriving in GAMELOGIN gives 2 & 1 = 0 and is
				// dropped.
				return PrtclRet.IGNORED;
			}

			// 5.调用
			try
			{
				// The handler's own return value becomes the result of Process.
				return mPrtclHandlerStub.Handler(protocol);
			}
			// 出现异常
			catch (System.Exception e)
			{
				BelraVex.UELogMan.LogError(e.ToString() + "\n Protocol (" + protocol.type + ") process exception!", BelraVex.LoggerFile.LF_DEFAULT);
			}

			return PrtclRet.IGNORED;
		}
	}
}
